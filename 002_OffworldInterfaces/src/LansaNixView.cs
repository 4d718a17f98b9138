using UnityEngine;

/// <summary>
/// The HTML view drawn over a camera (the main camera carries one for the menu and HUD pages).
/// View is null until the renderer has made the view; the page is loaded into it when it exists.
/// </summary>
public class LansaNixView : MonoBehaviour
{
    LansaNix.View mView;
    string mzPage;

    public LansaNix.View View
    {
        get { return mView; }
    }

    public bool ReceivesInput { get; set; }

    // Clicks on transparent parts of the page go through to the game.
    public bool SupportClickThrough { get; set; }

    public bool CorrectGamma { get; set; }

    public string Page
    {
        get { return mzPage; }
        set
        {
            mzPage = value;
            if (mView != null)
            {
                mView.Load(value);
            }
        }
    }

    public void Reload(bool ignoreCache)
    {
        if (mView != null)
        {
            mView.Reload(ignoreCache);
        }
    }
}
