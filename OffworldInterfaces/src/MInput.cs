/*
 * Keeps the last ten mouse positions, newest first, and produces a smoothed position as their
 * weighted average. The constructor takes one sample so that smoothed values exist straight away.
 * Update is meant to be called once per frame.
 */
using UnityEngine;

public class MInput
{
	private const int cMAX_HISTORY = 10;

	private float mouseSmoothing = 0.5f;

	private ArrayDeque<Vector3> mouseHistory = new ArrayDeque<Vector3>();

	private Vector3 lastMouseSmoothed;
	private Vector3 currentMouseSmoothed;

	public MInput()
	{
		Update();
	}

	public float MouseSmoothing
	{
		get
		{
			return mouseSmoothing;
		}
		set
		{
			mouseSmoothing = value;
		}
	}

	public Vector3 LastMouseSmoothed
	{
		get
		{
			return lastMouseSmoothed;
		}
	}

	public Vector3 CurrentMouseSmoothed
	{
		get
		{
			return currentMouseSmoothed;
		}
	}

	public void Update()
	{
		UpdateMouseHistory();
	}

	/// <summary>
	/// The newest sample has weight 1, and each older sample's weight is the previous weight times
	/// mouseSmoothing. At 0.5, the samples 10 and 4 give (10+2)/1.5 = 8. Since a sample is always
	/// added first, sum is at least 1.
	/// </summary>
	private static Vector3 GetSmoothedMousePosition( ArrayDeque<Vector3> mouseHistory, float mouseSmoothing )
	{
		Vector3 v = Vector3.zero;

		float smoothing = 1.0f;
		float sum = 0.0f;

		foreach ( Vector3 h in mouseHistory )
		{
			v += h * smoothing;
			sum += smoothing;

			smoothing *= mouseSmoothing;
		}

		v *= 1.0f / sum;

		return v;
	}

	private void UpdateMouseHistory()
	{
		mouseHistory.AddFront( Input.mousePosition );
		while ( mouseHistory.Count > cMAX_HISTORY )
		{
			mouseHistory.RemoveBack();
		}

		// The previous result is kept so callers can compare consecutive frames.
		lastMouseSmoothed     = currentMouseSmoothed;
		currentMouseSmoothed = GetSmoothedMousePosition( mouseHistory, mouseSmoothing );
	}
}
