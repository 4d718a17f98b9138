using UnityEngine;

[ExecuteInEditMode]
public class RenderingDebugging : MonoBehaviour {
  public ShaderDebugChannel shaderDebugChannel;
  // Use this for initialization
  void Start() {
  }

  // Update is called once per frame
  void Update() {
    // Sets a global shader value every frame, so it affects every shader that reads it.
    Shader.SetGlobalInt("_GlobalDebugChannel", (int)shaderDebugChannel);
  }
}
