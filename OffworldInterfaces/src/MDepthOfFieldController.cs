using UnityEngine;

// Add this script to the camera and it will enable and disable depth of field based on the Aperture value 
// to prevent accidental "engulfment" of the camera.
[RequireComponent(typeof(DepthOfFieldScatter))]
public class MDepthOfFieldController : MonoBehaviour {
	public DepthOfFieldScatter component; // component of Scatter to control.
	
	/// <summary>
	/// Runs Update immediately so the enabled state matches the aperture before the first frame.
	/// </summary>
	void OnEnable () 
	{
        Update();
    }

    /// <summary>
    /// Leaves the effect off while this controller is disabled.
    /// </summary>
    void OnDisable () 
    {
        if (component != null)
        {
        	component.enabled = false;
        }
    }

	// Update is called once per frame
	void Update ()
	{
		if (component != null)
		{
			// An aperture at or below the epsilon counts as zero, so the effect is turned off
			// rather than run with no aperture.
			bool active = component.aperture > MathUtilities.cEPSILON;
			component.enabled = active;
		}
	}
}
