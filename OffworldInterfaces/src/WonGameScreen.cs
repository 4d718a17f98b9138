/*
 * Win screen that pauses the game and asks to be hidden whenever a screen type other than MAIN is
 * active, wiring its continue button to the handler created in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class WonGameScreen : BaseGameScreen
{
    public TextButton buttonContinue;

    public Text textYouWon;

    public override ScreenType GetScreenType()
    {
        return ScreenType.WIN;
    }

    public override bool WantsToPauseGame()
    {
        return true;
    }

    public override bool ShouldHideThisWhenActive(ScreenType otherScreenType)
    {
        return otherScreenType != ScreenType.MAIN;
    }

    private void Awake()
    {
        // Awake runs before Start, so eventHandler exists when Start binds the continue button.
        eventHandler = new LostGameScreenEventHandler();
    }

    protected override void Start()
    {
        base.Start();
        buttonContinue.SetData(eventHandler, new GuiActionInfo((int)LostGameScreenEventHandler.ItemType.CONTINUE, 0, 0));
    }
}
