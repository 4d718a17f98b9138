/*
 * Moves and animates one unit's GameObject each frame along a path given by UnitPathingData.
 * ResetData loads a new path, restarts the timer, precomputes where the spline's first and last
 * segments end, and finds the animation controller. UpdateUnit then either advances along the
 * spline, with time scaled by current speed over start speed, or walks straight toward the target
 * while probing tiles ahead to drive jump, work and dock animations. ResetData must run before
 * UpdateUnit, which reads the path data and controller it sets.
 */
using UnityEngine;
using OffworldInterfaces;

public class UnitRenderer
{
    /// <summary>
    /// Animator parameter hashes are computed once and shared by every instance.
    /// </summary>
    private static int DOCK_BOOL_HASH_ID = MAnimationController.StringToHash("Dock");
    private static int JUMP_BOOL_HASH_ID = MAnimationController.StringToHash("Jump");
    private static int WORKING_BOOL_HASH_ID = MAnimationController.StringToHash("Working");
    private static int VELOCITY_FLOAT_HASH_ID = MAnimationController.StringToHash("Velocity");

    IUnitClient unitClient;
    GameObject asset;
    MAnimationController animationController;
    MissionType mission = MissionType.NONE;
    UnitPathingData pathData;
    /// <summary>
    /// Last active state applied to the asset, so SetActive is called only when visibility changes.
    /// </summary>
    bool isVisible = true;
    /// <summary>
    /// Tile under the path target; probe tiles are compared against it to suppress jumps and to
    /// trigger working or docking.
    /// </summary>
    int endTileID;
    bool toHQ;

    /// <summary>
    /// Elapsed path time since the last reset, scaled by speed; percentage is time over travel
    /// duration.
    /// </summary>
    float time;
    float percentage;
    /// <summary>
    /// Spline length fractions at the end of the first segment and at the start of the last,
    /// bounding the rotation blends.
    /// </summary>
    float startPercent;
    float endPercent;
    /// <summary>
    /// Asset height from the previous frame, used for vertical velocity and jump detection.
    /// </summary>
    float lastHeight;

    public UnitRenderer(IUnitClient uBase, GameObject unitAsset)
    {
        unitClient = uBase;
        asset = unitAsset;
    }

    #region Public Getters
    public GameObject Asset
    {
        get { return asset; }
    }

    public MissionType Mission
    {
        get { return mission; }
    }

    public UnitPathingData PathData
    {
        get { return pathData; }
    }

    public float TravelDuration {
        get { return pathData.travelDuration; }
    }

    public Quaternion StartRotation
    {
        get { return pathData.startRotation; }
    }

    public Quaternion TravelRotation
    {
        get { return pathData.travelRotation; }
    }

    public Quaternion EndRotation
    {
        get { return pathData.endRotation; }
    }
    #endregion

    #region Public Functions

    public void ResetData(UnitPathingData newPathData, MissionType missionType, bool visible, bool isToHQ)
    {
        time = 0.0f;
        pathData = newPathData;
        mission = missionType;
        isVisible = visible;
        toHQ = isToHQ;

        endTileID = TileClient.IDFromWorldPosition(pathData.target, AppMain.gApp.gameClient());

        if (pathData.pathSpline != null)
        {
            int segments = pathData.pathSpline.GetNumNodeSegments();
            // With 4 segments, startPercent is the length up to parameter 0.25 over the total
            // length, and endPercent the length up to 0.75.
            startPercent = pathData.pathSpline.GetSplineLengthPartial(1.0f / segments) / pathData.pathSpline.GetSplineLength();
            endPercent = pathData.pathSpline.GetSplineLengthPartial((segments - 1) * 1.0f / segments) / pathData.pathSpline.GetSplineLength();
        }
        else
        {
            // Without a spline the start rotation is applied once; UpdateUnit then turns from it
            // gradually.
            asset.transform.rotation = pathData.startRotation;
        }

        animationController = asset.GetComponent<MAnimationController>();
        // The controller may sit on a child object, so children are searched if the root has none.
        if (animationController == null) animationController = asset.GetComponentInChildren<MAnimationController>();

        asset.SetActive(visible);
    }

