using UnityEngine;

/// <summary>
/// Applies the window size and full-screen mode the options ask for. A request is applied on the
/// next Update, which also keeps the options' stored resolution in step with what was applied (the
/// options screen changes the window only through here). UpdateResolution re-applies the options'
/// resolution; the game calls it when it gains focus, which is also how the loaded options take
/// effect at start.
/// </summary>
public class WindowManager
{
    int miWidth;
    int miHeight;
    bool mbFullScreen;
    bool mbPending;

    public WindowManager()
    {
    }

    public void SetResolution(int width, int height, bool fullScreen)
    {
        miWidth = width;
        miHeight = height;
        mbFullScreen = fullScreen;
        mbPending = true;
    }

    public void UpdateResolution()
    {
        OptionsSave options = AppMain.gApp.GameOptions;
        if (options != null)
        {
            SetResolution(options.resolutionWidth, options.resolutionHeight, options.fullscreen);
        }
    }

    public void Update()
    {
        if (mbPending)
        {
            mbPending = false;
            Screen.SetResolution(miWidth, miHeight, mbFullScreen);

            OptionsSave options = AppMain.gApp.GameOptions;
            if (options != null)
            {
                options.resolutionWidth = miWidth;
                options.resolutionHeight = miHeight;
                options.fullscreen = mbFullScreen;
            }
        }
    }
}
