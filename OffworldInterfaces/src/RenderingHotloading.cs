/*
 * Inspector-callable hooks that reload border and track rendering, or time one track update and
 * log the milliseconds. Each does nothing while AppMain.gApp is null.
 */
using System.Diagnostics;
using UnityEngine;

public class RenderingHotloading : MonoBehaviour {
  public RenderingHotloading() { }

  public void ReloadBorders() {
    if (AppMain.gApp != null) {
      AppMain.gApp.GameRenderer.BorderRenderer.ReloadBorders();
    }
  }

  public void ReloadTracks() {
    if (AppMain.gApp != null) {
      MGameRenderer renderer = AppMain.gApp.GameRenderer;
      renderer.TrackRenderer.ReloadTracks();
    }
  }

  public void ProfileTracks() {
    if (AppMain.gApp != null) {
      MGameRenderer renderer = AppMain.gApp.GameRenderer;
      Stopwatch sw = new Stopwatch();
      UnityEngine.Debug.Log("DEBUGGING TRACKS");
      sw.Start();
      // Only the UpdateTracks call is timed, not the logging around it.
      renderer.TrackRenderer.UpdateTracks();
      sw.Stop();
      UnityEngine.Debug.Log("FINISHED DEBUGGING TRACKS: " + sw.Elapsed.TotalMilliseconds + "ms");
    }
  }
}