    public void UpdateUnit(bool visible)
    {
        bool isFlying = true;
        RenderingProperties rp = AppMain.gApp.GameRenderer.RenderingProperties;
        // Movement is re-read every frame, so speed changes mid-path affect progress.
        int speed = AppMain.gApp.gameClient().getUnitMovement(unitClient.getType(), unitClient.ownerClient().getHQ(), unitClient.tileClient(), unitClient.tileTargetBase());

        // follow the spline path
        if (pathData.pathSpline != null)
        {
            // Interpolate time up based on unit's current speed
            time += Time.deltaTime * (speed / pathData.startSpeed);

            // A zero duration keeps the unit at the spline start.
            percentage = TravelDuration == 0.0f ? 0.0f : time / TravelDuration;

            Vector3 pos, favDir;
            pathData.pathSpline.Evaluate(percentage, true, out pos, out favDir);

            //do the rotation manually to account for bad movement settings
            if (percentage <= startPercent)
            {
                // Within the first segment, e.g. percentage 0.1 with startPercent 0.2 gives a
                // rotation halfway from start to travel.
                asset.transform.rotation = Quaternion.Lerp(StartRotation, TravelRotation, percentage / startPercent);
            }
            else if (percentage >= endPercent)
            {
                // Within the last segment, e.g. endPercent 0.8 and percentage 0.9 gives (0.1 /
                // 0.2) = 0.5, halfway to the end rotation.
                asset.transform.rotation = Quaternion.Lerp(TravelRotation, EndRotation, ((percentage - endPercent) / (1.0f - endPercent)));
            }
            else
            {
                asset.transform.rotation = TravelRotation;
            }

            float distance = Utils.getDistance2D(pos, pathData.target);
            // Docking is flagged within 8.66 units of the target horizontally.
            bool dock = distance < 8.66f;
            asset.transform.position = pos;

            // Use until trigger volumes
            if (TravelDuration != 0.0f && toHQ && time >= TravelDuration)
            {
                // When isToHQ was passed true and the duration has elapsed, the unit is hidden
                // regardless of the visible argument.
                visible = false;
            }

            if (isVisible != visible)
            {
                isVisible = visible;
                asset.SetActive(isVisible);
            }

            float velocity = 0.0f;
            if (Time.deltaTime > 0.0f)
            {
                // Vertical velocity comes from the height change since the last frame.
                velocity = (pos.y - lastHeight) / Time.deltaTime;
            }
            if (isVisible && rp.changeAnimStates && animationController != null)
            {
                animationController.SetFloat(VELOCITY_FLOAT_HASH_ID, velocity);
                animationController.SetBool(DOCK_BOOL_HASH_ID, dock);
            }
            lastHeight = asset.transform.position.y;
        }
        // just head straight for our target position
        else
        {
            // Two probe points, 8.66 and 4.33 units toward the target; the farther one is the
            // point the unit moves to.
            Vector3 forwardCorrectedPos = Vector3.MoveTowards(asset.transform.position, pathData.target, 8.66f);
            ITileClient forwardCorrectedTile = TileClient.TileClientFromWorldPosition(forwardCorrectedPos, AppMain.gApp.gameClient());

            Vector3 maybeUpPos = Vector3.MoveTowards(asset.transform.position, pathData.target, 4.33f);
            ITileClient maybeUpTile = TileClient.TileClientFromWorldPosition(maybeUpPos, AppMain.gApp.gameClient());

            // The probe is snapped to its tile height, and a height change from last frame counts
            // as a jump.
            forwardCorrectedPos.y = forwardCorrectedTile.getWorldPosition().y;
            bool jump = forwardCorrectedTile.getWorldPosition().y != lastHeight;

            if (!forwardCorrectedTile.usable() || !maybeUpTile.usable())
            {
                // Unusable tiles at either probe lift the destination by 8 units.
                forwardCorrectedPos.y += 8f;
            }

            if (forwardCorrectedTile.getID() != endTileID)
            {
                if (forwardCorrectedTile.isBuilding() || forwardCorrectedTile.isConstruction() || 
                    forwardCorrectedTile.isHQ() || forwardCorrectedTile.isModuleRevealed() || !forwardCorrectedTile.usable())
                {
                    jump = true;
                }
            }
            if (maybeUpTile.getID() != forwardCorrectedTile.getID() && maybeUpTile.getID() != endTileID)
            {
                if (maybeUpTile.isBuilding() || maybeUpTile.isConstruction() || maybeUpTile.isHQ() || maybeUpTile.isModuleRevealed() || !maybeUpTile.usable())
                {
                    // isFlying is always true here, so any obstacle at the nearer probe also sets
                    // jump.
                    jump = jump || isFlying;
                }
            }

            bool working = mission == MissionType.MINE && forwardCorrectedTile.getID() == endTileID;
            bool dock = mission == MissionType.SHIP_HQ && forwardCorrectedTile.getID() == endTileID;

            if (rp.changeAnimStates && animationController != null)
            {
                animationController.SetBool(JUMP_BOOL_HASH_ID, jump);
                animationController.SetBool(WORKING_BOOL_HASH_ID, working);
                animationController.SetBool(DOCK_BOOL_HASH_ID, dock);
            }

            Quaternion targetRotation = Quaternion.identity;

            if(toHQ && forwardCorrectedTile.getID() == endTileID)
            {
                // Turns at up to 1000 degrees per second, toward the end rotation on the
                // destination tile and otherwise toward the travel rotation.
                targetRotation = Quaternion.RotateTowards(asset.transform.rotation, EndRotation, 1000f * Time.deltaTime);
            }
            else
            {
                targetRotation = Quaternion.RotateTowards(asset.transform.rotation, TravelRotation, 1000f * Time.deltaTime);
            }

            // The unit chases a probe point that is recomputed every frame, moving speed units per
            // second.
            asset.transform.position = Vector3.MoveTowards(asset.transform.position, forwardCorrectedPos, speed * Time.deltaTime);
            asset.transform.rotation = targetRotation;
            lastHeight = forwardCorrectedTile.getWorldPosition().y;

            if (isVisible != visible)
            {
                isVisible = visible;
                asset.SetActive(isVisible);
            }
        }
    }
    #endregion
}
