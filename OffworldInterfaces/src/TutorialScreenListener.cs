using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// The tutorials menu (an HTML page): one button per scenario marked as a tutorial, marked
/// "completed" once the player's TutorialSave has it, and Back. A click starts the tutorial as a
/// single-player game. lastTutorialPlayed is the scenario index of the tutorial last started;
/// CompletedTutorial marks it done in the player's TutorialSave.
/// </summary>
public class TutorialScreenListener : BaseScreenListener
{
    enum TutorialScreenUIItem
    {
        NONE = -1,
        TUTORIAL,
        BACK,

        NUM_ITEMS
    }

    public static int lastTutorialPlayed = -1;

    private AppMain APP;
    private bool mCoherenetIsLoaded = false;
    private bool mInfoDirty = true;

    public static void CompletedTutorial()
    {
        if (lastTutorialPlayed < 0)
        {
            return;
        }
        TutorialSave save = TutorialSave.Deserialize();
        while (save.completedTutorials.Count <= lastTutorialPlayed)
        {
            save.completedTutorials.Add(false);
        }
        save.completedTutorials[lastTutorialPlayed] = true;
        save.Serialize();
    }

    static bool isCompleted(TutorialSave save, ScenarioType eScenario)
    {
        return (int)eScenario < save.completedTutorials.Count && save.completedTutorials[(int)eScenario];
    }

    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;
        APP = AppMain.gApp;
        mCoherenetIsLoaded = false;
        mInfoDirty = true;

        SetSolrovio("coui://uiresources/MarsGameUI/tutorials.html");
    }

    public void Update()
    {
        // Data sent before the page has loaded would be lost.
        if (!mCoherenetIsLoaded || !mInfoDirty)
        {
            return;
        }
        eventHandler.updateTutorialScreenData(getData());
        mInfoDirty = false;
    }

    // The save is read each time, so a tutorial finished since the last visit shows as completed.
    TutorialScreenUIData getData()
    {
        TutorialSave save = TutorialSave.Deserialize();
        List<UIButton> tutorials = new List<UIButton>();
        foreach (InfoScenario scenario in APP.infos().scenarios())
        {
            if (scenario.mbTutorial)
            {
                tutorials.Add(new UIButton(TEXT(scenario.meName), null,
                    GuiUtils.buildActionInfo((int)TutorialScreenUIItem.TUTORIAL, scenario.miType, 0), isCompleted(save, scenario.meType) ? "completed" : null));
            }
        }
        UIButton back = new UIButton(TEXT("TEXT_TUTORIALS_BACK"), null, GuiUtils.buildActionInfo((int)TutorialScreenUIItem.BACK, 0, 0));
        return new TutorialScreenUIData(TEXT("TEXT_TUTORIALS_TITLE"), tutorials, back);
    }

    public override void onGuiLoaded()
    {
        mCoherenetIsLoaded = true;
    }

    public override void onGuiReloaded()
    {
        mCoherenetIsLoaded = true;
        mInfoDirty = true;
    }

    public override void onButtonClick(int userData1, int userData2, int userData3)
    {
        switch ((TutorialScreenUIItem)userData1)
        {
            case TutorialScreenUIItem.TUTORIAL:
                startTutorial(APP.infos().scenario((ScenarioType)userData2));
                break;
            case TutorialScreenUIItem.BACK:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
                break;
        }
    }

    // A one-player server with the tutorial's game setup and rules.
    void startTutorial(InfoScenario scenario)
    {
        lastTutorialPlayed = scenario.miType;
        ScenarioPreviewScreenListener.LoadScenario(APP, mParent, scenario, GameModeType.TUTORIAL);
    }
}
