/*
 * Before each render of its camera, including in edit mode, pushes the camera matrices and
 * per-frame global shader values.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MCameraShaderConstants : MonoBehaviour
{
	// Upload camera matricies
	void OnPreRender()
	{
		MMainCamera.UpdateGlobalCameraShaderConstants( GetComponent<Camera>() );
		
		// Upload some common global constants
		Shader.SetGlobalVector( "_GlobalRandomValues", new Vector4( Random.Range( 0.0f, 1.0f ), Random.Range( 0.0f, 1.0f ), Random.Range( 0.0f, 1.0f ), Random.Range( 0.0f, 1.0f ) ) );
		// _GlobalEditorTime is set only in play mode.
		if ( Application.isPlaying )
		{
			Shader.SetGlobalVector( "_GlobalEditorTime", new Vector4( 0, 1, 0, 0 ) );
		}
	}
}
