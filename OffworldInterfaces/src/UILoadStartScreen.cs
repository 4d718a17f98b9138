using System.Collections;
using UnityEngine;

public class UILoadStartScreen : MonoBehaviour
{

public GameObject planetObject;
public GameObject animationRootObject;

private bool hideBackground = true;

void Start()
{
    StartCoroutine(LoadLevel());
}

void OnGUI()
{
    if( hideBackground )
    {
        // Redrawn every GUI pass, so clearing the flag lifts the cover.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.blackTexture, ScaleMode.StretchToFill, false);
    }
}

private IEnumerator LoadLevel()
{
    hideBackground = true;
    Application.LoadLevelAdditive("MenuScreens");

    // Rechecked once per frame with no timeout, so the screen stays black until LansaNix is
    // ready.
    while( !BaseScreenListener.IsLansaNixInitialized() )
    {
        yield return null;
    }

    hideBackground = false;
}

}
