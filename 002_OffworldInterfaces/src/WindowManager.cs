using UnityEngine;

/// <summary>
/// Applies the window size and full-screen mode the options ask for. A request is applied on the
/// next Update; UpdateResolution re-applies the last one (the game calls it when it regains
/// focus).
/// </summary>
public class WindowManager
{
    int miWidth;
    int miHeight;
    bool mbFullScreen;
    bool mbRequested;
    bool mbPending;

    public WindowManager()
    {
    }

    public void SetResolution(int width, int height, bool fullScreen)
    {
        miWidth = width;
        miHeight = height;
        mbFullScreen = fullScreen;
        mbRequested = true;
        mbPending = true;
    }

    public void UpdateResolution()
    {
        mbPending = mbRequested;
    }

    public void Update()
    {
        if (mbPending)
        {
            mbPending = false;
            Screen.SetResolution(miWidth, miHeight, mbFullScreen);
        }
    }
}
