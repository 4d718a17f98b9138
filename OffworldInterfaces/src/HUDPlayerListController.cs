/*
 * Builds and refreshes the HUD player list: each team group holds a row per player. A row has an
 * HQ icon, level, name, share price, special building icons, a meter of colored share ticks,
 * bought-out HQ entries and buy/sell stock buttons. CreatePlayerList runs once from DoFirstUpdate
 * and clones all prefabs into teamDictionary. After that, Update calls UpdatePlayerList every
 * frame, which reads the current game state for each row and rewrites its text, colors, visibility
 * and button states. The number of ticks and building icons is fixed at creation, while bought-out
 * entries are added as they appear. SendPlayerNotification routes a notification to the row whose
 * player matches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class HUDPlayerListController : HUDPanel
{
    public GameObject prefabTeamListing;
    public GameObject prefabPlayerListing;
    public GameObject prefabBoughtPlayerListing;
    public GameObject prefabStockTick;
    public GameObject prefabSpecialBuildingIcon;
    /// <summary>
    /// Color given to ticks for shares that nobody owns.
    /// </summary>
    public Color colorEmptyStockTick;

    private IGameClient mGame;
    private IInfos mInfo;
    /// <summary>
    /// Keyed by the bucket chosen in CreatePlayerList: -1 for the local team, the team number for
    /// other teams with more than one player, and 8 for everyone else.
    /// </summary>
    private Dictionary<int, HUDTeamListing> teamDictionary = new Dictionary<int, HUDTeamListing>();

    /// <summary>
    /// Flat cache of all player rows, built on the first SendPlayerNotification call.
    /// </summary>
    private List<HUDPlayerListing> allPlayerListings;

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();

        mGame = APP.gameClient();
        mInfo = APP.infos();

        CreatePlayerList();
    }

    protected override void Update()
    {
        base.Update();
        UpdatePlayerList();
    }

    private void CreatePlayerList()
    {
        // only do special building icons for special buildings
        var buildingsToSelect = mInfo.buildings().Select(o => o.meType).Where(o => Utils.isBuildingSpecial(o)).ToList();

        // create a listing for each player
        foreach (IPlayerClient p in mGame.getPlayerClientAliveAll())
        {
            string title;
            int team;

            // When not observing, all players on the active team go into bucket -1, so the local
            // side gets its own group.
            if (p.getTeam() == APP.getActiveTeam() && !APP.IsObserver)
            {
                // if this is player's team, there are two possibilities
                team = -1;

                // are there multiple players on player's team
                if (p.getNumTeammates() > 1)
                {
                    // if so, put the label as the team name
                    title = (mGame.isTeamGame() ? mGame.getTeamName(p.getTeam()) : null);
                }
                else
                {
                    // if not, put the label as "YOU"
                    title = (mGame.isTeamGame() ? HUDPanel.TEXT("TEXT_HUDINFO_YOU") : null);
                }
            }
            else if (p.getTeammatesAll().Count() > 1)
            {
                // if this player is on another team with several players, put label with team name
                title = mGame.getTeamName(p.getTeam());
                team = (int)p.getTeam();
            }
            else if (mGame.isTeamGame())
            {
                // put other players on their own team
                team = 8;
                title = TEXT("TEXT_HUDINFO_OTHER_PLAYERS");
            }
            else
            {
                // put other players on their own team
                team = 8;
                title = null;
            }

            // A team listing is made only for the first player in its bucket, so that player's
            // title is the one shown; later players reuse the listing.
            if (!teamDictionary.ContainsKey(team))
            {
                HUDTeamListing teamListing = IxretecUI.CloneUI(prefabTeamListing, gameObject).GetComponent<HUDTeamListing>();
                teamDictionary.Add(team, teamListing);
                // The team label is hidden outside team games, whatever title was chosen.
                teamListing.textTeamName.gameObject.SetActive(mGame.isTeamGame());
                teamListing.textTeamName.text = title;
            }

            HUDPlayerListing playerListing = IxretecUI.CloneUI(prefabPlayerListing, teamDictionary[team].gameObject).GetComponent<HUDPlayerListing>();

            playerListing.playerType = p.getPlayer();
            playerListing.stockInfo.player = playerListing.playerType;

            playerListing.buttonSelectHQ.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(GUIActionType.SELECT_ENGINEER, (int)p.getPlayer(), 0));
            // Buy and sell send the same action type for the listed player; only the sign of the
            // value differs.
            playerListing.buttonBuy.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(GUIActionType.BS_BUY_STOCK, (int)p.getPlayer(), 1000));
            playerListing.buttonSell.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(GUIActionType.BS_BUY_STOCK, (int)p.getPlayer(), -1000));

            // Kept on the row so that HQ icons set later use the player's color.
            playerListing.playerColor = APP.playerColors().GetIconColor(mGame.playerClient(p.getPlayer()).getColorType());

            // The icon stays invisible until UpdatePlayerList finds the player's first HQ and sets
            // its sprite and color.
            playerListing.iconHQ.color = Color.clear;
            playerListing.stockTicks = new List<Image>();

            // One tick is created per share owned or available at creation time; UpdateShareMeter indexes
            // these ticks and assumes their count never needs to grow.
            int totalShares = p.getSharesAvailable();
            // Example: 4 shares still available, plus 3 held by one player and 1 held by another,
            // gives 8 ticks.
            for (PlayerType o = 0; o < mGame.getNumPlayers(); o++)
            {
                totalShares += mGame.playerClient(o).getSharesOwned(p.getPlayer());
            }

            for (int i = 0; i < totalShares; i++)
            {
                playerListing.stockTicks.Add(IxretecUI.CloneUI(prefabStockTick, playerListing.stackStockTicks).GetComponent<Image>());
            }

            // create any nessecary placeholders for special buildings
            playerListing.specialBuildingDictionary = new Dictionary<BuildingType, SpecialBuildingIcon>();

            // Every player gets one icon for each special building type; UpdateSpecialBuildings
            // later hides the types that player can't construct.
            foreach (BuildingType type in buildingsToSelect)
            {
                SpecialBuildingIcon specialBuildingIcon = IxretecUI.CloneUI(prefabSpecialBuildingIcon, playerListing.stackBuildingIcons).GetComponent<SpecialBuildingIcon>();
                specialBuildingIcon.imageIcon.sprite = APP.HUDDirector.GetBuildingIcon(type);

                playerListing.specialBuildingDictionary.Add(type, specialBuildingIcon);
            }

            teamDictionary[team].playerListing.Add(playerListing);
        }
    }

    private void UpdatePlayerList()
    {
        foreach (KeyValuePair<int, HUDTeamListing> entry in teamDictionary)
        {
            HUDTeamListing teamListing = entry.Value;

            foreach (HUDPlayerListing playerListing in teamListing.playerListing)
            {
                PlayerType type = playerListing.playerType;
                IPlayerClient player = mGame.playerClient(type);

                // Rows of players no longer alive are hidden and skipped, but they stay in the
                // dictionary.
                if (!mGame.getPlayerClientAliveAll().Contains(player))
                {
                    playerListing.gameObject.SetActive(false);
                    continue;
                }

                Sprite spriteHqIcon;
                string strHqLevel;
                this.GetPlayerHQInfo(player, out spriteHqIcon, out strHqLevel);

                // The sprite is assigned only once, the first time the player has an HQ while the
                // icon is still empty; a later change of HQ type does not replace it.
                if (player.getHQList().Count > 0 && playerListing.iconHQ.sprite == null)
                {
                    playerListing.iconHQ.sprite = spriteHqIcon;
                    playerListing.iconHQ.color = playerListing.playerColor;
                }

                // The level text becomes null when the player has no HQ type or no starting HQ is
                // found.
                playerListing.textPlayerLevel.text = strHqLevel;
                playerListing.textPlayerName.text = this.GetPlayerName(player);
                playerListing.textStockPrice.text = "$" + Utils.getShareString(player.getSharePrice());

                this.UpdateSpecialBuildings(player, playerListing);
                this.UpdateBuySellButtons(player, playerListing);
                this.UpdateBoughtOutPlayers(player, playerListing);
                this.UpdateShareMeter(playerListing);
            }
        }
    }

    /// <summary>
    /// Both outputs stay null when the HQ type is NONE; the level also stays null when no starting
    /// HQ is found.
    /// </summary>
    private void GetPlayerHQInfo(IPlayerClient player, out Sprite spriteHqIcon, out string strHqLevel)
    {
        HQType hqType = player.getHQ();
        spriteHqIcon = null;
        strHqLevel = null;
        if (hqType != HQType.NONE)
        {
            spriteHqIcon = APP.HUDDirector.GetHQFootprintIcon(hqType);
            IHQClient hq = GameHelpers.getStartingHQ(player.getPlayer());
            if (hq != null)
            {
                strHqLevel = TEXT(mInfo.HQLevel(hq.getLevel()).meName);
            }
        }
    }

    private string GetPlayerName(IPlayerClient player)
    {
        // Each decoration below builds on the result so far, in this order: an [AI] prefix, upper
        // case between % marks for the observed player, the real name for observers, the colony
        // shares text, and a bond tag. For example, a once-human player now run by AI, with a bond
        // rating other than CCC, ends as "[AI] Name [bond]".
        string result = player.getNameText().Evaluate(TextManager.CurrentLanguage);

        if (player.wasEverHuman() && !player.isHuman())
        {
            result = "[AI] " + result;
        }

        if (APP.IsObserver && APP.getActivePlayer() == player.getPlayer())
        {
            result = "% " + result.ToUpper() + " %";
        }

        if (mGame.isGameOption(GameOptionType.HIDDEN_IDENTITIES) && !player.showRealName() && APP.IsObserver)
        {
            result += " (" + player.getRealName() + ")";
        }

        if (mGame.isGameOption(GameOptionType.SEVEN_DAYS) && player.getColonySharesOwned() > 0)
        {
            result = TEXT("TEXT_HUDINFO_PLAYER_COLONY_SHARES", result.ToText(), player.getColonySharesOwned().ToText());
        }

        if (player.getBondRating() != BondType.CCC)
        {
            result += " [" + TEXT(mInfo.bond(player.getBondRating()).meName) + "]";
        }

        return result;
    }

    private void UpdateSpecialBuildings(IPlayerClient player, HUDPlayerListing playerListing)
    {
        // One counter per building type, indexed by the type's value.
        int[] countArray = new int[(int)mInfo.buildingsNum()];

        foreach (int i in player.getBuildingList())
        {
            IBuildingClient building = mGame.buildingClient(i);
            // Counts only non-frozen buildings on tiles with a real owner. Each is counted under
            // the type the active team sees, so a building shown as another type counts as that
            // type.
            if (building.tileClient().isOwnerReal())
            {
                BuildingType visibleType = building.getVisibleType(APP.getActiveTeam());
                if (!building.isFrozen())
                {
                    countArray[(int)visibleType]++;
                }
            }
        }

        foreach (KeyValuePair<BuildingType, SpecialBuildingIcon> entry in playerListing.specialBuildingDictionary)
        {
            BuildingType key = entry.Key;
            SpecialBuildingIcon specialBuildingIcon = entry.Value;

            // only show buildings the player can construct
            specialBuildingIcon.gameObject.SetActive(player.canConstructPlayer(key));

            // check, display
            specialBuildingIcon.imageIcon.color = (countArray[(int)key] > 0 ? Color.white : Color.black);
            // The icon is white when at least one building is counted and black when none is. The
            // number appears only from two up, so a count of 1 shows a white icon with no text.
            specialBuildingIcon.textNumBuildings.text = (countArray[(int)key] > 1 ? countArray[(int)key].ToString() : string.Empty);
        }
    }

    private void UpdateShareMeter(HUDPlayerListing playerListing)
    {
        PlayerType selectedPlayer = playerListing.playerType;
        List<PlayerType> playerOrder = new List<PlayerType>();

        // Under SEVEN_DAYS only the player's colony shares are drawn, and ticks beyond that count
        // keep whatever color they had.
        if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
        {
            // just show colony shares belonging to player
            for (int i = 0; i < mGame.playerClient(selectedPlayer).getColonySharesOwned(); i++)
            {
                playerOrder.Add(selectedPlayer);
            }
        }
        else
        {
            PlayerType activePlayer = APP.getActivePlayer();
            IPlayerClient player = mGame.playerClient(selectedPlayer);

            List<PlayerType> playerOrderPre = new List<PlayerType>();
            // Owners are ordered as follows: the listed player first, then the others by index,
            // then the active player, each repeated once per share held, then one NONE per unsold
            // share. With four players, listed player 1 and active player 0, the owners go 1, 2,
            // 3, 0.
            playerOrderPre.Add(selectedPlayer);

            // players other than you and the target player come next
            for (PlayerType p = 0; p < mGame.getNumPlayers(); p++)
            {
                if (p != selectedPlayer && p != activePlayer)
                {
                    playerOrderPre.Add(p);
                }
            }

            // add self last
            if (activePlayer != selectedPlayer)
            {
                playerOrderPre.Add(activePlayer);
            }

            foreach (PlayerType p in playerOrderPre)
            {
                int sharesOwned = mGame.playerClient(p).getSharesOwned(selectedPlayer);

                for (int i = 0; i < sharesOwned; i++)
                {
                    playerOrder.Add(p);
                }
            }

            // add blank shares to stock ticks
            for (int i = 0; i < player.getSharesAvailable(); i++)
            {
                playerOrder.Add(PlayerType.NONE);
            }
        }

        // Indexing assumes stockTicks holds at least as many ticks as playerOrder has entries, as
        // set up from the share count in CreatePlayerList.
        for (int i = 0; i < playerOrder.Count; i++)
        {
            if (playerOrder[i] == PlayerType.NONE)
            {
                playerListing.stockTicks[i].color = colorEmptyStockTick;
            }
            else
            {
                Color ownerColor = APP.playerColors().GetIconColor(mGame.playerClient(playerOrder[i]).getColorType());
                playerListing.stockTicks[i].color = ownerColor;
            }
        }
    }

    private void UpdateBoughtOutPlayers(IPlayerClient player, HUDPlayerListing playerListing)
    {
        List<int> hqList = player.getHQList();
        // The wrapper is visible only when the player has two or more HQs.
        playerListing.wrapperBoughtPlayers.gameObject.SetActive(hqList.Count != 1 && hqList.Count != 0); //only show buyouts if player owns at least one non-starting HQ

        foreach (int hqID in hqList)
        {
            IHQClient hq = mGame.hqClient(hqID);
            // HQs the player founded are skipped, and each other HQ is listed under its founding
            // owner.
            if (hq.getFoundingOwner() != player.getPlayer()) //do not display the starting HQ for this player
            {
                if (hq != null)
                {
                    PlayerType founder = hq.getFoundingOwner();
                    IPlayerClient foundingOwner = mGame.playerClient(founder);
                    HQType originalHQType = hq.getOriginalType();

                    // if not generated, generate HUDBoughtPlayerListing for this HQ
                    if (!playerListing.boughtPlayerDictionary.ContainsKey(founder))
                    {
                        HUDBoughtPlayerListing boughtPlayerListing = IxretecUI.CloneUI(prefabBoughtPlayerListing, playerListing.stackBoughtPlayers).GetComponent<HUDBoughtPlayerListing>();
                        playerListing.boughtPlayerDictionary.Add(founder, boughtPlayerListing);

                        // setup click action
                        boughtPlayerListing.buttonHq.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(GUIActionType.SELECT_ENGINEER_HQ_NOT_SUDD, hq.getTileID(), 0));

                        // setup upgrade action
                        boughtPlayerListing.buttonHqUpgrade.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(GUIActionType.BS_UPGRADE_HQ, hq.getID(), 0));
                        boughtPlayerListing.buttonHqUpgrade.SetText(TEXT("TEXT_HUDINFO_UPGRADE"));
                    }

                    // get reference to HUDBoughtPlayerListing
                    HUDBoughtPlayerListing listing = playerListing.boughtPlayerDictionary[founder];

                    // update info
                    listing.iconHQ.color = playerListing.playerColor;
                    listing.iconHQ.sprite = APP.HUDDirector.GetHQFootprintIcon(originalHQType);

                    listing.textHQLevel.text = TEXT(mInfo.HQLevel(hq.getLevel()).meName);

                    // set stock owner label
                    listing.textPlayerName.text = foundingOwner.getNameText().Evaluate(TextManager.CurrentLanguage);

                    // show upgrade only for the active player's HQs that are not fully upgraded
                    listing.buttonHqUpgrade.gameObject.SetActive(!hq.isMaxUpgrade() && player.getPlayer() == APP.getActivePlayer());
                    listing.buttonHqUpgrade.SetInteractable(hq.canUpgrade(true));
                }
            }
        }
    }

    private void UpdateBuySellButtons(IPlayerClient player, HUDPlayerListing playerListing)
    {
        PlayerType targetPlayerType = player.getPlayer();
        IPlayerClient activePlayer = APP.activePlayerClient();
        bool visibleBuy = true;
        bool visibleSell = true;
        bool interactableBuy = true;
        // Sell starts from the active player's right to sell. Buy is worked out below, unless
        // SEVEN_DAYS hides both buttons.
        bool interactableSell = activePlayer.canSellShares(targetPlayerType);
        string buyText = "+";
        string sellText = "-";
        bool shiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
        {
            visibleBuy = false;
            visibleSell = false;
        }
        else
        {
            bool inBuyoutState;
            bool canBuyout;
            int cooldown;
            GetStockState(targetPlayerType, shiftDown, out inBuyoutState, out canBuyout, out cooldown);

            // In a buyout state, buy stays clickable when a buyout is allowed, even if buying
            // shares is not.
            interactableBuy = activePlayer.canBuyShares(targetPlayerType, true) || (inBuyoutState && canBuyout);

            // Any cooldown of zero or more overrides the rest: both buttons are disabled and show
            // the remaining turns instead of + and -.
            if (cooldown >= 0)
            {
                interactableBuy = false;
                interactableSell = false;
                buyText = cooldown.ToString();
                sellText = cooldown.ToString();
            }
        }

        // apply buy
        playerListing.buttonBuy.gameObject.SetActive(visibleBuy);
        playerListing.buttonBuy.SetInteractable(interactableBuy);
        playerListing.buttonBuy.SetText(buyText);

        // apply sell
        playerListing.buttonSell.gameObject.SetActive(visibleSell);
        playerListing.buttonSell.SetInteractable(interactableSell);
        playerListing.buttonSell.SetText(sellText);
    }

    private static void GetStockState(PlayerType targetPlayerType, bool shiftDown, out bool inBuyoutState, out bool canBuyout, out int cooldown)
    {
        AppMain app = AppMain.gApp;
        IGameClient game = app.gameClient();
        IPlayerClient target = game.playerClient(targetPlayerType);
        IPlayerClient activePlayer = app.activePlayerClient();

        // outputs
        inBuyoutState = false;
        canBuyout = false;
        // cooldown stays -1 when no cooldown applies, and UpdateBuySellButtons treats a negative
        // value as no cooldown.
        cooldown = -1;

        // The buyout state applies only to other players; on the active player's own row both
        // buyout outputs stay false.
        if (activePlayer.getPlayer() != targetPlayerType)
        {
            // if completely unavailable or if shift is down
            if (target.getSharesAvailable() == 0 || shiftDown)
            {
                inBuyoutState = true;
                canBuyout = activePlayer.canBuyout(targetPlayerType, true);
            }
            // if user already owns one less than initial and one share is available
            else if (target.getSharesAvailable() == 1 && activePlayer.getSharesOwned(targetPlayerType) == game.getInitialShares() - 1)
            {
                inBuyoutState = true;
                canBuyout = activePlayer.canBuyShares(targetPlayerType, true);
            }
        }

        // cooldown takes presidence over disabled
        if (activePlayer.isBuySharesInCooldown(targetPlayerType))
        {
            // The remaining turns are the stock delay minus the current turn; for example, a delay
            // of 15 at turn 12 gives 3. This is checked for any target, including the active
            // player's own row.
            cooldown = (int)activePlayer.getStockDelay(targetPlayerType) - game.getTurnCount();
        }
    }

    public void SendPlayerNotification( UINotificationInfo notification )
    {
        // The first time we attempt to process notifications, build a shortcut to all listings.
        if ( allPlayerListings == null )
        {
            allPlayerListings = new List<HUDPlayerListing>();

            teamDictionary.ForEach( t => allPlayerListings.AddRange( t.Value.playerListing ) );
        }

        // Find the Player listing associated with this notification
        HUDPlayerListing playerListing = allPlayerListings.Find( p => (int) p.playerType == notification.type );
        // The player listing will own distributing this notification based on the notification type and will track when to clear it
        playerListing.pointerNotification.AddNotification( notification );
    }
}
