/*
 * Shows one toggle button for each HQ type the active player can found, and keeps each button's
 * on/off state and glow images in step with the found HQ in the selection manager. DoFirstUpdate
 * spawns the buttons once into a dictionary keyed by HQ type. Update then polls the selection
 * every frame and rewrites the button states only when the selection changes. Update also pushes
 * the active player's tile color into every collected icon material.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class HUDHQFound : HUDPanel
{
    [HideInInspector()]
    public ToggleGroup toggleGroup;

    /// <summary>
    /// Every team-color material found under any spawned button, gathered so Update can recolor all
    /// of them each frame.
    /// </summary>
    List<IxretecUIMaterial> hqIconMasks = new List<IxretecUIMaterial>();
    Dictionary<HQType, HQButtonData> buttonDictionary;
    /// <summary>
    /// Starts at NONE, so Update reacts only once the found HQ differs from NONE; DoFirstUpdate
    /// sets the initial states directly.
    /// </summary>
    HQType lastHQType = HQType.NONE;

    /// <summary>
    /// Per-button references: the two glow images that SetButtonStates swaps and the toggle it
    /// switches.
    /// </summary>
    public class HQButtonData
    {
        public Image normalGlow;
        public Image activeGlow;
        public ToggleControl toggleControl;

        public HQButtonData(Image normalGlow, Image activeGlow, ToggleControl toggleControl)
        {
            this.normalGlow = normalGlow;
            this.activeGlow = activeGlow;
            this.toggleControl = toggleControl;
        }
    }

    protected override void Start()
    {
        base.Start();
        this.buttonDictionary = new Dictionary<HQType, HQButtonData>();
    }

    protected override void Update()
    {
        base.Update();
        HQType currentFoundHQ = APP.HUDDirector.GetSelectionManager().getFoundHQ();

        if (currentFoundHQ != this.lastHQType)
        {
            this.SetButtonStates(currentFoundHQ);
            this.lastHQType = currentFoundHQ;
        }

        foreach(IxretecUIMaterial material in this.hqIconMasks)
        {
            // The color is read again from the active player on every frame and applied to all
            // masks, not only to the selected button's masks.
            material.teamColor = BorderRenderer.GetTileColor(APP.getActivePlayer());
        }
    }

    protected override void DoFirstUpdate()
    {
        IPlayerClient player = APP.activePlayerClient();

        var foundableHQs = from hq
                           in APP.infos().HQs()
                           where player.canFound(hq.meType)
                           select hq.meType;

        // create buttons for all available HQ types
        foreach (var hq in foundableHQs)
        {
            this.buttonDictionary[hq] = this.buildHQFoundButton(hq);
        }

        // this panel reappears when an HQ is deselected, which doesn't cause a recalculation in the current lastHQType logic, so we should issue a recalculation here
        HQType currentFoundHQ = APP.HUDDirector.GetSelectionManager().getFoundHQ();
        this.SetButtonStates(currentFoundHQ);
    }

    private HQButtonData buildHQFoundButton(HQType hq)
    {
        InfoHQ hqInfo = APP.infos().HQ(hq);

        GameObject buttonInstance = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_HUD_FOUND_HQ, this.gameObject);
        ToggleControl toggle = buttonInstance.GetComponent<ToggleControl>();
        // Clicking sends a FOUND_HQ_TYPE action carrying the HQ type as an int, and the shared
        // toggle group ties the buttons together.
        toggle.setData(APP.HUDDirector.GetMainEventHandler(), TEXT(hqInfo.meName), new GuiActionInfo(GUIActionType.FOUND_HQ_TYPE, (int)hq, -1), this.toggleGroup);

        // extract team color masking components, to be set as appropriate
        IxretecUIMaterial[] materials = toggle.GetComponentsInChildren<IxretecUIMaterial>(true);

        // extract components of the button for modification
        Image[] buttonComponents = toggle.GetComponentsInChildren<Image>(true);
        Image normalGlow = null;
        Image activeGlow = null;

        // keep track of all hq icon materials for team color update purposes
        this.hqIconMasks.AddRange(materials);

        // set the correct HQ image, extract the glows to add to the dictionary
        foreach (Image widget in buttonComponents)
        {
            GameObject widgetObject = widget.gameObject;

            // Child images are recognised only by these object names. An image with any other name
            // is left unchanged, and a missing glow leaves its field null.
            switch (widgetObject.name)
            {
                case "HQImage":
                    widget.sprite = APP.HUDDirector.GetHQIcon(hq);
                    break;
                case "NormalGlow":
                    normalGlow = widget;
                    break;
                case "ActiveGlow":
                    activeGlow = widget;
                    break;
                default:
                    break;
            }
        }

        // assign buttons sounds
        IxretecUI.assignDefaultSounds(toggle);

        // Every button starts off; SetButtonStates switches on the selected one.
        toggle.isOn = false;

        return new HQButtonData(normalGlow, activeGlow, toggle);
    }

    private void SetButtonStates(HQType activeHQ)
    {
        // Only the entry whose key equals activeHQ is switched on and shows its active glow, while
        // every other entry shows its normal glow; if activeHQ matches no key, all buttons end up
        // off.
        this.buttonDictionary.ForEach(entry =>
        {
            bool enabled = entry.Key == activeHQ;
            entry.Value.toggleControl.isOn = enabled;
            entry.Value.normalGlow.gameObject.SetActive(!enabled);
            entry.Value.activeGlow.gameObject.SetActive(enabled);
        });
    }
}
