/*
 * Moves one resource container along a track spline for a delivery. The constructor takes the
 * travel time from the spline length and the speed. It asks StockpileManager for a drop-off time
 * spaced away from this owner's other deliveries and keeps the extra delay as waitTime. A visible
 * object is created only when that delay is under two seconds. UpdateDelivery is driven each frame
 * by StockpileManager.Update: it holds the object until the delay passes, slides it along the
 * spline, and destroys it at the end, which IsDone then reports.
 */
using UnityEngine;
using OffworldInterfaces;

public class ResourceDelivery
{
    private GameObject asset;
	private GameObject resourceAsset;
	private int originalEdgeID;
    private float time = 0.0f;
    private float startTime;
    private float waitTime = 0.0f;
    private float duration = 0.0f;
    private bool isImport;

	public ResourceDelivery(ResourceType resourceType, PlayerType owner, int edgeID, float speed, bool import, Vector3 rotation, Vector3 offset, Vector3 position)
	{
		originalEdgeID = edgeID;
        isImport = import;

        Spline trackSpline = AppMain.gApp.GameRenderer.TrackRenderer.GetTrackSpline(originalEdgeID);
	    if (trackSpline != null)
	    {
	        // A zero speed, or a missing spline, leaves asset null, so IsDone is true at once and
	        // the manager drops this delivery on its next update.
	        if (speed == 0)
	        {
	            duration = 0;
	        }
	        else
	        {
	            startTime = Time.time;
	            duration = trackSpline.GetSplineLength() / speed;

	            float timeDropOff = AppMain.gApp.GameRenderer.StockpileManager.GetDeliveryDropoff(startTime + duration, owner);
	            // The wait is the delay beyond plain travel time; e.g. startTime 10, duration 4
	            // and a returned drop-off of 15 give waitTime 1.
	            waitTime = (timeDropOff - startTime) - duration;

	            // With a wait of two seconds or more nothing is spawned, so the delivery exists
	            // only until the manager's next removal pass.
	            if (waitTime < 2) {
	                InstantiateObject( resourceType, rotation, offset, position );
	            }
	        }
	    }

	}

    public GameObject Asset
    {
        get { return this.asset; }
    }

    public float Duration
    {
        get { return this.duration; }
    }

    public float DropOffTime
    {
        // GetDeliveryDropoff reads this to space later deliveries, so it counts even while the
        // object is still waiting.
        get { return this.startTime + this.waitTime + this.duration; }
    }

    public bool IsDone()
    {
		return this.asset == null;
    }

	public void UpdateDelivery()
	{
        if (this.asset == null)
        {
            return;
        }

        // time starts at zero on construction, so the comparison with waitTime measures seconds
        // since this delivery was created.
        time += Time.deltaTime;
        if (time >= waitTime)
        {
            if (resourceAsset != null && resourceAsset.activeSelf == false)
            {
                resourceAsset.SetActive(true);
            }
            
            Vector3 trackPosition;
            Vector3 trackRotation;

            // Progress along the spline after the wait; e.g. waitTime 1, duration 4 and time 3
            // give t = 0.5.
            float t = duration == 0 ? 0.0f : ((time - waitTime)/duration);
            Spline trackSpline = AppMain.gApp.GameRenderer.TrackRenderer.GetTrackSpline(originalEdgeID);

            if (trackSpline == null || t >= 1)
            {
				GameObject.Destroy( this.asset );
            }
            else
            {
                if (isImport)
                {
                    // Imports run the spline backwards, from its end to its start.
                    t = 1.0f - t;
                }

                trackSpline.Evaluate(t, true, out trackPosition, out trackRotation);
                this.asset.transform.position = trackPosition;
                // LookRotation needs a non-zero direction, so a zero tangent falls back to
                // identity.
                if ( trackRotation == Vector3.zero )
                {
                    this.asset.transform.rotation = Quaternion.identity;
                }
                else
                {
                    this.asset.transform.rotation = Quaternion.LookRotation( trackRotation );
                }
            }
        }
	}

    /// <summary>
    /// The clone takes the rotation and offset, then sits under an empty wrapper. The wrapper alone
    /// is moved along the spline, so the offset stays relative to the track. The template is
    /// inactive, so the clone stays hidden until UpdateDelivery activates it after the wait.
    /// </summary>
    private void InstantiateObject(ResourceType resourceType, Vector3 rotation, Vector3 offset, Vector3 position)
    {
        resourceAsset = GameObject.Instantiate(AppMain.gApp.GameRenderer.StockpileManager.IndividualResourceAssets[(int)resourceType]) as GameObject;
        resourceAsset.transform.Rotate(rotation);
        resourceAsset.transform.position += offset;

        asset = new GameObject();
        this.asset.name = resourceAsset.name;
        resourceAsset.transform.parent = asset.transform;
        asset.transform.parent = AppMain.gApp.GameRenderer.TrackRenderer.TrackContainer.transform;

        this.asset.transform.position = position;

    }
}
