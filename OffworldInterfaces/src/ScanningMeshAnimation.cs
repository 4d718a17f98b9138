using UnityEngine;

public class ScanningMeshAnimation : MonoBehaviour {

	public float expandingSpeed = 3.0f;
	public float expandingTimeDelay = 1.0f;
	public float destroyTime = 10.0f;


	// Use this for initialization
	void Awake () {
		// Starts at zero size and is destroyed after destroyTime whatever the expansion has
		// reached.
		transform.localScale = new Vector3(0,0,0);
		GameObject.Destroy(gameObject,destroyTime);
	}
 
	// Update is called once per frame
	void Update () {
		// Lerp toward full size each frame eases in, closing a fraction of the gap and only
		// approaching 1; unscaled time keeps it running while paused.
		transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1,1,1), Time.unscaledDeltaTime*expandingSpeed);
	}
}
