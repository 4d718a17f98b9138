/*
 * Prepares a camera for rendering in and out of play mode. Each cull forces a depth texture and
 * fixed clip planes of 1 and 1000. Each render publishes camera matrices and an editor time to
 * shaders. Outside play mode, that time advances by wall-clock time, capped at 1/30 s per frame.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MSceneViewCamera : MonoBehaviour
{
  float editorTime = 0f;
  System.DateTime lastTime = System.DateTime.Now;

  public void Awake()
  {
    lastTime = System.DateTime.Now;
  }

  void OnPreCull()
  {
    GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
    GetComponent<Camera>().nearClipPlane = 1.0f;
    GetComponent<Camera>().farClipPlane = 1000.0f;
  }

  void OnPreRender()
  {
    if (!Application.isPlaying)
    {
      var now = System.DateTime.Now;
      var elapsedTime = (float)(now - lastTime).TotalSeconds;
      editorTime += Mathf.Min(elapsedTime, 1.0f / 30.0f);
      lastTime = now;
    }

    MMainCamera.UpdateGlobalCameraShaderConstants(GetComponent<Camera>());
    Shader.SetGlobalVector("_GlobalEditorTime", new Vector4(editorTime, 1.0f, 0.0f, 0.0f));
    Shader.SetGlobalVector("_TimeEditor", ShaderUtilities.GetTimeVector(editorTime));
  }
}
