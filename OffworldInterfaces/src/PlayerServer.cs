/*
 * Carries out a player's server-side economic and hostile actions: selling stock and hostile
 * takeovers, colony shares and modules, debt payments, market trades, auction bids, black-market
 * purchases, scans, sabotage, founding an HQ and claiming tiles. Each public action first calls
 * its matching can… check and returns quietly if that fails, then changes money, stockpiles, tiles
 * and counters before posting game events, messages and stats. Stock actions add stock delays on
 * other players' servers. Resource costs go through spend, which calls trade to buy any shortfall
 * from the market. takeoverTest calls absorbStock before choosing the new owner and converting the
 * target.
 */
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerClient, IPlayerServer {

    public void sellShares(PlayerType ePlayer)
    {
        // Every later step assumes this check passed; when it fails, no money, shares or delays
        // change.
        if (!canSellShares(ePlayer)) return;

        // The seller gets the current sell price before the share counts move, so the price
        // reflects the holdings before the sale.
        changeMoney(getSellSharePrice(ePlayer));
        // Sets this player's stock delay toward every player, including itself, to the current
        // turn plus twice STOCK_DELAY; increaseStockDelayTo's name suggests it does not shorten a
        // longer delay already in place.
        for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
            increaseStockDelayTo(player, gameServer().getTurnCount() + infos().Globals.STOCK_DELAY * 2);

        PlayerServer otherPlayerServer = (PlayerServer)gameServer().playerServer(ePlayer);

        // Under majority buyout, selling a rival team's stock also delays trading in that company.
        // Every player outside the company's team is delayed on ePlayer's stock by the same
        // amount.
        if (gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT) && getTeam() != otherPlayerServer.getTeam())
        {
            for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
            {
                PlayerServer playerServer = (PlayerServer)gameServer().playerServer(player);
                if (playerServer.getTeam() != otherPlayerServer.getTeam())
                    playerServer.increaseStockDelayTo(ePlayer, gameServer().getTurnCount() + infos().Globals.STOCK_DELAY * 2);
            }
        }

        // The share leaves this player's holdings and goes back to ePlayer's available pool, so
        // the total number of shares stays the same.
        changeSharesOwned(ePlayer, -1);
        otherPlayerServer.changeSharesAvailable(1);

        gameServer().gameEventsServer().AddStockSoldEvent(getPlayer(), ePlayer, infos().Globals.SHARE_PURCHASE_SIZE);

        // A player selling its own stock changes the market for everyone. Each living AI other
        // than this player then re-runs its stock logic at once.
        if (getPlayer() == ePlayer)
        {
            foreach(PlayerServer playerServer in gameServer().getPlayerServerAliveAll())
            {
                if (playerServer != this && !playerServer.isHuman())
                    playerServer.AI_doStock();
            }
        }
    }

    /// <summary>
    /// Buys out every share of ePlayer held by players outside this player's team. Each holder is
    /// paid per share through getStockBuyoutPrice, and the shares are moved to one owner.
    /// </summary>
    void absorbStock(PlayerType ePlayer)
    {
        PlayerServer otherPlayerServer = (PlayerServer)gameServer().playerServer(ePlayer);

        for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
        {
            PlayerServer playerServer = (PlayerServer)gameServer().playerServer(player);
            // Holders on this player's own team keep their shares. Only rival-team holdings are
            // bought out.
            if (playerServer.getTeam() == getTeam()) continue;

            int iNumShares = playerServer.getSharesOwned(ePlayer);
            if (iNumShares <= 0) continue;

            // The price is read before any shares move, so holdings changed by the loop do not
            // affect it.
            int iBuyoutMoney = getStockBuyoutPrice(ePlayer, player, 1);
            // If this player shares a team with the company, the shares go back to the company
            // itself; otherwise they go to this player. takeoverTest returns early on same-team
            // targets, so on that path this player receives them.
            if (getTeam() == otherPlayerServer.getTeam())
                otherPlayerServer.changeSharesOwned(ePlayer, iNumShares);
            else
                changeSharesOwned(ePlayer, iNumShares);
            playerServer.changeSharesOwned(ePlayer, -iNumShares);

            // A company holding its own stock gives up those shares without being paid.
            if (player != ePlayer)
            {
                playerServer.changeMoney(iBuyoutMoney);
                playerServer.addMessage(TextHelpers.TEXT("TEXT_PLAYER_RECEIVE_MONEY_FROM_SHARES", iBuyoutMoney.ToText()), AudioTypeT.NONE, gameServer().getTurnCount());
            }
        }
        
    }

    /// <summary>
    /// Checks whether this player's team now controls ePlayer's company, and if so carries out the
    /// takeover. Same-team and dead targets are ignored.
    /// </summary>
    void takeoverTest(PlayerType ePlayer)
    {
        PlayerServer otherPlayerServer = (PlayerServer)gameServer().playerServer(ePlayer);
        if (getTeam() == otherPlayerServer.getTeam()) return;
        if (!otherPlayerServer.isAlive()) return;

        // if its majority buyout, test for greater than 50% of all stocks, else available ==0 && remaining all mine (though mine includes team)
        if (gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT) && getTeam() != otherPlayerServer.getTeam())
        {
            // Sums the target's shares held by every member of this player's team. With
            // INITIAL_TOTAL_SHARES of 10, 10 / 2 = 5, so the team needs at least 6 shares to go
            // on.
            int iSharesByTeam = 0;
            for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
                if (gameServer().playerServer(player).getTeam() == getTeam())
                    iSharesByTeam += gameServer().playerServer(player).getSharesOwned(ePlayer);
            if (iSharesByTeam <= infos().Globals.INITIAL_TOTAL_SHARES / 2) return;
        }
        else
        {
            // Without majority buyout, a takeover needs no shares left on the market and no
            // rival-team holder with even one share.
            if (otherPlayerServer.getSharesAvailable() > 0) return;

            for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
                if (gameServer().playerServer(player).getTeam() != getTeam() && gameServer().playerServer(player).getSharesOwned(ePlayer) > 0) return;
        }

        // have to absorb all shares of all teams that arent on our team before we can takeover
        absorbStock(ePlayer);

        // new owner is the player stuck with the remaining shares
        PlayerType eNewPlayer = getPlayer();
        // The search starts from this player's own holding. Because it uses a strict greater-than,
        // a tie keeps the earlier candidate: 4 held here and 4 held by a teammate leaves this
        // player as owner.
        int iShares = getSharesOwned(ePlayer);
        for (PlayerType player = PlayerType.PLAYER_1; player < gameServer().getNumPlayers(); ++player)
        {
            int iTestShares = gameServer().playerServer(player).getSharesOwned(ePlayer);
            if (iTestShares > iShares)
            {
                eNewPlayer = player;
                iShares = iTestShares;
            }
        }
        
        // convert receives the controlling player's server; the target company is merged into it.
        otherPlayerServer.convert( (PlayerServer)gameServer().playerServer(eNewPlayer) );

        // The takeover is announced to everyone through the game-wide message, with the
        // hostile-takeover sound.
        gameServer().addMessage(TextHelpers.TEXT("TEXT_PLAYER_TAKEN_CONTROL", gameServer().playerServer(eNewPlayer).getNameText(), otherPlayerServer.getNameText()), 
            infos().getType<AudioTypeT>("AUDIO_EVENT_HOSTILE_TAKEOVER"), gameServer().getTurnCount());
    }

    /// <summary>
    /// Adds BUYOUT_DELAY to the game's delay time. When the target is on another team, every living
    /// player outside this team gets its stock delay toward this player raised to the current turn
    /// plus twice STOCK_DELAY.
    /// </summary>
    void doTakeoverDelay(PlayerType ePlayer)
    {
        PlayerServer otherPlayerServer = (PlayerServer)gameServer().playerServer(ePlayer);

        gameServer().changeDelayTime(infos().Globals.BUYOUT_DELAY);

        if (otherPlayerServer.getTeam() != getTeam())
        {
            foreach (PlayerServer player in gameServer().getPlayerServerAliveAll())
            {
                if (player.getTeam() != getTeam())
                    player.increaseStockDelayTo(getPlayer(), gameServer().getTurnCount() + infos().Globals.STOCK_DELAY * 2);
            }
        }
    }

    /// <summary>
    /// Pays the game-wide share price, then counts the share both for this player and for the game.
    /// ModuleType.NONE in the event marks a plain share purchase rather than a module.
    /// </summary>
    public void buyColonyShares()
    {
        if (!canBuyColonyShares(true)) return;

        changeMoney(-gameServer().getBuySharePrice());
        changeColonySharesOwned(1);
        gameServer().changeSharesBought(1);

        gameServer().gameEventsServer().AddColonyStockBought(getPlayer(), ModuleType.NONE);
    }

    /// <summary>
    /// Buying a module costs the module share cost in money plus the module's resource costs. spend
    /// buys any missing resources from the market before deducting them, so a short stockpile is
    /// covered with cash.
    /// </summary>
    public void buyColonyModule(ModuleType eModule)
    {
        if (!canBuyColonyModule(eModule, true)) return;

        changeMoney(-getModuleShareCost());
        foreach (InfoResource resource in infos().resources())
            spend(resource.meType, infos().module(eModule).maiResourceCost[resource.miType]);

        // The module is added to the game's colony and also counts as one colony share, like
        // buyColonyShares.
        gameServer().addModule(eModule);
        changeColonySharesOwned(1);
        gameServer().changeSharesBought(1);

        gameServer().gameEventsServer().AddColonyStockBought(getPlayer(), eModule);
    }

    public void payDebt(bool bBigPayment)
    {
        // getDebtPayment picks the amount for a big or small payment. That amount leaves money and
        // is passed unchanged to changeDebt.
        if (!canPayDebt(bBigPayment)) return;

        int iPayment = getDebtPayment(bBigPayment);
        changeMoney(-iPayment);
        changeDebt(iPayment);
    }

    /// <summary>
    /// Buys (positive iQuantity) or sells (negative) whole units in batches of at most 10, so
    /// prices follow supply. Returns the signed amount actually traded: negative for sales,
    /// positive for purchases, 0 if nothing happened.
    /// </summary>
    public int trade(ResourceType eResource, int iQuantity, bool bManual)
    {
        // Resources without mbTrade are never traded. Manual trades are also blocked under rule
        // sets that set mbNoBuySell, while automatic trades, such as those from spend, still go
        // through.
        if (!infos().resource(eResource).mbTrade) return 0;

        if (bManual && infos().rulesSet(gameServer().getRulesSet()).mbNoBuySell) return 0;

        int iTradedAmount = 0;
        int iTotalCost = 0;
        // Selling 25 units runs batches of 10, 10 and 5, each capped by the stockpile. Supply is
        // raised by 1000 per unit before the price is read, so each batch is paid at the price
        // after it has been added to the market.
        if (iQuantity < 0)
        {
            int iAmountLeft = -iQuantity;
            while (iAmountLeft > 0)
            {
                int iSellAmount = System.Math.Min(10, iAmountLeft);
                int iResourceAvailable = getWholeResourceStockpile(eResource, true);
                // A batch larger than the stockpile shrinks to what is held. Once nothing is left
                // the loop stops, even if units of the request remain.
                if (iSellAmount > iResourceAvailable) iSellAmount = iResourceAvailable;
                if (iSellAmount > 0)
                {
                    gameServer().marketServer().changeSupply(eResource, iSellAmount * 1000);
                    int iMarketPrice = (int)gameServer().marketServer().getWholePrice(eResource);
                    int iPrice = iSellAmount * iMarketPrice;
                    iTotalCost += iPrice;
                    changeMoney(iPrice);
                    changeWholeResourceStockpile(eResource, -iSellAmount, true);
                    iAmountLeft -= iSellAmount;
                    iTradedAmount -= iSellAmount;
                } else {
                    break;
                }
            }
            if (iTotalCost != 0)
            {
                // Sales are recorded in RESOURCE stat slot 2 and purchases in slot 0. Only a
                // manual sale that earned something starts the manual sale timer.
                gameServer().statsServer().changeStat(StatsType.RESOURCE, 2, getPlayer(), (int)eResource, iTotalCost);
                if (bManual) setManualSaleTime(infos().Globals.MANUAL_SALE_TIME);
            }
        }
        else
        {
            int iAmountLeft = iQuantity;
            while (iAmountLeft > 0)
            {
                int iBuyAmount = System.Math.Min(10, iAmountLeft);
                // If a full batch costs more than the cash on hand, it shrinks to what can be
                // afforded. With 250 money and a price of 30, ten units cost 300, so 250 / 30 = 8
                // units are bought.
                if (getMoney() < iBuyAmount * (int)gameServer().marketServer().getWholePrice(eResource))
                {
                    iBuyAmount = getMoney() / (int)gameServer().marketServer().getWholePrice(eResource);
                }
                if (iBuyAmount > 0)
                {
                    // When buying, the price is read before supply drops by 1000 per unit, so each
                    // batch pays the price from before it was taken off the market.
                    int iMarketPrice = (int)gameServer().marketServer().getWholePrice(eResource);
                    int iPrice = iBuyAmount * iMarketPrice;
                    iTotalCost += iPrice;
                    changeMoney(-iPrice);
                    changeWholeResourceStockpile(eResource, iBuyAmount, false);
                    gameServer().marketServer().changeSupply(eResource, -(iBuyAmount * 1000));
                    iAmountLeft -= iBuyAmount;
                    iTradedAmount += iBuyAmount;
                } else {
                    break;
                }
            }

            if (iTotalCost != 0) gameServer().statsServer().changeStat(StatsType.RESOURCE, 0, getPlayer(), (int)eResource, iTotalCost);
        }

        // Manual trades post an event even when nothing moved, flagged by iTradedAmount == 0, so
        // the player can be told the trade failed.
        if (bManual || iTradedAmount != 0) gameServer().gameEventsServer().AddResourceTradedEvent(getPlayer(), eResource, iTradedAmount, iTotalCost, iTradedAmount == 0, bManual);

        return iTradedAmount;
    }

    /// <summary>
    /// Deducts iQuantity of a resource, buying first whatever the stockpile lacks. With 3 held and
    /// 8 needed, 5 are bought through an automatic trade, then all 8 are subtracted. If the
    /// purchase falls short for lack of money, the full amount is still subtracted.
    /// </summary>
    public void spend(ResourceType eResource, int iQuantity)
    {
        int iRemaining = iQuantity - getWholeResourceStockpile(eResource, true);
        if (iRemaining > 0) trade(eResource, iRemaining, false);
        changeWholeResourceStockpile(eResource, -iQuantity, true);
    }

    // sell all resources for cash on hand
    public void sellAllResources()
    {
        // Each resource with a positive stockpile is sold in full. The sale is marked manual, so
        // rule sets with mbNoBuySell block it and a successful sale starts the manual sale timer.
        for (ResourceType eResource = ResourceType.FIRST; eResource < infos().resourcesNum(); ++eResource)
        {
            int iValue = getWholeResourceStockpile(eResource, false);
            if (iValue > 0) trade(eResource, -iValue, true);
        }
    }

    public void increaseBid()
    {
        // Places the game's next bid amount for this player; canBid decides whether bidding is
        // open to them.
        if (!canBid()) return;
        gameServer().newBid(getPlayer(), gameServer().getNextAuctionBid());
    }

    /// <summary>
    /// Buys a black-market item: records count and cost stats, pays, optionally starts a cooldown,
    /// and applies the item's claims, bond rating and sabotage grants.
    /// </summary>
    public void blackMarket(BlackMarketType eBlackMarket)
    {
        if (!canBlackMarket(eBlackMarket, true)) return;

        int iCost = getBlackMarketCost(eBlackMarket);
        gameServer().statsServer().changeStat(StatsType.BLACK_MARKET, 0, getPlayer(), (int)eBlackMarket, 1);
        gameServer().statsServer().changeStat(StatsType.BLACK_MARKET, 1, getPlayer(), (int)eBlackMarket, iCost);

        changeMoney(-iCost);

        // The cooldown is scaled by the HQ modifier and then by any active event-state modifier,
        // each as a percentage clamped at 0. With a delay of 100, an HQ modifier of -25 gives 75;
        // an event modifier of +50 then gives 75 * 150 / 100 = 112.
        if (infos().blackMarket(eBlackMarket).mbDelay)
        {
            int iTimeChange = infos().Globals.BLACK_MARKET_DELAY;
            iTimeChange *= System.Math.Max(0, infos().HQ(getHQ()).miBlackMarketTimeModifier + 100);
            iTimeChange /= 100;
            EventStateType eEventState = gameServer().getEventStateActive();
            if (eEventState != EventStateType.NONE)
            {
                iTimeChange *= System.Math.Max(0, infos().eventState(eEventState).miBlackMarketTimeModifier + 100);
                iTimeChange /= 100;
            }
            changeBlackMarketTime(iTimeChange);
        }

        // Purchases are counted both for this player and game-wide, so cost rules that depend on
        // either count see the new purchase.
        incrementBlackMarketCount(eBlackMarket);
        gameServer().incrementBlackMarketCount(eBlackMarket);

        changeClaims(infos().blackMarket(eBlackMarket).miNewClaims);
        changeBondRatingChange(infos().blackMarket(eBlackMarket).miBondRatingChange);
        var eSabotage = infos().blackMarket(eBlackMarket).meSabotage;
        if (eSabotage != SabotageType.NONE)
            changeSabotageCount(eSabotage, infos().blackMarket(eBlackMarket).miSabotageCount);
    }

    // use scan agent at the given location
    public void scan(ITileServer pTile)
    {
        using (new UnityProfileScope("Player::scan"))
        {
            if (!canScan(pTile)) return;
        
            // One scan is spent before anything is revealed. canScan is expected to have checked
            // that one is available.
            changeScans(-1);

            // Tiles in the inner range become fully visible. The outer pass only raises tiles
            // still HIDDEN to REVEALED, so it never lowers tiles the inner pass or earlier
            // scouting already made visible.
            int iRange = gameServer().innerScanRange();
            foreach (ITileServer tile in gameServer().tileServerRangeIterator(pTile, iRange))
                tile.setVisibility(getPlayer(), VisibilityType.VISIBLE, true);
            iRange = gameServer().outerScanRange();
            foreach (ITileServer tile in gameServer().tileServerRangeIterator(pTile, iRange))
                if (tile.getVisibility(getPlayer()) == VisibilityType.HIDDEN) tile.setVisibility(getPlayer(), VisibilityType.REVEALED, true);

            gameServer().gameEventsServer().AddScanEvent(getPlayer(), pTile.getID());
        }
    }

    /// <summary>
    /// Uses one sabotage of type eSabotage on pTile. A defended tile catches sabotages that trigger
    /// defenses; otherwise each effect in the sabotage's info is applied in turn. Every player
    /// whose property was hit is collected in aPlayerOwnerChanged for messages and stats.
    /// </summary>
    public void sabotage(ITileServer pTile, SabotageType eSabotage)
    {
        if (!canSabotage(pTile, eSabotage)) return;

        // A set, so a player hit through many tiles or units is counted once per sabotage.
        var aPlayerOwnerChanged = new System.Collections.Generic.HashSet<PlayerType>();

        // The sabotage is spent before the defense test, so it is used up even when caught.
        changeSabotageCount(eSabotage, -1);

        PlayerType eNewOwner = PlayerType.NONE;
        InfoSabotage infoSabotage = infos().sabotage(eSabotage);

        // The defense only stops sabotages marked mbTriggersDefense; other types pass through as
        // if no defense were there.
        if (pTile.getDefendSabotage() != SabotageType.NONE && infos().sabotage(eSabotage).mbTriggersDefense)
        {
            // The defender gains one sabotage of the same type it caught.
            if (pTile.isClaimed()) gameServer().playerServer(pTile.getOwner()).changeSabotageCount(eSabotage, 1);
            if (pTile.isOwnerReal()) aPlayerOwnerChanged.Add(pTile.getOwner());

            // Every living player is told: the attacker gets a caught message, the tile owner a
            // you-caught message, and third parties a generic one. The wording depends on whether
            // the tile has a real owner.
            foreach(IPlayerServer player in gameServer().getPlayerServerAliveAll())
            {
                string szMessage = null;
                AudioTypeT eSoundType = AudioTypeT.NONE;
                if (player.getPlayer() == getPlayer())
                {
                    if (pTile.isOwnerReal()) 
                        szMessage = TextHelpers.TEXT("TEXT_PLAYER_CAUGHT_YOUR_GOON_SQUAD", infoSabotage.meName.ToText(), gameServer().playerServer(pTile.getRealOwner()).getNameText());
                    else
                        szMessage = TextHelpers.TEXT("TEXT_PLAYER_CAUGHT_YOUR_GOON_SQUAD_MUTINIED", infoSabotage.meName.ToText());
                    eSoundType = infos().getType<AudioTypeT>("AUDIO_SABOTAGE_GOON_PLAYER_TRIGGERED");
                }
                else if (player.getPlayer() == pTile.getOwner())
                {
                    szMessage = TextHelpers.TEXT("TEXT_PLAYER_YOU_CAUGHT_GOON_SQUAD", getNameText(), infoSabotage.meName.ToText());
                    eSoundType = infos().getType<AudioTypeT>("AUDIO_SABOTAGE_GOON_PLAYER_CAUGHT");
                }
                else
                {
                    if (pTile.isOwnerReal()) 
                        szMessage = TextHelpers.TEXT("TEXT_PLAYER_CAUGHT_GOON_SQUAD", gameServer().playerServer(pTile.getRealOwner()).getNameText(), getNameText(), infoSabotage.meName.ToText());
                    else
                        szMessage = TextHelpers.TEXT("TEXT_PLAYER_SOMEONE_CAUGHT_GOON_SQUAD", getNameText(), TextHelpers.TEXT(infoSabotage.meName).ToText());
                    eSoundType = infos().getType<AudioTypeT>("AUDIO_SABOTAGE_GOON_PLAYER_3RD");
                }
            
                player.addMessage(szMessage, eSoundType, gameServer().getTurnCount(), pTile);
            }
            
            // The defense is used up, and the tile's defend time comes from the info of the
            // defending sabotage, not the one that was caught.
            pTile.setDefendTime(infos().sabotage(pTile.getDefendSabotage()).miDefendTime);
            pTile.setDefendSabotage(SabotageType.NONE);
        }
        else 
        {
            var aiSabotageTileIDs = new System.Collections.Generic.List<int>();
            var aiSabotageTileTimes = new System.Collections.Generic.List<int>();
            var aiSabotageUnitIDs = new System.Collections.Generic.List<int>();
        
            // Adding 1 means a miDestroyUnitRange of -1 disables unit destruction, while 0 still
            // reaches units one step from the target.
            int iDestroyRange = infoSabotage.miDestroyUnitRange + 1;
            if (iDestroyRange > 0)
            {
                // copy so can destroy off of tile iteration
                var aUnits = new System.Collections.Generic.List<IUnitServer>();
                // The units are copied first because killUnit changes the unit dictionary, which
                // must not change while it is being enumerated.
                foreach (System.Collections.Generic.KeyValuePair<int, IUnitClient> pair in gameServer().getUnitDictionary())
                    aUnits.Add((IUnitServer)pair.Value);
                foreach (IUnitServer pUnit in aUnits)
                {
                    if (!infos().unit(pUnit.getType()).mbImmuneDestroy && Utils.stepDistanceTile(pTile, pUnit.tileServer()) <= iDestroyRange)
                    {
                        // The mission is read before the kill. Units on idle, claim-construct,
                        // construct or repair missions are rebuilt at their owner's nearest HQ
                        // with the same mission and target, so those jobs continue.
                        MissionType eMission = pUnit.getMissionInfo().meMission;
                        int iMissionDataID = pUnit.getMissionInfo().miData;
                        pUnit.ownerServer().killUnit(pUnit);
                        if (eMission == MissionType.NONE || eMission == MissionType.CLAIM_CONSTRUCT || eMission == MissionType.CONSTRUCT || eMission == MissionType.REPAIR)
                        {
                            var pClosestHQ = pUnit.ownerServer().findClosestHQServer(pUnit.tileServer());
                            if (pClosestHQ != null)
                                pUnit.ownerServer().createUnit(pUnit.getType(), pUnit.getConstructionType(), pClosestHQ.tileServer()).setMissionInfo(eMission, iMissionDataID);
                        }
                        aPlayerOwnerChanged.Add(pUnit.getOwner());
                        aiSabotageUnitIDs.Add(pUnit.getID());
                        aiSabotageTileIDs.Add(pUnit.tileServer().getID());
                    }
                }
            }
        
            // breadth first search through outward tiles from target that can be hit with the sabotage the half of time
            // this prevents a long sabotage hitting all consecutive tiles depending on which order they are discovered at each step
            int iEffectTime = infoSabotage.miEffectTime;
            if (iEffectTime > 0)
            {
                int iEffectRange = infoSabotage.miEffectRange;
                if (iEffectRange > 0)
                {
                    foreach (var tileHit in gameServer().tileServerRangeIterator(pTile, iEffectRange))
                    {
                        // Tiles that fail canSabotageTile are skipped. A defended tile in range
                        // only has its defense revealed, and only construction or building tiles
                        // take the timed effects.
                        if (!canSabotageTile(tileHit, eSabotage)) continue;
                        
                        if (tileHit.getDefendSabotage() != SabotageType.NONE && infos().sabotage(eSabotage).mbTriggersDefense)
                        {
                            tileHit.setRevealDefendSabotage(true);
                        }
                        else if (tileHit.isConstruction() || tileHit.isBuilding())
                        {
                            int iTime = iEffectTime;
                            // Time falls with distance: an effect time of 100 gives 100 at the
                            // target, 50 one step away and 33 two steps away.
                            iTime /= Utils.stepDistanceTile(pTile, tileHit) + 1;
                        
                            // need to reset doubletime as hqs need to sabotage HQ building often due to anti-sabotage technology
                            // however dont lower existing time if sabotaged by other thing already
                            if (infoSabotage.mbDoubleBuilding && tileHit.getDoubleTime() < iTime)
                                tileHit.setDoubleTime(iTime);

                            // Building tiles next to their owner's HQ scale the time by the
                            // owner's HQ sabotage modifier, clamped at 0%: a modifier of -50 turns
                            // 50 into 25. Double time is set before this scaling.
                            if (tileHit.isRealClaimed() && tileHit.adjacentToHQ(tileHit.getRealOwner()))
                            {
                                iTime *= System.Math.Max(0, tileHit.realOwnerServer().getAdjacentHQSabotageModifier() + 100);
                                iTime /= 100;
                            }
                            if (infoSabotage.mbHalfBuilding && tileHit.getHalfTime() < iTime)
                                tileHit.setHalfTime(iTime);

                            // Freezing is further scaled by the owning HQ type's frozen-effect
                            // modifier. Both the time and the freezing sabotage type are replaced
                            // only when the new time is longer.
                            if (infoSabotage.mbFreezeBuilding)
                            {
                                int iTimeToUse = iTime;
                                if (tileHit.isRealClaimed() && tileHit.realOwnerServer().getHQ() != HQType.NONE)
                                {
                                    iTimeToUse *= System.Math.Max(0, infos().HQ(tileHit.realOwnerServer().getHQ()).miFrozenEffectModifier + 100);
                                    iTimeToUse /= 100;
                                }
                                if (tileHit.getFrozenTime() < iTimeToUse)
                                {
                                    tileHit.setFrozenTime(iTimeToUse);
                                    tileHit.setFrozenSabotage(eSabotage);
                                }
                            }
                                
                            // Each timed effect only raises the existing timer, so a weaker
                            // sabotage cannot shorten a stronger one already running.
                            if (infoSabotage.mbOverloadBuilding && tileHit.getOverloadTime() < iTime)
                                tileHit.setOverloadTime(iTime);
                            if (infoSabotage.mbVirusBuilding && tileHit.getVirusTime() < iTime)
                                tileHit.setVirusTime(iTime);
                        
                            if (tileHit.isOwnerReal()) aPlayerOwnerChanged.Add(tileHit.getOwner());

                            // Tile IDs and times are added in pairs, so the two lists stay
                            // index-aligned for the sabotage event.
                            aiSabotageTileIDs.Add(tileHit.getID());
                            aiSabotageTileTimes.Add(iTime);
                        }
                    }
                }

                // travelling disease style sabotage, each tile visited randomly picks a tile off out of its unvisited adjacentions tiles
                // this is to add more difficult to assess the impact of a travelling sabotage than the simple bfs does
                int iEffectLength = infoSabotage.miEffectLength;
                if (iEffectLength > 0)
                {
                    // The walk starts at the target and takes at most miEffectLength steps. It
                    // stops early when it reaches a defended tile, which only has its defense
                    // revealed, or when no neighbor is left to move to.
                    ITileServer tileLast = pTile;
                        
                    for (int i = 0; i < iEffectLength; ++i)
                    {
                        if (tileLast.getDefendSabotage() != SabotageType.NONE && infos().sabotage(eSabotage).mbTriggersDefense)
                        {
                            tileLast.setRevealDefendSabotage(true);
                            break;
                        }
                    
                        // Time fades linearly along the path: with an effect time of 100 and a
                        // length of 4, steps 0 to 3 get 100, 75, 50 and 25.
                        int iTime = (iEffectTime * (iEffectLength-i) / iEffectLength);

                        // doubletime maintained for same reasons as without travelling sabotage
                        if (infoSabotage.mbDoubleBuilding && tileLast.getDoubleTime() < iTime)
                            tileLast.setDoubleTime(iTime);

                        if (tileLast.isRealClaimed() && tileLast.adjacentToHQ(tileLast.getRealOwner()))
                        {
                            iTime *= System.Math.Max(0, tileLast.realOwnerServer().getAdjacentHQSabotageModifier() + 100);
                            iTime /= 100;
                        }
                        if (infoSabotage.mbHalfBuilding && tileLast.getHalfTime() < iTime)
                            tileLast.setHalfTime(iTime);

                        if (infoSabotage.mbFreezeBuilding)
                        {
                            int iTimeToUse = iTime;
                            if (tileLast.isRealClaimed() && tileLast.realOwnerServer().getHQ() != HQType.NONE)
                            {
                                iTimeToUse *= System.Math.Max(0, infos().HQ(tileLast.realOwnerServer().getHQ()).miFrozenEffectModifier + 100);
                                iTimeToUse /= 100;
                            }
                            if (tileLast.getFrozenTime() < iTimeToUse)
                            {
                                tileLast.setFrozenTime(iTimeToUse);
                                tileLast.setFrozenSabotage(eSabotage);
                            }
                        }

                        if (infoSabotage.mbOverloadBuilding && tileLast.getOverloadTime() < iTime)
                            tileLast.setOverloadTime(iTime);
                        if (infoSabotage.mbVirusBuilding && tileLast.getVirusTime() < iTime)
                            tileLast.setVirusTime(iTime);

                        if (tileLast.isOwnerReal()) aPlayerOwnerChanged.Add(tileLast.getOwner());

                        aiSabotageTileIDs.Add(tileLast.getID());
                        aiSabotageTileTimes.Add(iTime);
                        
                        ITileServer tileBest = null;
                        int iBestChoice = 0;
                        foreach(var tileNeighbor in gameServer().tileServerAdjacentAll(tileLast))
                        {
                            // Neighbors already in aiSabotageTileIDs, including tiles hit by the
                            // range pass or tiles where units were destroyed, are never chosen.
                            // This keeps the walk from doubling back.
                            if (canSabotageTile(tileNeighbor, eSabotage) && !aiSabotageTileIDs.Contains(tileNeighbor.getID()))
                            {
                                if (tileNeighbor.isConstruction() || tileNeighbor.isBuilding())
                                {
                                    // Each eligible construction or building neighbor draws a
                                    // number from 1 to 1000 and the highest wins. Starting
                                    // iBestChoice at 0 ensures any eligible neighbor beats the
                                    // empty choice.
                                    int iChoice = gameServer().random().Next(1000) + 1;
                                    if (iChoice > iBestChoice)
                                    {
                                        tileBest = tileNeighbor;
                                        iBestChoice = iChoice;
                                    }
                                }
                            }
                        }
                    
                        if (tileBest != null) 
                        {
                            tileLast = tileBest;
                            continue;
                        }
                        else break;
                    }
                }
            }

            // there are many resource adjusting abilities, this number can be used to present a positive value for increaseing the bomb quantity
            int iResourceLevelChange = infoSabotage.miResourceLevelChange;
            if (iResourceLevelChange < 0)
            {
                // For bombs, the HQ modifier applies to a negative value. Integer division
                // truncates toward zero, so -1 at a -50 modifier gives -50 / 100 = 0.
                if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
                {
                    iResourceLevelChange *= System.Math.Max(0, pTile.realOwnerServer().getAdjacentHQSabotageModifier() + 100);
                    iResourceLevelChange /= 100;
                }
                // A bomb that rounds to zero still removes one level, so an HQ modifier cannot
                // cancel it completely unless the sabotage itself has no negative change.
                if (iResourceLevelChange == 0) iResourceLevelChange = -1;

                // Each pass lowers every resource on the tile by one level, as long as its current
                // level allows bombing, so -2 removes up to two levels of each resource.
                for (int i = 0; i < -iResourceLevelChange; ++i)
                {
                    foreach(InfoResource resource in infos().resources())
                    {
                        if (infos().resourceLevel(pTile.getResourceLevel(resource.meType, false)).mbCanBomb)
                        {
                            pTile.changeResourceLevel(resource.meType, -1);
                            if (pTile.isClaimed() && pTile.isOwnerReal()) aPlayerOwnerChanged.Add(pTile.getOwner());
                        }
                    }
                }
            }

            int iTakeoverTime = infoSabotage.miTakeoverTime;
            if (iTakeoverTime > 0)
            {
                if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
                {
                    iTakeoverTime *= System.Math.Max(0, pTile.realOwnerServer().getAdjacentHQSabotageModifier() + 100);
                    iTakeoverTime /= 100;
                }
                if (iTakeoverTime > 0)
                {
                    // eNewOwner keeps the owner from before the takeover. It is passed to the
                    // sabotage event while the tile temporarily belongs to this player for
                    // iTakeoverTime.
                    eNewOwner = pTile.getOwner();
                    if (pTile.isOwnerReal()) aPlayerOwnerChanged.Add(pTile.getOwner());
                    pTile.setOwner(getPlayer(),false);
                    pTile.setTakeoverTime(iTakeoverTime);
                }
            }

            UnitType eUnit = infos().sabotage(eSabotage).meUnit;
            if (eUnit != UnitType.NONE)
            {
                var pClosestHQ = findClosestHQServer(pTile);
                // create a freescout unit to take advantage of targetted area
                // if havestqty, set mission to retake tile mission automatically
                ITileServer pRunTile = (infoSabotage.miPlunderQuantity > 0 || pClosestHQ == null) ? pTile : pClosestHQ.tileServer();
                IUnitServer pUnit = createUnit(eUnit, BuildingType.NONE, pRunTile);
                if (pUnit != null)
                {
                    pUnit.setHarvestQuantity(infoSabotage.miHarvestQuantity);
                    pUnit.setPlunderQuantity(infoSabotage.miPlunderQuantity);
                    // A unit with a harvest quantity is sent at once to mine the target tile.
                    if (pUnit.getHarvestQuantity() > 0) pUnit.setMissionInfo(MissionType.MINE, pTile.getID());
                }
            }

            int iDamageEffect = infoSabotage.miDamageBuilding;
            if (iDamageEffect > 0)
            {
                var pOwnerBuilding = pTile.buildingServer();
                // The building is destroyed first, then rebuilt as a damaged construction for the
                // tile's owner. The damage is scaled by the HQ-adjacency modifier like the other
                // effects.
                pOwnerBuilding.ownerServer().killBuilding(pOwnerBuilding);
                if (pTile.isOwnerReal()) aPlayerOwnerChanged.Add(pTile.getOwner());

                if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
                {
                    iDamageEffect *= System.Math.Max(0, pTile.realOwnerServer().getAdjacentHQSabotageModifier() + 100);
                    iDamageEffect /= 100;
                }

                // only create the construction if the source of sabotage is able to have constructions (player). 
                // because the sabo is simulataneous with claiming, don't give it to newOwner
                if (pTile.isClaimed())
                {
                    var pConstruction = pTile.ownerServer().createConstruction(pOwnerBuilding.getType(), pTile, false);
                    pConstruction.setDamage(iDamageEffect);
                }
            }

            if (infoSabotage.mbAuctionTile) gameServer().startAuction(AuctionType.TILE, pTile.getID());

            if (infoSabotage.mbWrongBuilding) pTile.setWrongBuilding(true);

            if (infoSabotage.mbRevealBuilding) pTile.makeRevealBuilding(getTeam());

            if (infoSabotage.mbNewResource) TerrainGenerator.addResource(gameServer(), pTile, true);

            if (infoSabotage.mbDefendSabotage) pTile.setDefendSabotage(eSabotage);

            // Each player hit by this sabotage has its sabotaged count raised once, whatever the
            // number of its tiles or units affected.
            foreach(PlayerType eHitPlayer in aPlayerOwnerChanged)
            {
                var pHitPlayer = (PlayerServer)gameServer().playerServer(eHitPlayer);
                pHitPlayer.incrementSabotagedCount();
            }
            
            if (infoSabotage.mbAnnounce)
            {
                foreach (IPlayerServer player in gameServer().getPlayerServerAliveAll())
                {
                    // Players only see the building type visible to their team, so the message
                    // does not reveal a building they cannot identify.
                    var eBuildingKnown = pTile.isBuilding() ? pTile.buildingServer().getVisibleType(player.getTeam()) : BuildingType.NONE;
            
                    string szMessage = string.Empty;
                    AudioTypeT eSoundType = AudioTypeT.NONE;
                    // A sabotage with its own appearance text uses that text and the defender
                    // sound for everyone. Otherwise victims get a you-were-targeted message, and
                    // others a message naming the victims, with the attacker sound for the
                    // attacker and the third-party sound for the rest.
                    if (infos().sabotage(eSabotage).meAppearanceText != TextType.NONE)
                    {
                        szMessage = TextHelpers.TEXT(infos().sabotage(eSabotage).meAppearanceText);
                        eSoundType = infos().sabotage(eSabotage).meDefenderAudio;
                    }
                    else if (aPlayerOwnerChanged.Contains(player.getPlayer()))
                    {
                        szMessage += TextHelpers.TEXT("TEXT_PLAYER_YOU_WERE_TARGETED", infos().sabotage(eSabotage).meName.ToText());
                        if (eBuildingKnown != BuildingType.NONE)
                            if (iDamageEffect > 0 || iTakeoverTime > 0) 
                                szMessage += (" (" + TextHelpers.TEXT(infos().building(eBuildingKnown).meName) + ")");
                        eSoundType = infos().sabotage(eSabotage).meDefenderAudio;
                    }
                    else
                    {
                        if (aPlayerOwnerChanged.Count > 0)
                        {
                            var aszNames = new System.Collections.Generic.List<string>();
                            // Victim names are turned into plain strings in the current language
                            // so they can be joined into one comma-and list.
                            foreach(PlayerType ePlayer in aPlayerOwnerChanged) aszNames.Add(gameServer().playerServer(ePlayer).getNameText().Evaluate(TextManager.CurrentLanguage, 0));
                            szMessage += TextHelpers.TEXT("TEXT_PLAYER_TARGETED", GuiUtils.buildCommaAndList(aszNames).ToText(TextHelpers.GetPluralType(aszNames.Count)), infos().sabotage(eSabotage).meName.ToText());
                        }
                        else
                            szMessage += TextHelpers.TEXT("TEXT_PLAYER_TARGETED_GENERIC",infos().sabotage(eSabotage).meName.ToText());
                        if (eBuildingKnown != BuildingType.NONE)
                            if (iDamageEffect > 0 || iTakeoverTime > 0) 
                                szMessage += (" ("+TextHelpers.TEXT(infos().building(eBuildingKnown).meName)+")");
                        if (player.getPlayer() == getPlayer())
                            eSoundType = infos().sabotage(eSabotage).meAttackerAudio;
                        else
                            eSoundType = infos().sabotage(eSabotage).meThirdPartyAudio;
                    }

                    player.addMessage(szMessage, eSoundType, gameServer().getTurnCount(), pTile);
                }
                                                
                // The sabotage event, with its tile, unit and time lists, is only posted for
                // sabotages with mbAnnounce set.
                gameServer().gameEventsServer().addSabotageEvent(pTile, eNewOwner, aiSabotageTileIDs, aiSabotageTileTimes, aiSabotageUnitIDs, eSabotage);
            }
        }

        // SABOTAGE and SABOTAGE_TARGET stats are recorded in both branches, so a caught sabotage
        // still counts against the defending tile owner.
        foreach(PlayerType eHitPlayer in aPlayerOwnerChanged)
        {
            gameServer().statsServer().changeStat(StatsType.SABOTAGE, 0, eHitPlayer, (int)eSabotage, 1);
            gameServer().statsServer().changeStat(StatsType.SABOTAGE_TARGET, 0, getPlayer(), (int)eHitPlayer, 1);
        }
    }

    // found a new hq at given location
    // returns the created HQ server unit upon success
    public IHQServer found(ITileServer pTile, HQType eHQ)
    {
        // setHQ is only called after canFound passes. The HQ type is set before createHQ runs, so
        // the new HQ is created under the chosen type.
        if (!canFound(pTile, eHQ, true)) return null;

        setHQ(eHQ);

        var hqServer = createHQ(pTile);

        gameServer().gameEventsServer().addHQFound(hqServer.getID());

        return hqServer;
    }

    // starts claim process of getting a free scout to claim the tile
    public void startClaim(ITileServer pTile)
    {
        if (!canClaim(pTile, true, true, true)) return;

        // A scout is only sent if none of this player's units already has a CLAIM or
        // CLAIM_CONSTRUCT mission on the tile. This stops repeated clicks from launching several
        // scouts.
        if (pTile.getUnitMissionCount(getPlayer(),MissionType.CLAIM) == 0 && pTile.getUnitMissionCount(getPlayer(),MissionType.CLAIM_CONSTRUCT) == 0)
        {
            var pClosestHQ = findClosestHQServer(pTile);
            if (pClosestHQ != null)
            {
                // The claim unit is created at the nearest HQ and given the tile as its target. No
                // claim is spent here; finishClaim spends it on arrival.
                var pUnit = createUnit(infos().Globals.CLAIM_UNIT, BuildingType.NONE, pClosestHQ.tileServer());
                if (pUnit != null) pUnit.setMissionInfo(MissionType.CLAIM, pTile.getID());
            }
        }
    }

    // finishes claim at end of journey (allows world change events to cancel claim on arrival (volcano kills pioneer?!))
    public void finishClaim(ITileServer pTile)
    {
        // The claim is checked again on arrival because the tile may have changed during the
        // journey. Only then is one claim spent and the tile's owner changed.
        if (!canClaim(pTile, true, true, true)) return;

        changeClaims(-1);
        pTile.setOwner(getPlayer());
    }
}
