/*
 * Shows the active player's starting headquarters in the HUD: its type name, level, level pips,
 * icon tinted with the player's tile colour, and the claims the next upgrade would grant. It also
 * shows a claim-plot button with the current claim count. DoFirstUpdate caches the game client and
 * the icon material, wires the claim button and resets the pips. Update then refreshes every value
 * each frame. It refreshes claims first and stops early when the player has no starting HQ.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System;

public class HUDHqPanel : HUDPanel
{
    public Text textHqType;
    public Text textHqLevel;
    public Text textHqNextUpgrade;
    public Image[] imagesProgress;
    public Image hqIcon;
    public TextButton buttonUpgradeHq;

    public Sprite spriteNormal;
    public Sprite spriteLeveledUp;

    public TextButton buttonClaimPlot;
    public Text textClaims;

    /// <summary>
    /// Stays null until DoFirstUpdate runs; UpdateClaims does nothing until then.
    /// </summary>
    private OffworldInterfaces.IGameClient mGame;

    IxretecUIMaterial hqMask;

    protected override void Start()
    {
        base.Start();
    }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();
        mGame = APP.gameClient();
        // hqIcon must carry a IxretecUIMaterial; without it the team colour assignment in Update
        // throws every frame.
        hqMask = hqIcon.GetComponent<IxretecUIMaterial>();

        InitClaimButton();

        // Level 1 hides every pip, because the test i <= level - 2 becomes i <= -1.
        SetLevel(1);

    }

    protected override void Update()
    {
        base.Update();

        // Runs before the HQ null check, so the claim count and button still refresh when the
        // player has no starting HQ.
        UpdateClaims();

        IHQClient hq = GameHelpers.getStartingHQ(APP.getActivePlayer());

        if (hq == null)
        {
            return;
        }

        HQType t = hq.getOriginalType();

        // Re-issued every frame with the current HQ's id, so the upgrade action always targets
        // this HQ.
        buttonUpgradeHq.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.HQ_UPGRADE, hq.getID(), 0));
        textHqType.text = TEXT(APP.infos().HQ(t).meName);
        textHqLevel.text = TEXT("TEXT_HQ_LEVEL", Convert.ToInt32(hq.getLevel()).ToText());

        SetLevel((int)hq.getLevel());

        // Figure out how much claims you'll get for upgrading
        string upgradeClaimsText = string.Empty;
        // The reward text needs canUpgrade(false), while the button further down needs
        // canUpgrade(true). The two calls differ only in their argument. When the check fails, the
        // label is cleared to an empty string.
        if (hq.canUpgrade(false))
        {
            // Asks for the claims of the next level: at level 2 this is cast to level 3 and the
            // result is formatted into the reward text.
            int upgradeClaims = hq.getUpgradeClaims((HQLevelType)((int)hq.getLevel() + 1));
            upgradeClaimsText = TEXT("TEXT_HQ_UPGRADE_REWARD", upgradeClaims.ToText());
        }
        textHqNextUpgrade.text = upgradeClaimsText;

        hqIcon.sprite = APP.HUDDirector.GetHQIcon(t);
        hqMask.teamColor = BorderRenderer.GetTileColor(APP.getActivePlayer());

        buttonUpgradeHq.SetInteractable(hq.canUpgrade(true));

        // Applies the same claims > 0 rule as UpdateClaims, here read through activePlayerClient.
        buttonClaimPlot.SetInteractable(APP.activePlayerClient().getClaims() > 0);

    }

    /// <summary>
    /// Level n shows the first n - 1 pips. With 5 pips and level 3, only indices 0 and 1 pass i
    /// &lt;= 1. A level above pip count + 1 returns early and leaves the pips as they were.
    /// </summary>
    private void SetLevel(int level)
    {
        // This only works for num imagesProgress elements (up to 5)
        if (level > (imagesProgress.Length + 1))
        {
            return;
        }
        
        for (int i = 0; i <= imagesProgress.Length - 1; i++)
        {
            imagesProgress[i].gameObject.SetActive(i <= level - 2);
        }
    }

    private void InitClaimButton()
    {
        buttonClaimPlot.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo((int)HUDDirector.ItemType.CLAIM_PLOT));
        buttonClaimPlot.SetText(TEXT("TEXT_HUDINFO_CLAIM_PLOT"));
    }

    /// <summary>
    /// Shows the active player's claim count and enables the claim button only when at least one
    /// claim remains.
    /// </summary>
    private void UpdateClaims()
    {
        if (mGame == null)
        {
            return;
        }
        IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        int num = player.getClaims();
        buttonClaimPlot.SetInteractable(num > 0);
        textClaims.text = num.ToString();
    }
}
