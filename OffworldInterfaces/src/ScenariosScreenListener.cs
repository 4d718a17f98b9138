/*
 * Builds the scenario picker menu and handles its clicks and hovers. Start adds one checkable
 * button for each non-tutorial scenario, storing the scenario's miType in the action's data2, and
 * then a back button. OnClick and OnHover cast data2 back to a ScenarioType to look the scenario
 * up again. A scenario's completion sets its button's check mark and decides whether scenarios
 * that list it as a prerequisite can be launched. Launching selects the scenario's mod, reloads
 * the info data, hands the scenario to the preview screen and then switches to it.
 */
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class ScenariosScreenListener : BaseScreenListener
{
    enum ScenariosScreenUIItem
    {
        NONE = -1,		// Invalid.
        SCENARIO,
        BACK,

        NUM_TYPES
    }

    public GameObject buttonStack;

    public IxretecText screenTitle;
    public ScenarioPreviewScreenListener previewScreenListener;

    private AppMain APP;

    void Start()
    {
        APP = AppMain.gApp;
        
        screenTitle.text = TEXT("TEXT_SCENARIOS_SCREEN_TITLE");
        
        if (buttonStack != null)
        {
            // Tutorial scenarios are skipped, so only the rest get buttons, in the order the
            // scenarios list returns them.
            foreach (InfoScenario scenario in APP.infos().scenarios())
            {
                if (scenario.mbTutorial)
                {
                    continue;
                }
                
                string title = TEXT(scenario.meName);
                bool canLaunchScenario = true;

                // A scenario can be launched only when every prerequisite name reports complete;
                // with no prerequisites it stays launchable.
                if (scenario.prerequisites.Count > 0)
                {
                    canLaunchScenario = scenario.prerequisites.All(prerequisite => APP.ScenariosData.IsScenarioComplete(prerequisite));
                }

                // data1 marks the button as a scenario and data2 carries the scenario type that
                // OnClick and OnHover decode.
                TutorialCheckButton button = (TutorialCheckButton)IxretecUI.createButtonControl(IxretecUI.ButtonType.TUTORIAL_CHECK, this, title, new GuiActionInfo((int)ScenariosScreenUIItem.SCENARIO, (int)scenario.miType, 0), buttonStack, true);
                button.setCheck(APP.ScenariosData.IsScenarioComplete(scenario.mzType));
                button.SetInteractable(canLaunchScenario);
            }
            
            // Added after the loop so the back button sits last in the stack.
            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_SINGLEPLAYER_BACK"),
                                        new GuiActionInfo((int)ScenariosScreenUIItem.BACK, 0, 0), buttonStack, true);
        }
    }

    public override void Begin(MainScreenListener parent)
    {
        APP = AppMain.gApp;
        // mParent must be set here before any click, since both click paths switch screens through
        // it.
        mParent = parent;
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        ScenariosScreenUIItem btn = (ScenariosScreenUIItem)actionInfo.data1;
        switch (btn)
        {
            case ScenariosScreenUIItem.SCENARIO:
                LaunchScenarioPreview((ScenarioType)actionInfo.data2);
                break;

            case ScenariosScreenUIItem.BACK:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
                break;
            default:
                break;
        } //SWITCH
    } //OnClick

    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
        ScenariosScreenUIItem btn = (ScenariosScreenUIItem)actionInfo.data1;
        switch (btn)
        {
            case ScenariosScreenUIItem.SCENARIO:
                {
                    // data2 is the ScenarioType stored when the button was created in Start.
                    InfoScenario scenarioInfo = APP.infos().scenario((ScenarioType)actionInfo.data2);
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, GetScenarioTooltip(scenarioInfo)));
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the scenario's tooltip, prefixed by one requirement line per prerequisite and a
    /// blank line while the scenario is still locked. Example: a scenario that is not complete and
    /// has one unfinished prerequisite gets the requirement line, a blank line, then its own
    /// tooltip. Once either the scenario or all its prerequisites are complete, only its own
    /// tooltip is returned.
    /// </summary>
    private string GetScenarioTooltip(InfoScenario scenarioInfo)
    {
        StringBuilder sb = APP.PoolManager.AcquireScratchStringBuilder();

        // Check if we have a prerequisite and if we completed it
        bool showPrerequisiteText = scenarioInfo.prerequisites.Count > 0;

        // If we've met the prerequisite, don't print anything about them
        if (APP.ScenariosData.IsScenarioComplete(scenarioInfo.mzType))
        {
            showPrerequisiteText = false;
        }
        // Or the prerequisites
        else if (scenarioInfo.prerequisites.All(prerequisite => APP.ScenariosData.IsScenarioComplete(prerequisite)))
        {
            showPrerequisiteText = false;
        }

        if (showPrerequisiteText)
        {
            // Every prerequisite is listed, including any already completed, because the checks
            // above only decide whether the block is shown.
            foreach (string prerequisiteName in scenarioInfo.prerequisites)
            {
                // Prerequisites are stored as type names, so each is mapped to its ScenarioType
                // before its InfoScenario and display name can be fetched.
                ScenarioType scenarioType = APP.infos().getType<ScenarioType>(prerequisiteName);
                InfoScenario prerequisiteScenario = APP.infos().scenario(scenarioType);

                ITextVariable scenarioName = prerequisiteScenario.meName.ToText();

                // There are currently no cases where there are multiple prerequisites, but should this change,
                // then multiple scenario text variables can be used as arguments.
                sb.AppendLine(TEXT("TEXT_SCENARIOS_REQUIRES_PREREQUISITE", new ITextVariable[] {scenarioName}));
            }

            sb.AppendLine();
        }

        sb.Append(TEXT(scenarioInfo.meTooltip));

        return sb.ToString();
    }

    private void LaunchScenarioPreview(ScenarioType eScenario)
    {
        // The mod name comes from the scenario info, so it is read before the mod is selected and
        // the info data reloaded.
        InfoScenario scenarioInfo = APP.infos().scenario(eScenario);

        //set mod
        ModPath.SetMod(scenarioInfo.mzModName);

        //load the new mod!
        APP.infos().LoadInfo();

        // The preview screen receives its scenario before the switch, so the scenario is already
        // set when the screen is shown.
        previewScreenListener.SetScenario(scenarioInfo);
        mParent.SwitchScreens(MainScreenListener.MenuScreen.ScenarioPreview);
    }
}
