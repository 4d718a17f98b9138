/*
 * Loss screen that pauses the game and reports it should hide for every other screen type except
 * MAIN. Its Continue button uses a LostGameScreenEventHandler created in Awake, so the handler
 * exists before Start calls SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class LostGameScreen : BaseGameScreen
{

    public TextButton buttonContinue;
    public Text textYouLost;

    public override ScreenType GetScreenType()
    {
        return ScreenType.LOSS;
    }

    public override bool WantsToPauseGame()
    {
        return true;
    }

    // Hide everything but the main screen
    public override bool ShouldHideThisWhenActive(ScreenType otherScreenType)
    {
        return otherScreenType != ScreenType.MAIN ? true : !true;
    }

    void Awake()
    {
        eventHandler = new LostGameScreenEventHandler();
    }

    protected override void Start()
    {
        base.Start();
        buttonContinue.SetData(eventHandler, new GuiActionInfo((int)LostGameScreenEventHandler.ItemType.CONTINUE, 0));
    }
}
