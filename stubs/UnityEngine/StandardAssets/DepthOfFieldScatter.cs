// Stand-in for the engine's standard-assets depth-of-field image effect (inert: nothing is
// rendered): the focus settings the game's camera writes each frame.
using UnityEngine;

public class DepthOfFieldScatter : MonoBehaviour
{
	public float focalLength;
	public float focalSize;
	public float aperture;
}
