/*
 * Base MonoBehaviour for HUD panels. Start caches AppMain.gApp in APP, and Update runs
 * DoFirstUpdate once on the first frame before clearing the flag. Subclasses call the base
 * versions when they override these. The static TEXT overloads forward to AppMain.TEXT.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDPanel : MonoBehaviour
{
    protected AppMain APP;
    protected bool firstUpdate = true;
    
    public static string TEXT(string key)
    {
        return AppMain.TEXT(key);
    }

    public static string TEXT(TextType type)
    {
        return AppMain.TEXT(type);
    }

    public static string TEXT(string key, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(key, arguments);
    }

    public static string TEXT(TextType type, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(type, arguments);
    }

    protected virtual void Start()
    {
        APP = AppMain.gApp;
    }

    protected virtual void Update()
    {
        if (firstUpdate)
        {
            DoFirstUpdate();
            // The flag is cleared only after the call returns, so if DoFirstUpdate throws it runs
            // again on the next frame.
            firstUpdate = false;
        }
    }

    protected virtual void DoFirstUpdate()
    {

    }
}
