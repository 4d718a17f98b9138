using System;
using UnityEngine;
using LansaNix;

/// <summary>
/// Starts the HTML renderer and pumps it each frame. PrintKeyPressed is true in a frame in which
/// the Print Screen key reached the renderer's views.
/// The renderer is initialised once per process with the licence key set on this component; if it
/// refuses (no key ships), the error is logged, no view context is made and the game goes on
/// without HTML views. Each scene that holds LansaNixViews holds one LansaNixSystem, whose view
/// context carries that scene's views.
/// </summary>
public class LansaNixSystem : MonoBehaviour
{
    // The renderer SDK this binding was generated for: (major << 16) | (minor << 8) | patch.
    const int SDK_VERSION = 0x010000;

    public static bool PrintKeyPressed;

    // The licence key the renderer is initialised with (an inspector setting); none ships.
    public string mzLicenseKey = "";

    // The renderer's factory, once initialised; a process has one renderer.
    static ViewContextFactory smFactory;

    ViewContext mContext;

    // null while the renderer is not initialised.
    public ViewContext Context
    {
        get { return mContext; }
    }

    /// <summary>
    /// For tests only; the program never calls it. Hands over a factory as if InitializeLansaNix
    /// had accepted a key, so a test begins behind the licence check; null returns to the check.
    /// </summary>
    public static void SetFactoryForTests(ViewContextFactory factory)
    {
        smFactory = factory;
    }

    void Start()
    {
        if (smFactory == null)
        {
            smFactory = InitializeRenderer(mzLicenseKey);
        }
        if (smFactory != null)
        {
            mContext = smFactory.CreateViewContext();
        }
    }

    static ViewContextFactory InitializeRenderer(string licenseKey)
    {
        if (!LansaNix_Native.CheckUISDKVersionCompatible(SDK_VERSION))
        {
            Debug.LogError("LansaNix: the renderer does not support SDK version " + SDK_VERSION.ToString("X6") + "; no HTML views");
            return null;
        }
        ViewContextFactory factory = null;
        string error = "no factory";
        try
        {
            using (FactorySettings settings = new FactorySettings())
            {
                factory = LansaNix_Native.InitializeLansaNix(SDK_VERSION, licenseKey, settings, null, Severity.Warning, null);
            }
        }
        catch (ApplicationException e)
        {
            error = e.Message;
        }
        if (factory == null)
        {
            Debug.LogError("LansaNix: the renderer was not initialised (" + error + "); no HTML views");
        }
        return factory;
    }

    void Update()
    {
        // Behaviours that update before this one see the key in the next frame.
        PrintKeyPressed = Input.GetKeyDown(KeyCode.Print);

        // Creation, page loads and the page's bindings reach the views' listeners from here.
        if (mContext != null)
        {
            mContext.Update();
        }
    }

    void OnDestroy()
    {
        // Destroys the views left in the context; their LansaNixViews go with this scene.
        if (mContext != null)
        {
            mContext.Uninitialize();
            mContext = null;
        }
    }
}
