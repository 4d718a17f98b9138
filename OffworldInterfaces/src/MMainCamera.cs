/*
 * Drives the game camera each frame from a few targets: a look-at point kept on the y = 0 ground
 * plane, a zoom distance back along the forward axis, and a rotation. Current values ease toward
 * these targets. UpdateCameraInput moves the targets from keyboard, edge-scroll, mouse-drag and
 * scroll-wheel input. When an MMainCameraAnimation is set, UpdateCameraAnimation writes the
 * current values instead and input is ignored. UpdateCameraPosition then clamps both look-at
 * points into the boundaries and places the transform. UpdateProjectionMatrix shifts the image by
 * a centre offset, and this step also runs in edit mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OffworldInterfaces;

[RequireComponent(typeof(Camera), typeof(MCameraShaderConstants))]
[ExecuteInEditMode]
public class MMainCamera : MonoBehaviour
{
  AppMain APP;

  public float movementSpeed = 3.0f;  // how speedy we want the translation
  public float interpolationSpeed = 5.0f;  // how quickly we interpolate towards our target

  public float mouseZoomSpeed = 20.0f;
  public float keyboardZoomSpeed = 40.0f;
  public float minimumZoom = 50.0f;
  public float maximumZoom = 500.0f;
  /// <summary>
  /// The near clip plane is this fraction of the current zoom distance. At zoom 200 with 0.1, the
  /// near plane is 20.
  /// </summary>
  public float nearPlaneZoomFactor = 0.1f;
  /// <summary>
  /// The boundaries shrink inward on every axis by this fraction of the zoom distance. At zoom 300
  /// with 0.1, the look-at point stays 30 units inside the min and max.
  /// </summary>
  public float insetBoundsZoomFactor = 0.1f;
  /// <summary>
  /// Copied into MInput every frame before its Update.
  /// </summary>
  public float mouseSmoothing = 0.5f;

  /// <summary>
  /// Index of the mouse button that is dragging, or -1 when there is no drag. It is set on a press
  /// that is not over the HUD and reset to -1 once that button is no longer held.
  /// </summary>
  int iDragButton = -1;

  /// <summary>
  /// Euler angles read from the transform at Start. A non-orbit camera resets targetRotation to
  /// these on every input frame.
  /// </summary>
  Vector3 originalRotation = Vector3.zero;
  Vector3 targetRotation = Vector3.zero;

  public Vector2 targetCenterOffset = Vector2.zero;
  public float targetFocalSize = 1.0f;

  /// <summary>
  /// Extra Euler rotation that grows as the camera zooms in. It is weighted by (1 - zoomAmount)
  /// raised to zoomInRotationExponent in CalculateRotation.
  /// </summary>
  public Vector3 zoomInRotationOffset = Vector3.zero;
  public float zoomInRotationExponent = 1.0f;
  public float targetFocalAperture = 0.0f;
  public bool isInputDisabled = false;
  public bool isOrbitCamera = false;
  public bool isMapEditor = false;

  public MMainCameraAnimation targetAnimation; // for debug inspection

  ITileClient mouseOverTile = null;

  Vector3 targetLookAt;
  Vector3 currentLookAt;
  float targetZoomDistance;
  float currentZoomDistance;
  Vector2 currentCenterOffset;
  float currentFocalSize;
  float currentFocalAperture;
  Vector3 minimumLookAt;
  Vector3 maximumLookAt;
  MInput input;
  MMainCameraAnimation currentAnimation;

  public Vector3 CurrentLookAt
  {
    get
    {
      return currentLookAt;
    }
    set
    {
      currentLookAt = value;
    }
  }
  public float CurrentZoomDistance
  {
    get
    {
      return currentZoomDistance;
    }
    set
    {
      currentZoomDistance = value;
    }
  }
  public Quaternion CurrentRotation
  {
    get
    {
      return transform.rotation;
    }
    set
    {
      transform.rotation = value;
    }
  }
  public float CurrentFocalSize
  {
    get
    {
      return currentFocalSize;
    }
    set
    {
      currentFocalSize = value;
    }
  }
  public float CurrentFocalAperture
  {
    get
    {
      return currentFocalAperture;
    }
    set
    {
      currentFocalAperture = value;
    }
  }
  public Vector3 TargetLookAt
  {
    get
    {
      return targetLookAt;
    }
    set
    {
      // The setter forces y to 0, so the target always stays on the ground plane.
      targetLookAt = value;
      targetLookAt.y = 0;
    }
  }
  public float TargetZoomDistance
  {
    get
    {
      return targetZoomDistance;
    }
  }
  public float TargetFocalSize
  {
    get
    {
      return targetFocalSize;
    }
  }
  public float TargetFocalAperture
  {
    get
    {
      return targetFocalAperture;
    }
  }
  public MMainCameraAnimation TargetAnimation
  {
    get
    {
      return targetAnimation;
    }
    set
    {
      targetAnimation = value;
    }
  }

  public void Start()
  {
    APP = AppMain.gApp;
    input = new MInput();

    GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;

    float planeHeight = transform.position.y;
    // Dividing by -forward.y scales the forward ray so it drops one unit per step; multiplying by
    // the height then reaches y = 0. For a camera at y 100 with forward.y -0.5, this gives
    // position + forward * 200. The camera must face downward for this to work.
    Vector3 cameraLookAt = transform.forward / -transform.forward.y;
    targetLookAt = transform.position + cameraLookAt * planeHeight;
    currentLookAt = targetLookAt;

    // The starting zoom is the distance to that ground point: 200 in the example above.
    targetZoomDistance = (targetLookAt - transform.position).magnitude;
    currentZoomDistance = targetZoomDistance;
    currentCenterOffset = targetCenterOffset;
    currentFocalSize = targetFocalSize;
    currentFocalAperture = targetFocalAperture;

    // With these bounds, clamping has no effect until SetBoundaries is called.
    minimumLookAt = Vector3.one * float.MinValue;
    maximumLookAt = Vector3.one * float.MaxValue;

    originalRotation = transform.rotation.eulerAngles;
    targetRotation = originalRotation;
    // SPECIAL: Check if we are running in Direct3D 9.0. The reason we are checking specifically for Direct3D 9.0 is because this is the lowest version we support.
    // If this effect works in 9.0, it works in later versions.
		if (SystemInfo.graphicsDeviceVersion.Contains("Direct3D 9.0") && Application.isPlaying )
    {
			if (GetComponent<PassThroughPostProcess>() == null)
      {
        // SPECIAL: Add a C++ 'cached' post process to re-cache the backbuffer. This is necessary on Direct 3d 9.0 as we cannot simply update the data of a texture (it's discarded when
        // he context changes).
        gameObject.AddComponent<PassThroughPostProcess>();
      }
    }
  }

  void Update()
  {
    // Order matters. Input and easing run before UpdateCameraPosition so the transform reflects
    // this frame's values. The projection update sits outside the play-mode check because the
    // class also executes in edit mode.
    if (Application.isPlaying)
    {
      input.MouseSmoothing = mouseSmoothing;
      input.Update();

      // While an animation is current or pending, it owns the current values, and both input and
      // easing are skipped.
      if (currentAnimation != null || targetAnimation != null)
      {
        UpdateCameraAnimation();
      }
      else
      {
        if (!isInputDisabled)
        {
          UpdateCameraInput();
          UpdateMouseOverTile();
        }

        MoveTowardsTarget();
      }

      UpdateCameraPosition();
      UpdateDepthOfField();
    }
    UpdateProjectionMatrix();
  }

  /// <summary>
  /// Switches animations in three steps. First, a current animation that differs from the target is
  /// told to blend out; BlendOut only takes effect once the blend-in has reached 1. Second, the
  /// current animation is advanced and dropped when its blend-out reaches zero. Third, the target
  /// starts blending in only when nothing is current. Setting the target to null therefore plays
  /// the blend-out and then hands control back to input.
  /// </summary>
  void UpdateCameraAnimation()
  {
    if (currentAnimation != targetAnimation && currentAnimation != null)
    {
      currentAnimation.BlendOut(this);
    }

    if (currentAnimation != null)
    {
      currentAnimation.UpdateAnimation(this);
      if (currentAnimation.IsFinishedBlendOut())
      {
        currentAnimation = null;
      }
    }

    if (currentAnimation != targetAnimation && currentAnimation == null)
    {
      currentAnimation = targetAnimation;
      currentAnimation.BlendIn(this);
    }
  }

  void MoveTowardsTarget()
  {
    // Easing factor per frame. At 60 fps with speed 5, t is about 0.083, so each frame closes
    // about 8% of the remaining gap. Clamping to 1 makes a long frame snap to the target rather
    // than overshoot, and unscaled time keeps easing running at time scale 0.
    float t = Mathf.Clamp01(Time.unscaledDeltaTime * interpolationSpeed);

    targetLookAt.y = 0;
    currentLookAt = Vector3.Lerp(currentLookAt, targetLookAt, t);
    currentZoomDistance = Mathf.Lerp(currentZoomDistance, targetZoomDistance, t);
    // Rotation is taken from the eased zoom, so the zoom-in tilt follows the distance smoothly.
    transform.rotation = CalculateRotation(currentZoomDistance);

    currentFocalSize = Mathf.Lerp(currentFocalSize, targetFocalSize, t);
    currentFocalAperture = Mathf.Lerp(currentFocalAperture, targetFocalAperture, t);
  }

  void UpdateCameraInput()
  {
    // update the target based on the last recorded mouse position (since overall camera motion is inverted from mouse input)
    float xDelta = 0;
    float yDelta = 0;
    bool zoomIn = false;
    bool zoomOut = false;

    // Bound camera keys are used when an app exists; otherwise the arrow, WASD and PageUp/PageDown
    // keys are read directly. Opposing keys cancel each other to 0.
    if (AppMain.gApp != null)
    {
      List<KeyBindingType> cameraKeys = AppMain.gApp.KeyBindingManager.GetPressedCameraKeys();
      if (cameraKeys != null)
      {
        xDelta += cameraKeys.Contains(APP.infos().Globals.KEYBINDING_MOVE_HORIZONTAL_POSITIVE) ? 1 : 0;
        xDelta -= cameraKeys.Contains(APP.infos().Globals.KEYBINDING_MOVE_HORIZONTAL_NEGATIVE) ? 1 : 0;
        yDelta += cameraKeys.Contains(APP.infos().Globals.KEYBINDING_MOVE_VERTICAL_POSITIVE) ? 1 : 0;
        yDelta -= cameraKeys.Contains(APP.infos().Globals.KEYBINDING_MOVE_VERTICAL_NEGATIVE) ? 1 : 0;

        zoomIn = cameraKeys.Contains(APP.infos().Globals.KEYBINDING_ZOOM_IN);
        zoomOut = cameraKeys.Contains(APP.infos().Globals.KEYBINDING_ZOOM_OUT);
      }
    }
    else
    {
      xDelta += Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) ? 1 : 0;
      xDelta -= Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) ? 1 : 0;
      yDelta += Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) ? 1 : 0;
      yDelta -= Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) ? 1 : 0;

      zoomIn = Input.GetKey(KeyCode.PageUp);
      zoomOut = Input.GetKey(KeyCode.PageDown);
    }

    // The scroll wheel adds a per-frame amount, while keyboard zoom adds keyboardZoomSpeed per
    // second of unscaled time.
    float zoomDelta = (Input.GetAxisRaw("Mouse ScrollWheel") * mouseZoomSpeed);
    bool zoomToMousePosition = zoomIn || zoomOut;
    zoomDelta += zoomIn ? keyboardZoomSpeed * Time.unscaledDeltaTime : 0;
    zoomDelta -= zoomOut ? keyboardZoomSpeed * Time.unscaledDeltaTime : 0;

    // Edge scrolling adds one unit of pan when the smoothed cursor is at x below 1 or at least
    // Screen.width - 2 (likewise for y). On a 1920-wide screen that means x of 0, or 1918 and
    // above. It is skipped while drag-scrolling and in the editor.
    if (APP != null && APP.GameOptions.edgeScrolling && !isDragScrolling() && !Application.isEditor)
    {
      Vector3 mousePosition = input.CurrentMouseSmoothed;
      int iEdgeDelta = 1;

      xDelta += mousePosition.x < iEdgeDelta ? -1 : 0;
      xDelta += mousePosition.x >= (Screen.width - 1 - iEdgeDelta) ? 1 : 0;
      yDelta += mousePosition.y < iEdgeDelta ? -1 : 0;
      yDelta += mousePosition.y >= (Screen.height - 1 - iEdgeDelta) ? 1 : 0;
    }

    // The pan axes are flattened onto the ground and renormalized, so panning stays horizontal at
    // any tilt.
    Vector3 cameraPanRight = transform.right;
    Vector3 cameraPanUp = transform.up;
    cameraPanRight.y = 0;
    cameraPanUp.y = 0;
    cameraPanRight.Normalize();
    cameraPanUp.Normalize();

    // Pan speed scales with camera height, so a camera twice as high pans twice as far per second.
    float planeHeight = transform.position.y;
    Vector3 translation = (cameraPanRight * xDelta + cameraPanUp * yDelta) * Time.unscaledDeltaTime * movementSpeed * planeHeight;

    targetLookAt += translation;

    // A drag starts only on a fresh press while the cursor is off the HUD. If several buttons are
    // pressed in the same frame, the lowest index wins.
    if (iDragButton == -1)
    {
      bool bMouseOnUI = false;
      if (APP != null && APP.HUDListener != null)
      {
        bMouseOnUI = APP.HUDListener.getEventHandler().isMouseOnUI();
      }
      if (!bMouseOnUI)
      {
        for (int iButton = 0; iButton < 3; iButton++)
        {
          if (Input.GetMouseButtonDown(iButton))
          {
            iDragButton = iButton;
            break;
          }
        }
      }
    }
    else
    {

      if (Input.GetMouseButton(iDragButton))
      {
        // Left-drag pans except in the map editor, right-drag always pans, and middle-drag pans
        // unless this is an orbit camera.
        if ((iDragButton == 0 && !isMapEditor) // pan
         || (iDragButton == 1)  // drag
         || (iDragButton == 2 && !isOrbitCamera))
        {
          // Grab-pan works like this. The previous cursor ray must hit a collider. A horizontal
          // plane through that hit is then intersected with the current ray, and both look-at
          // points move by the difference so the grabbed point stays under the cursor without
          // easing lag.
          Ray lastRay = GetComponent<Camera>().ScreenPointToRay(input.LastMouseSmoothed);
          RaycastHit lastHit;
          if (Physics.Raycast(lastRay, out lastHit))
          {
            Ray currentRay = GetComponent<Camera>().ScreenPointToRay(input.CurrentMouseSmoothed);
            
            Plane groundPlane = new Plane(Vector3.up, lastHit.point);
            float intersectionDistance = 0.0f;
            if (groundPlane.Raycast(currentRay, out intersectionDistance))
            {
              Vector3 intersectionPoint = currentRay.GetPoint(intersectionDistance);
              translation = lastHit.point - intersectionPoint;
              targetLookAt += translation;
              currentLookAt += translation;
            }
          }
        }
      }
      else
      {
        iDragButton = -1;
      }
    }

    // On an orbit camera, a middle-drag turns one degree per pixel of smoothed motion. Horizontal
    // motion adds to yaw, and vertical motion is subtracted from pitch.
    if (!isOrbitCamera)
    {
      targetRotation = originalRotation;
    }
    else if (iDragButton == 2)
    {
      Vector3 deltaMouse = input.CurrentMouseSmoothed - input.LastMouseSmoothed;

      targetRotation.y += deltaMouse.x;
      targetRotation.x -= deltaMouse.y;
    }

    // The cursor-targeted zoom in Zoom runs only when the delta is positive and neither zoom key
    // is held, which means a scroll-wheel zoom-in. Zooming out and keyboard zoom keep the look-at
    // point where it is.
    bool zoomToCenter = !zoomToMousePosition && zoomDelta > 0.0f;
    Zoom(zoomDelta, input.CurrentMouseSmoothed, zoomToCenter);
  }

  void Zoom(float fZoomFactor, Vector3 mousePosition, bool zoomToMousePosition)
  {
    // The distance is scaled by 0.9 to the power of the delta: 200 with a delta of 2 becomes 162,
    // and a delta of -1 moves about 11% farther out. The factor is then recomputed as the ratio
    // after clamping, so at a zoom limit it is 1 and the look-at point does not move.
    float factor = Mathf.Pow(0.9f, fZoomFactor);
    float zoomDifferenceFactor = targetZoomDistance;
    targetZoomDistance *= factor;
    targetZoomDistance = Mathf.Clamp(targetZoomDistance, minimumZoom, maximumZoom);

    factor = targetZoomDistance / zoomDifferenceFactor;
    if (zoomToMousePosition)
    {
      Ray mouseRay = GetComponent<Camera>().ScreenPointToRay(mousePosition);
      Plane groundPlane = new Plane(Vector3.up, targetLookAt);
      float intersectionDistance = 0;
      if (groundPlane.Raycast(mouseRay, out intersectionDistance))
      {
        Vector3 zoomToPosition = mouseRay.GetPoint(intersectionDistance);

        // Moves the target toward the ground point under the cursor by 1 - factor of the gap. With
        // factor 0.81, it moves 19% of the way, which keeps that point roughly fixed on screen.
        targetLookAt = Vector3.Lerp(zoomToPosition, targetLookAt, factor);
      }
    }
  }

  void UpdateCameraPosition()
  {
    // Each look-at point is clamped with an inset based on its own zoom, target or current.
    Vector3 targetInsetBounds = insetBoundsZoomFactor * targetZoomDistance * Vector3.one;
    targetLookAt = MathUtilities.Clamp(targetLookAt, minimumLookAt + targetInsetBounds, maximumLookAt - targetInsetBounds);
    Vector3 currentInsetBounds = insetBoundsZoomFactor * currentZoomDistance * Vector3.one;
    currentLookAt = MathUtilities.Clamp(currentLookAt, minimumLookAt + currentInsetBounds, maximumLookAt - currentInsetBounds);

    // The camera sits currentZoomDistance back along its forward axis. Looking straight down at
    // zoom 200, it ends up 200 above the look-at point.
    transform.position = currentLookAt - transform.forward * currentZoomDistance;
    GetComponent<Camera>().nearClipPlane = currentZoomDistance * nearPlaneZoomFactor;
  }

  void UpdateMouseOverTile()
  {
    // Rebuilt on each input frame from a physics raycast, and null when there is no game client or
    // the ray hits nothing. While input is disabled or an animation runs, this method is not
    // called and the last tile is kept.
    mouseOverTile = null;
    if (APP != null && APP.gameClient() != null)
    {
      Ray mouseRay = GetComponent<Camera>().ScreenPointToRay(input.CurrentMouseSmoothed);
      RaycastHit lastHit;
      if (Physics.Raycast(mouseRay, out lastHit))
      {
        int tileId = TileClient.IDFromWorldPosition(lastHit.point, APP.gameClient());
        mouseOverTile = APP.gameClient().tileClient(tileId);
      }
    }
  }

  void UpdateDepthOfField()
  {
    DepthOfFieldScatter depthOfField = GetComponent<DepthOfFieldScatter>();
    if (depthOfField == null)
    {
      return;
    }

    // The focal length follows the zoom distance, which places the focus plane at the look-at
    // point.
    depthOfField.focalLength = currentZoomDistance;
    depthOfField.focalSize = currentFocalSize;
    depthOfField.aperture = currentFocalAperture;
  }

  void UpdateProjectionMatrix()
  {
    // The projection is reset to Unity's default every frame and then premultiplied by a
    // translation. This shifts the image by the eased centre offset, and the reset stops the
    // shifts from accumulating.
    float t = Mathf.Clamp01(Time.unscaledDeltaTime * interpolationSpeed);

    currentCenterOffset = Vector2.Lerp(currentCenterOffset, targetCenterOffset, t);

    Matrix4x4 modelMatrix = Matrix4x4.TRS(new Vector3(currentCenterOffset.x, currentCenterOffset.y, 0), Quaternion.identity, Vector3.one);
    GetComponent<Camera>().ResetProjectionMatrix();
    GetComponent<Camera>().projectionMatrix = modelMatrix * GetComponent<Camera>().projectionMatrix;
  }

  public static void UpdateGlobalCameraShaderConstants(Camera camera)
  {
    // if a camera isn't provided use the identity matrix - this will allow shaders to detect that a camera isn't available
    if (camera == null)
    {
      Shader.SetGlobalMatrix("_GlobalCameraProjectionInverse", Matrix4x4.identity);
      Shader.SetGlobalMatrix("_GlobalCameraViewInverse", Matrix4x4.identity);
      Shader.SetGlobalMatrix("_GlobalCameraViewProjection", Matrix4x4.identity);
      Shader.SetGlobalMatrix("_GlobalCameraViewProjectionInverse", Matrix4x4.identity);
    }
    else
    {
      Shader.SetGlobalMatrix("_GlobalCameraProjectionInverse", camera.projectionMatrix.inverse);
      Shader.SetGlobalMatrix("_GlobalCameraViewInverse", camera.cameraToWorldMatrix);
      Shader.SetGlobalMatrix("_GlobalCameraViewProjection", camera.projectionMatrix * camera.worldToCameraMatrix);
      Shader.SetGlobalMatrix("_GlobalCameraViewProjectionInverse", (camera.projectionMatrix * camera.worldToCameraMatrix).inverse);
    }
  }

  public void LookAtImmediate(Vector3 lookAt)
  {
    // Snaps with no easing. Both look-at points are set with y forced to 0, and the transform
    // moves at once instead of on the next Update.
    targetLookAt = lookAt;
    targetLookAt.y = 0;
    currentLookAt = targetLookAt;
    UpdateCameraPosition();
  }

  public ITileClient GetMouseOverTile()
  {
    return mouseOverTile;
  }

  public void SetBoundaries(Vector3 min, Vector3 max)
  {
    // These bounds apply to the look-at point and are shrunk by the zoom inset in
    // UpdateCameraPosition.
    minimumLookAt = min;
    maximumLookAt = max;
  }

  public float GetZoomAmount()
  {
    return MathUtilities.InverseLerp(minimumZoom, maximumZoom, currentZoomDistance);
  }

  public Quaternion CalculateRotation(float zoomDistance)
  {
    // The offset weight is (1 - zoomAmount) raised to the exponent. With zoomAmount 0.5 and
    // exponent 2, a quarter of zoomInRotationOffset is added to targetRotation.
    float zoomAmount = MathUtilities.InverseLerp(minimumZoom, maximumZoom, zoomDistance);
    Vector3 rotationAmount = targetRotation + zoomInRotationOffset * Mathf.Pow(1 - zoomAmount, zoomInRotationExponent);
    return Quaternion.Euler(rotationAmount);
  }
  private bool isDragScrolling()
  {
    // True only while the button that started the drag is still held.
    return iDragButton != -1 && Input.GetMouseButton(iDragButton);
  }

}
