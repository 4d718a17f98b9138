/*
 * Keeps a row of buttons showing the active player's running orders, one button per building type
 * whose class order type is below NUM_TYPES. On the first update it caches the info and game
 * client and clones one button per such building, keyed by building type. Each frame it counts the
 * player's buildings of each type, finds the most advanced order of the matching order type, and
 * shows, hides and fills that building's button. Order progress comes from the remaining time
 * measured against the type's total time, with the source chosen per order type.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

    public class HUDSpecialBuildingQueue : HUDPanel
    {
        public GameObject prefabButtonSpecBuildingQueue;
        public Sprite spriteShortageIcon;
        public Sprite spriteSurplusIcon;
        /// <summary>
        /// Display data for one order; iProgress starts at -1, below any computed percentage, so it
        /// marks that no progress was found and loses to any real order.
        /// </summary>
        private class UIOrderInfo
        {
           public Sprite spriteResearchIcon; 
           public Sprite spriteResearchModifierIcon; 
           public int iProgress = -1;
        }
        /// <summary>
        /// Keyed by building type as int; UpdateLayout uses the same loop test as CreateLayout, so
        /// every lookup there finds a button.
        /// </summary>
        private Dictionary<int, HUDFlyoutOrderButton> buildingButtonDictionary = new Dictionary<int, HUDFlyoutOrderButton>();

        private IInfos mInfo;
        private IGameClient mGame;
        protected override void DoFirstUpdate()
        {
            base.DoFirstUpdate();
            mInfo = APP.infos ();
            mGame = APP.gameClient ();
           
            CreateLayout ();
        }
        protected override void Update () {
        
            base.Update ();
            UpdateLayout ();
        }
        private void CreateLayout()
        {
            for (BuildingType eBuilding = 0; eBuilding < mInfo.buildingsNum (); eBuilding++) 
            {
                InfoBuilding building = mInfo.building (eBuilding);
    
                // Only the order type equal to the building class's one matches, so each building
                // gets at most one button and Add never sees a duplicate key.
                for (OrderType eOrder = 0; eOrder < OrderType.NUM_TYPES; eOrder++) 
                {
                    if (mInfo.buildingClass(building.meClass).meOrderType == eOrder)
                    {
                        GameObject item = IxretecUI.CloneUI (prefabButtonSpecBuildingQueue, gameObject);
                        HUDFlyoutOrderButton button = item.GetComponent<HUDFlyoutOrderButton> ();
                        // The action carries the building type, so a click opens that building's
                        // info flyout.
                        button.SetData (APP.HUDDirector.GetMainEventHandler (), new GuiActionInfo(AppMain.OPEN_FLYOUT_BUILDING_INFO, (int) eBuilding, 0));
                        button.SetIcon(APP.HUDDirector.GetBuildingIcon(eBuilding));

                        buildingButtonDictionary.Add ((int)eBuilding, button);
                     
                    }
                     
                }
            }
        }

        void UpdateLayout()
        {
            // The player whose orders are shown is re-read each frame from the app's active
            // player.
            IPlayerClient player = mGame.playerClient (APP.getActivePlayer());

            for (BuildingType eBuilding = 0; eBuilding < mInfo.buildingsNum (); eBuilding++) 
            {
                InfoBuilding building = mInfo.building (eBuilding);
                for (OrderType eOrder = 0; eOrder < OrderType.NUM_TYPES; eOrder++) 
                {
                    if (mInfo.buildingClass(building.meClass).meOrderType == eOrder)
                    {
                        UpdateBuildingTimer(player, eOrder, eBuilding);

                    }
                }

            }
        }

        UIOrderInfo GetOrderInfo(OrderInfo order)
        {        
            UIOrderInfo data = new UIOrderInfo ();
            switch (order.meType) 
            {
                
            case OrderType.PATENT:
                PatentType patent = (PatentType) order.miData;

                if (mInfo.patent (patent).miTime != 0) 
                {
                    // Progress is the elapsed share in integer percent: with a total of 200 and 50
                    // left, 100 - (5000 / 200) = 75. The zero check above avoids dividing by zero;
                    // if it fails, progress stays -1 and no icon is set.
                    data.iProgress = ((100 - ((order.miTime * 100) / mInfo.patent (patent).miTime)));
                    data.spriteResearchIcon = APP.HUDDirector.GetPatentIcon (patent);
                }

                break;
            case OrderType.RESEARCH:
                
                TechnologyType technology = (TechnologyType) order.miData;
                if (mInfo.technology (technology).miTime != 0) 
                {
                    // The icon is the first resource index, within the resource count, whose
                    // production flag is set for the technology.
                    ResourceType resource = (ResourceType)mInfo.technology (technology).mabResouceProduction.IndexOf (true, 0, (int)mInfo.resourcesNum ());

                    data.spriteResearchIcon = APP.HUDDirector.GetResourceIcon (resource);                           
                    data.iProgress = ((100 - ((order.miTime * 100) / mInfo.technology (technology).miTime)));
                }

                break;
            case OrderType.ESPIONAGE:
                
                EspionageType espionage = (EspionageType) order.miData;
                InfoEspionage espionageInfo = mInfo.espionage (espionage);
                if (espionageInfo.miTime != 0) 
                {
                    EventGameType eventGameType = espionageInfo.meEventGame;
                    InfoEventGame info = mInfo.eventGame (eventGameType);
                    // Every resource with a nonzero change overwrites the icon, so the last such
                    // resource wins; the modifier sprite shows surplus or shortage.
                    for (ResourceType resType = 0; resType < mInfo.resourcesNum (); resType++) 
                    {
                        if (info.maiResourceChange [(int)resType] != 0) 
                        {
                            data.spriteResearchIcon = APP.HUDDirector.GetResourceIcon (resType);
                          
                            data.spriteResearchModifierIcon = espionageInfo.mbSurplus ? spriteSurplusIcon : spriteShortageIcon;
                        }
                    }
                    
                    data.iProgress = (100 - ((order.miTime * 100) / mInfo.espionage( espionage).miTime));
                }
                
                break;
            case OrderType.LAUNCH:

                ResourceType launch = (ResourceType) order.miData;
                if (mInfo.Globals.LAUNCH_TIME != 0) 
                {
                    // Launch orders use one global launch time, and miData holds the resource type
                    // being launched.
                    data.iProgress = 100 - ((order.miTime * 100) / mInfo.Globals.LAUNCH_TIME);

                    data.spriteResearchIcon = APP.HUDDirector.GetResourceIcon (launch);
                }

                break;
            }
            return data;
        }
        void UpdateBuildingTimer(IPlayerClient player, OrderType eOrder, BuildingType eBuilding)
        {
            // The count is zero when the player has no capacity for this order type, which hides
            // the button.
            int iCount = GetBuildingCount(player,eBuilding, eOrder);

            UIOrderInfo order = new UIOrderInfo();
            if (iCount > 0) 
            {
                // Orders here are not tied to a building; the button shows the order with the
                // highest progress among all of this type, and ties keep the earlier order.
                LinkedList<OrderInfo> orderList = player.getOrderInfos (eOrder);
                foreach (var orderInfo in orderList) 
                {
                    //convert data back into something that makes sense based on type

                    UIOrderInfo uiOrder = GetOrderInfo (orderInfo);
                    if (uiOrder.iProgress > order.iProgress) 
                    {
                        order = uiOrder;
                    }
                }
            }

            UpdateButton (buildingButtonDictionary [(int)eBuilding], eOrder, eBuilding, order, iCount);
        }
        void UpdateButton(HUDFlyoutOrderButton button, OrderType eOrder, BuildingType eBuilding, UIOrderInfo uiOrderInfo, int iCount)
        {
            bool bHasOrder = iCount > 0;
            // The button is hidden while the player owns no building of this type.
            button.gameObject.SetActive (bHasOrder);
            if (bHasOrder) 
            {
                //override the event handler to preserve the proper building type despite the orders
                GuiActionInfo info = new GuiActionInfo(AppMain.OPEN_FLYOUT_BUILDING_INFO, (int)eBuilding, 0);
                button.SetData (APP.HUDDirector.GetMainEventHandler (), info);
                // Passes the remaining share, so a progress of 75 shows 25.
                button.SetPercentNum(100 - uiOrderInfo.iProgress);
                button.SetIcon(uiOrderInfo.spriteResearchIcon);
                button.infinityImage.sprite = APP.HUDDirector.GetBuildingIcon(eBuilding);
                button.infinityImage.gameObject.SetActive ( true);
                button.infinityBackgroundImage.sprite = uiOrderInfo.spriteResearchModifierIcon;
                // The modifier image shows only for espionage orders that set a surplus or
                // shortage sprite.
                button.infinityBackgroundImage.gameObject.SetActive (uiOrderInfo.spriteResearchModifierIcon != null);
            }
        }
        int GetBuildingCount(IPlayerClient player, BuildingType eBuilding, OrderType eOrder)
        {
            int buildingCount = 0;
            if (player.getOrderCapacity (eOrder) > 0) 
            {
                List<int> list = player.getTileList ();
                foreach (var tile_id in list) 
                {
                    ITileClient tile = mGame.tileClient (tile_id);
                    int iBuildingID = tile.getBuildingID ();
                    // -1 marks a tile with no building.
                    if (iBuildingID != -1) 
                    {
                        IBuildingClient building = mGame.buildingClient (iBuildingID);
                        BuildingType buildingType = building.getType ();
                        if (buildingType == eBuilding) 
                        {
                            buildingCount++;
                        }
                    }
                }
            }
            return buildingCount;
        }
    }
