/*
 * Manages the HUD tab toggles and their flyouts; at most one flyout is open, and HUDTab.NUM stands
 * for none. Each toggle sends TOGGLE_TABS with its tab index to the main event handler. ToggleTab
 * shows the target flyout, turns off the other toggles and records activeTab. Resource rows read
 * IsFlyoutOpen to close their own flyouts.
 */
using UnityEngine;
using System.Linq;

public class HUDTabWidget : HUDPanel
{
    public enum HUDTab
    {
        BUILD,
        RESEARCH,
        PATENTS,
        ESPIONAGE,
        OFFWORLD,
        NUM

    }

    public GameObject parentContainer;
    private HUDTab activeTab;
    /// <summary>
    /// Both arrays are indexed by HUDTab. ToggleTab loops over tabs.Count() and indexes flyouts
    /// with the same i, so flyouts must be at least as long.
    /// </summary>
    public ToggleControl[] tabs = new ToggleControl[(int)HUDTab.NUM];
    public GameObject[] flyouts = new GameObject[(int)HUDTab.NUM];

    public bool IsFlyoutOpen()
    {
        return !(activeTab == HUDTab.NUM);
    }

    public HUDTab GetActiveTab()
    {
        return activeTab;
    }

    protected override void Start()
    {
        // Starts with no tab open, so IsFlyoutOpen is false before DoFirstUpdate.
        activeTab = HUDTab.NUM;
    }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();

        IIxretecEventHandler eventHandler = AppMain.gApp.HUDDirector.GetMainEventHandler();

        for (HUDTab i = HUDTab.BUILD; i < HUDTab.NUM; i++)
        {
            SetupTab(tabs[(int)i], eventHandler, i);
        }

        // With NUM and false, activeState is false for every index, so all flyouts close and every
        // toggle is switched off.
        ToggleTab(HUDTab.NUM, false);

    }

    public void ToggleTab(HUDTab targetTab, bool val)
    {
        int ind = (int)targetTab;
        for (int i = 0; i < tabs.Count(); i++)
        {
            bool activeState = (val && i == ind);

            // If we turned on a new tab, turn off the old one
            if (tabs[i].isOn && ind != i)
            {
                tabs[i].isOn = false;
            }

            if (flyouts[i].activeSelf != activeState)
            {
                flyouts[i].SetActive(activeState);
            }
        }

        activeTab = val ? targetTab : HUDTab.NUM;
    }

    public void ToggleTab(HUDTab targetTab)
    {
        // Pressing the active tab closes it. For example, with RESEARCH active,
        // ToggleTab(RESEARCH) passes false and activeTab becomes NUM. Any other tab opens.
        ToggleTab(targetTab, !(targetTab == GetActiveTab()));
    }

    void SetupTab(ToggleControl tabControl, IIxretecEventHandler eventHandler, HUDTab tab)
    {
        tabControl.SetData(eventHandler, new GuiActionInfo((int)HUDDirector.ItemType.TOGGLE_TABS, (int)tab));
    }
}
