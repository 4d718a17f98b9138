using System;
using UnityEngine;

/// <summary>
/// Saves what a camera sees as a picture file in a folder, at a multiple of the screen size.
/// </summary>
public static class ScreenshotUtilities
{
    public static void CaptureScreenshot(string folder, Camera camera, int resolutionMultiplier, int supersamplingMultiplier)
    {
        throw new NotImplementedException("The application's managers and the networking layer");
    }
}
