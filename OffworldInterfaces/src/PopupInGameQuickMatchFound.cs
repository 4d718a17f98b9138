using UnityEngine;

/// <summary>
/// Tells a player in a skirmish that a quick match was found; the description counts down to
/// timeToExit (a Time.unscaledTime), when the game leaves for the match.
/// </summary>
public class PopupInGameQuickMatchFound : PopupDefault
{
    public float timeToExit;

    protected override void Update()
    {
        base.Update();
        if (description != null)
        {
            int seconds = Mathf.Max(0, Mathf.CeilToInt(timeToExit - Time.unscaledTime));
            description.text = seconds.ToString();
        }
    }
}
