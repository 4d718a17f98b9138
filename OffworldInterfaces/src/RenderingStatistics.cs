/*
 * Tracks frame times and shows them. Update, called once a frame, folds the unscaled frame time
 * into a smoothed average and a worst value kept per one-second window, and OnGUI draws both at
 * the top right while Visible.
 */
using UnityEngine;

/// <summary>
/// A frame-rate readout, drawn by OnGUI while Visible.
/// </summary>
public class RenderingStatistics
{
    public bool Visible;

    float mfFrameTimeAverage;
    float mfFrameTimeWorst;
    float mfWorstResetTime;

    public RenderingStatistics()
    {
    }

    public void Update()
    {
        float frameTime = Time.unscaledDeltaTime;
        // Moves 5% toward each new frame time; 0 means no sample yet, so the first frame seeds the
        // average. Example: a 0.016 average and a 0.036 frame give 0.017.
        mfFrameTimeAverage = (mfFrameTimeAverage == 0.0f) ? frameTime : Mathf.Lerp(mfFrameTimeAverage, frameTime, 0.05f);
        // The worst frame time is kept for one second at a time.
        if (Time.unscaledTime >= mfWorstResetTime)
        {
            mfFrameTimeWorst = 0.0f;
            mfWorstResetTime = Time.unscaledTime + 1.0f;
        }
        mfFrameTimeWorst = Mathf.Max(mfFrameTimeWorst, frameTime);
    }

    public void OnGUI()
    {
        if (!Visible)
        {
            return;
        }
        float fps = (mfFrameTimeAverage > 0.0f) ? 1.0f / mfFrameTimeAverage : 0.0f;
        GUI.Label(new Rect(Screen.width - 230.0f, 10.0f, 220.0f, 25.0f), fps.ToString("0.0") + " fps, " + (mfFrameTimeAverage * 1000.0f).ToString("0.0") + " ms");
        GUI.Label(new Rect(Screen.width - 230.0f, 35.0f, 220.0f, 25.0f), "worst " + (mfFrameTimeWorst * 1000.0f).ToString("0.0") + " ms");
    }
}
