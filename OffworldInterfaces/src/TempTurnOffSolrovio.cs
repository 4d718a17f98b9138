using UnityEngine;

public class TempTurnOffSolrovio : HUDPanel
{
    /// <summary>
    /// On its first update, this panel turns off the Solrovio HUD handler and listener on the main
    /// camera. Either one may be absent.
    /// </summary>
    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();

        HUDEventHandler script = Camera.main.GetComponent<HUDEventHandler>();
        if (script != null && script.enabled)
        {
            script.enabled = false;
        }

        HUDListener listener = Camera.main.GetComponent<HUDListener>();
        if (listener != null && listener.enabled)
        {
            listener.enabled = false;
        }
    }
}
