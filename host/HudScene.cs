// The new HUD's scene (NewGameScreen, loaded over MainGame when the player option asks for it), as the scene file
// would hold it: HUDDirector with its screens, the main screen's panels with the inspector references the code reads,
// and the prefabs those hold (rows, listings and buttons the panels clone); no art (sprites stay unset). Scene objects
// come from Scenes.Add, the prefabs' parts from UIPrefabs.Add (part of the asset, no lifecycle until cloned).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds the new HUD's object tree in one pass. Build makes the root and the screens, and each
	/// private helper builds one panel or prefab and returns it, so the caller can store it in the
	/// field the HUD code reads. Scene objects come from Scenes, parts inside a prefab come from
	/// UIPrefabs, and every prefab root comes from Asset.
	/// </summary>
	public static class HudScene
	{
		// the order buttons the queues show (the flyout rows spawn the same asset by path)
		const string ORDER_BUTTON = "Prefabs/UI/HudFlyoutOrder";

		/// <summary>
		/// The root gets a RectTransform and a Canvas besides the HUDDirector. Every object made
		/// below hangs under this root, and each of the director's screen and tooltip fields is
		/// filled from the object just made.
		/// </summary>
		public static void Build()
		{
			GameObject root = new GameObject("HUDDirector");
			root.AddComponent<RectTransform>();
			root.AddComponent<Canvas>();
			HUDDirector director = root.AddComponent<HUDDirector>();
			director.cursorCollection = new CursorCollection();
			director.guiCamera = Scenes.Add<Camera>(root, "GuiCamera");
			director.tileTooltips = Scenes.Add<HUDTileTooltips>(root, "TileTooltips");
			// Only the description is a Text; Plot, Building and AdvancedBuilding come from the
			// non-generic Scenes.Add and are stored as plain objects.
			director.tileTooltips.textDesc = Scenes.Add<Text>(director.tileTooltips.gameObject, "Description");
			director.tileTooltips.plotTooltip = Scenes.Add(director.tileTooltips.gameObject, "Plot");
			director.tileTooltips.buildingTooltip = Scenes.Add(director.tileTooltips.gameObject, "Building");
			director.tileTooltips.advancedBuildingTooltip = Scenes.Add(director.tileTooltips.gameObject, "AdvancedBuilding");
			// MainScreen builds the whole in-game screen, including every prefab it clones, before
			// the menu, win and lose screens are added.
			director.mainGameScreen = MainScreen(root);

			director.gameMenuScreen = Scenes.Add<GameMenuScreen>(root, "GameMenuScreen");
			director.gameMenuScreen.buttonHolder = Scenes.Add(director.gameMenuScreen.gameObject, "Buttons");
			director.winGameScreen = Scenes.Add<WonGameScreen>(root, "WonGameScreen");
			director.winGameScreen.buttonContinue = Scenes.Button(director.winGameScreen.gameObject, "Continue");
			director.winGameScreen.textYouWon = Scenes.Add<Text>(director.winGameScreen.gameObject, "YouWon");
			director.loseGameScreen = Scenes.Add<LostGameScreen>(root, "LostGameScreen");
			director.loseGameScreen.buttonContinue = Scenes.Button(director.loseGameScreen.gameObject, "Continue");
			director.loseGameScreen.textYouLost = Scenes.Add<Text>(director.loseGameScreen.gameObject, "YouLost");
		}

		static MainGameScreen MainScreen(GameObject root)
		{
			MainGameScreen main = Scenes.Add<MainGameScreen>(root, "MainGameScreen");
			GameObject screen = main.gameObject;
			// This one build-button prefab goes both to the build flyout (through Tabs) and to the
			// resource rows (through ResourceRow), so both clone the same asset.
			GameObject buildButton = IconButton(Asset("BuildButton"));

			// once the HQ is founded
			main.leftPanel = Scenes.Add(screen, "LeftPanel");
			HqPanel(main.leftPanel);
			SelectedBuilding(main.leftPanel);
			HUDBlackMarketPanel blackMarket = Scenes.Add<HUDBlackMarketPanel>(main.leftPanel, "BlackMarket");
			// Each icon button prefab (black market, inventory, action) is its own asset made by
			// Asset and then given an Icon child by IconButton.
			blackMarket.prefabBlackMarketButton = IconButton(Asset("BlackMarketButton"));
			blackMarket.stackButtons = Scenes.Add(blackMarket.gameObject, "Buttons");
			blackMarket.textTimer = Scenes.Add<IxretecText>(blackMarket.gameObject, "Timer");
			HUDInventoryPanel inventory = Scenes.Add<HUDInventoryPanel>(main.leftPanel, "Inventory");
			inventory.parentButtonContainer = Scenes.Add(inventory.gameObject, "Buttons");
			inventory.prefabInventoryButton = IconButton(Asset("InventoryButton"));

			// before it
			main.foundPanel = Scenes.Add<HUDHQFound>(screen, "FoundPanel").gameObject;
			HUDScanFoundInfo scan = Scenes.Add<HUDScanFoundInfo>(screen, "ScanFoundInfo");
			scan.amountExploredText = Scenes.Add<IxretecText>(scan.gameObject, "Explored");
			scan.scanNumText = Scenes.Add<IxretecText>(scan.gameObject, "Scans");
			scan.mapTypeText = Scenes.Add<IxretecText>(scan.gameObject, "MapType");
			scan.worldResourcePanel = Scenes.Add(scan.gameObject, "WorldResources");
			main.scanFoundInfoPanel = scan.gameObject;

			// Auction returns the HUDAuction component; the screen keeps only its object.
			main.auctionPanel = Auction(screen).gameObject;
			main.chatControl = Scenes.Chat(screen);
			main.tabControls = Tabs(screen, buildButton);

			main.resourcePanel = Scenes.Add<HUDResourcePanel>(screen, "Resources");
			main.resourcePanel.parentResourceContainer = Scenes.Add(main.resourcePanel.gameObject, "Rows");
			main.resourcePanel.prefabResourceRow = ResourceRow(buildButton);

			PlayerList(screen);
			HUDFundsPanel funds = Scenes.Add<HUDFundsPanel>(screen, "Funds");
			funds.textFunds = Scenes.Add<Text>(funds.gameObject, "Funds");
			funds.textDebt = Scenes.Add<IxretecText>(funds.gameObject, "Debt");
			funds.textDebtLabel = Scenes.Add<IxretecText>(funds.gameObject, "DebtLabel");
			funds.buttonPayDebt = Scenes.Button(funds.gameObject, "PayDebt");
			HUDMenuPanel menu = Scenes.Add<HUDMenuPanel>(screen, "Menu");
			menu.buttonSlowDown = Scenes.Button(menu.gameObject, "SlowDown");
			menu.buttonPausePlay = Scenes.Button(menu.gameObject, "PausePlay");
			menu.buttonSpeedUp = Scenes.Button(menu.gameObject, "SpeedUp");
			menu.buttonMenu = Scenes.Button(menu.gameObject, "Menu");
			menu.buttonSeekingQuickMatch = Scenes.Button(menu.gameObject, "SeekingQuickMatch");
			menu.textTime = Scenes.Add<Text>(menu.gameObject, "Time");
			menu.textSpeed = Scenes.Add<Text>(menu.gameObject, "Speed");
			// Both queues load the same resource path. Resources.Load returns null when nothing is
			// found there, so both prefab fields would then stay null.
			Scenes.Add<HUDBuildQueue>(screen, "BuildQueue").prefabButtonOrder = Resources.Load<GameObject>(ORDER_BUTTON);
			Scenes.Add<HUDSpecialBuildingQueue>(screen, "SpecialBuildingQueue").prefabButtonSpecBuildingQueue = Resources.Load<GameObject>(ORDER_BUTTON);
			HUDAuctionQueue auctionQueue = Scenes.Add<HUDAuctionQueue>(screen, "AuctionQueue");
			// Unlike the two queues above, the auction queue's two buttons are objects in the
			// scene built by OrderButton rather than a prefab loaded by path.
			auctionQueue.auctionMinimizedButton = OrderButton(auctionQueue.gameObject, "AuctionMinimized");
			auctionQueue.auctionUpcomingButton = OrderButton(auctionQueue.gameObject, "AuctionUpcoming");
			return main;
		}

		static void HqPanel(GameObject parent)
		{
			HUDHqPanel hq = Scenes.Add<HUDHqPanel>(parent, "HQ");
			GameObject go = hq.gameObject;
			hq.textHqType = Scenes.Add<Text>(go, "Type");
			hq.textHqLevel = Scenes.Add<Text>(go, "Level");
			hq.textHqNextUpgrade = Scenes.Add<Text>(go, "NextUpgrade");
			hq.imagesProgress = new Image[4];	// one per upgrade past the first of the 5 levels
			// The children are named Progress0 to Progress3, the same as their index in the array.
			for (int i = 0; i < hq.imagesProgress.Length; i++) hq.imagesProgress[i] = Scenes.Add<Image>(go, "Progress" + i);
			hq.hqIcon = Scenes.Add<Image>(go, "Icon");
			// The material component sits on the icon's own object, beside its Image.
			hq.hqIcon.gameObject.AddComponent<IxretecUIMaterial>();
			hq.buttonUpgradeHq = Scenes.Button(go, "Upgrade");
			hq.buttonClaimPlot = Scenes.Button(go, "ClaimPlot");
			hq.textClaims = Scenes.Add<Text>(go, "Claims");
		}

		static void SelectedBuilding(GameObject parent)
		{
			HUDSelectedBuildingPanel panel = Scenes.Add<HUDSelectedBuildingPanel>(parent, "SelectedBuilding");
			GameObject go = panel.gameObject;
			// The CanvasGroup goes on the panel's own object, not on a child.
			go.AddComponent<CanvasGroup>();
			panel.imageSelectedBuilding = Scenes.Add<Image>(go, "Image");
			panel.textSelectedBuildingName = Scenes.Add<Text>(go, "Name");
			panel.prefabGenericActionButton = IconButton(Asset("ActionButton"));
			panel.stackGenericActionButtons = Scenes.Add(go, "Actions");
			panel.buttonContextualActionButton = Scenes.Button(go, "Contextual");
		}

		static HUDAuction Auction(GameObject parent)
		{
			HUDAuction auction = Scenes.Add<HUDAuction>(parent, "Auction");
			GameObject go = auction.gameObject;
			auction.auctionLabelText = Scenes.Add<IxretecText>(go, "Label");
			auction.auctionNameText = Scenes.Add<IxretecText>(go, "Name");
			auction.countdownText = Scenes.Add<IxretecText>(go, "Countdown");
			auction.descriptionText = Scenes.Add<IxretecText>(go, "Description");
			auction.winningAmountLabelText = Scenes.Add<IxretecText>(go, "WinningAmountLabel");
			auction.winningAmountText = Scenes.Add<IxretecText>(go, "WinningAmount");
			auction.winningPlayerLabelText = Scenes.Add<IxretecText>(go, "WinningPlayerLabel");
			auction.winningPlayerText = Scenes.Add<IxretecText>(go, "WinningPlayer");
			auction.minimizeButton = Scenes.Button(go, "Minimize");
			auction.findPlotButton = Scenes.Button(go, "FindPlot");
			auction.bidButton = Scenes.Button(go, "Bid");
			return auction;
		}

		// the tab bar and its flyouts (in HUDTab order); each flyout's subflyout is cloned under one shared parent
		static HUDTabWidget Tabs(GameObject parent, GameObject buildButton)
		{
			HUDTabWidget widget = Scenes.Add<HUDTabWidget>(parent, "Tabs");
			GameObject go = widget.gameObject;
			GameObject subflyouts = Scenes.Add(go, "Subflyouts");
			// The loop runs to widget.tabs.Length, so HUDTabWidget must already size that array.
			// Casting i to HUDTab puts the enum's name in the child's name: HUDTab.BUILD gives
			// "TabBUILD".
			for (int i = 0; i < widget.tabs.Length; i++)
			{
				widget.tabs[i] = Scenes.Add<ToggleControl>(go, "Tab" + (HUDTabWidget.HUDTab)i);
				// The label is created under each tab but not stored in any field.
				Scenes.Add<IxretecText>(widget.tabs[i].gameObject, "Label");
			}

			// Only the build flyout has this subflyout with a Buttons grid; the four order flyouts
			// get theirs from Special.
			GameObject buildSubflyout = Asset("BuildSubflyout");
			buildSubflyout.AddComponent<HUDSubFlyoutBuild>().gridButtons = UIPrefabs.Add(buildSubflyout, "Buttons");
			// Flyout returns the typed component, so the build flyout's button prefab can be set
			// in the same statement.
			Flyout<HUDFlyoutBuild>(widget, HUDTabWidget.HUDTab.BUILD, Asset("BuildRow"), buildSubflyout, subflyouts).buildButtonPrefab = buildButton;

			// One OrderQueue prefab, made once, is handed by Row to all four order rows.
			GameObject queue = Asset("OrderQueue");
			queue.AddComponent<HUDFlyoutRowOrderQueue>();

			HUDResearchRow research = Row<HUDResearchRow>("ResearchRow", queue);
			research.textResearchTitle = UIPrefabs.Add<IxretecText>(research.gameObject, "Title");
			research.textResearchStatus = UIPrefabs.Add<IxretecText>(research.gameObject, "Status");
			research.buttonResearch = ChildButton(research.gameObject, "Research");
			Flyout<HUDFlyoutResearch>(widget, HUDTabWidget.HUDTab.RESEARCH, research.gameObject, Special("Research"), subflyouts);

			HUDPatentRow patent = Row<HUDPatentRow>("PatentRow", queue);
			patent.textTitle = UIPrefabs.Add<IxretecText>(patent.gameObject, "Title");
			patent.textDescription = UIPrefabs.Add<IxretecText>(patent.gameObject, "Description");
			patent.buttonBuyPatent = ChildButton(patent.gameObject, "Buy");
			Flyout<HUDFlyoutPatents>(widget, HUDTabWidget.HUDTab.PATENTS, patent.gameObject, Special("Patents"), subflyouts);

			HUDEspionageRow espionage = Row<HUDEspionageRow>("EspionageRow", queue);
			espionage.buttonShortage = ChildButton(espionage.gameObject, "Shortage");
			espionage.buttonSurplus = ChildButton(espionage.gameObject, "Surplus");
			Flyout<HUDFlyoutEspionage>(widget, HUDTabWidget.HUDTab.ESPIONAGE, espionage.gameObject, Special("Espionage"), subflyouts);

			HUDOffworldRow offworld = Row<HUDOffworldRow>("OffworldRow", queue);
			offworld.textOffworldPrice = UIPrefabs.Add<IxretecText>(offworld.gameObject, "Price");
			offworld.textOffworldProfit = UIPrefabs.Add<IxretecText>(offworld.gameObject, "Profit");
			offworld.buttonLaunch = ChildButton(offworld.gameObject, "Launch");
			Flyout<HUDFlyoutOffworld>(widget, HUDTabWidget.HUDTab.OFFWORLD, offworld.gameObject, Special("Offworld"), subflyouts);
			return widget;
		}

		/// <summary>
		/// Adds the flyout to the tab bar and stores its object at the tab's index in
		/// widget.flyouts, so that array needs a slot for each tab passed here. The row and
		/// subflyout are prefabs; subflyouts is the single scene object shared by every flyout.
		/// </summary>
		static T Flyout<T>(HUDTabWidget widget, HUDTabWidget.HUDTab tab, GameObject row, GameObject subflyout, GameObject subflyouts) where T : HUDFlyoutBase
		{
			// The object is named after the tab: HUDTab.RESEARCH gives "RESEARCHFlyout".
			T flyout = Scenes.Add<T>(widget.gameObject, tab + "Flyout");
			widget.flyouts[(int)tab] = flyout.gameObject;
			flyout.mRowPrefab = row;
			flyout.mSubflyoutPrefab = subflyout;
			flyout.mParentSubflyout = subflyouts;
			return flyout;
		}

		// the subflyout of an order flyout: the special building that takes its orders
		static GameObject Special(string name)
		{
			// The prefab is named from the argument: Special("Patents") makes "PatentsSubflyout".
			GameObject go = Asset(name + "Subflyout");
			HUDSubFlyoutSpecial special = go.AddComponent<HUDSubFlyoutSpecial>();
			special.textTitle = UIPrefabs.Add<IxretecText>(go, "Title");
			special.textNumOwned = UIPrefabs.Add<IxretecText>(go, "NumOwned");
			// The Construct child becomes an icon button; GetComponent then fetches the TextButton
			// that IconButton's UIPrefabs.Button call returned for it.
			special.buttonConstruct = IconButton(UIPrefabs.Add(go, "Construct")).GetComponent<TextButton>();
			return go;
		}

		static T Row<T>(string name, GameObject queue) where T : HUDFlyoutOrderRow
		{
			// Each row is a new prefab root with its row component added; queue is the shared
			// OrderQueue prefab.
			T row = Asset(name).AddComponent<T>();
			row.rowOrderQueuePrefab = queue;
			return row;
		}

		static GameObject ResourceRow(GameObject buildButton)
		{
			GameObject go = Asset("ResourceRow");
			HUDResourceRow row = go.AddComponent<HUDResourceRow>();
			row.imageResourceIcon = UIPrefabs.Add<Image>(go, "Icon");
			row.textRate = UIPrefabs.Add<IxretecText>(go, "Rate");
			row.textPrice = UIPrefabs.Add<IxretecText>(go, "Price");
			row.textQuantityLabelOnly = UIPrefabs.Add<IxretecText>(go, "Quantity");
			row.buySellWidget = UIPrefabs.Add(go, "BuySell");
			// The quantity text and both buttons sit under the BuySell child, not the row root.
			row.textBuySellQuantity = UIPrefabs.Add<IxretecText>(row.buySellWidget, "Quantity");
			row.buttonSell = ChildButton(row.buySellWidget, "Sell");
			row.buttonBuy = ChildButton(row.buySellWidget, "Buy");
			// Pointer adds its own Pointer child to the row prefab.
			row.pointerNotification = Pointer(go);
			row.animatorPriceArrowUp = UIPrefabs.Add<Animator>(go, "PriceUp");
			row.animatorPriceArrowDown = UIPrefabs.Add<Animator>(go, "PriceDown");
			row.buttonShowBuildingList = ChildButton(go, "ShowBuildings");
			// This is the shared build-button prefab from MainScreen; the row clones it into
			// stackBuildButtons.
			row.prefabBuildButton = buildButton;
			row.stackBuildButtons = UIPrefabs.Add(go, "BuildButtons");
			return go;
		}

		static void PlayerList(GameObject parent)
		{
			HUDPlayerListController list = Scenes.Add<HUDPlayerListController>(parent, "PlayerList");
			// With no art in this scene, the empty-tick colour is set in code.
			list.colorEmptyStockTick = Color.grey;

			list.prefabTeamListing = Asset("TeamListing");
			// The team listing prefab holds only its name text.
			list.prefabTeamListing.AddComponent<HUDTeamListing>().textTeamName = UIPrefabs.Add<IxretecText>(list.prefabTeamListing, "Name");

			HUDPlayerListing player = Asset("PlayerListing").AddComponent<HUDPlayerListing>();
			GameObject go = player.gameObject;
			player.iconHQ = UIPrefabs.Add<Image>(go, "HQ");
			player.textPlayerLevel = UIPrefabs.Add<IxretecText>(go, "Level");
			player.textPlayerName = UIPrefabs.Add<IxretecText>(go, "Name");
			player.textStockPrice = UIPrefabs.Add<IxretecText>(go, "StockPrice");
			player.stackBuildingIcons = UIPrefabs.Add(go, "BuildingIcons");
			player.stackStockTicks = UIPrefabs.Add(go, "StockTicks");
			player.wrapperBoughtPlayers = UIPrefabs.Add(go, "BoughtPlayers");
			// Stack is nested inside the BoughtPlayers wrapper, so the wrapper and the stack are
			// separate fields.
			player.stackBoughtPlayers = UIPrefabs.Add(player.wrapperBoughtPlayers, "Stack");
			player.stockInfo = UIPrefabs.Add<HUDPlayerListingStockInfo>(go, "StockInfo");
			player.buttonSelectHQ = ChildButton(go, "SelectHQ");
			player.buttonSell = ChildButton(go, "Sell");
			player.buttonBuy = ChildButton(go, "Buy");
			player.pointerNotification = Pointer(go);
			// The listing is stored only after all its parts are filled; as the field holds the
			// same object, the order does not change the result.
			list.prefabPlayerListing = go;

			HUDBoughtPlayerListing bought = Asset("BoughtPlayerListing").AddComponent<HUDBoughtPlayerListing>();
			bought.iconHQ = UIPrefabs.Add<Image>(bought.gameObject, "HQ");
			bought.textHQLevel = UIPrefabs.Add<IxretecText>(bought.gameObject, "Level");
			bought.textPlayerName = UIPrefabs.Add<IxretecText>(bought.gameObject, "Name");
			bought.buttonHq = ChildButton(bought.gameObject, "HQ");
			bought.buttonHqUpgrade = ChildButton(bought.gameObject, "Upgrade");
			list.prefabBoughtPlayerListing = bought.gameObject;

			list.prefabStockTick = Asset("StockTick");
			// A stock tick is a bare prefab root carrying only an Image.
			list.prefabStockTick.AddComponent<Image>();
			SpecialBuildingIcon icon = Asset("SpecialBuildingIcon").AddComponent<SpecialBuildingIcon>();
			icon.imageIcon = UIPrefabs.Add<Image>(icon.gameObject, "Icon");
			icon.textNumBuildings = UIPrefabs.Add<IxretecText>(icon.gameObject, "Count");
			list.prefabSpecialBuildingIcon = icon.gameObject;
		}

		// the arrow that points out a notification beside a row; its animator plays Enter/Exit
		static HUDNotificationArrowPointer Pointer(GameObject asset)
		{
			GameObject go = UIPrefabs.Add(asset, "Pointer");
			// The Animator sits on the same object as the pointer component.
			go.AddComponent<Animator>();
			HUDNotificationArrowPointer pointer = go.AddComponent<HUDNotificationArrowPointer>();
			// Title, description and icon are children of Container, not of the Pointer object.
			pointer.parentContainer = UIPrefabs.Add(go, "Container");
			pointer.textPointerTitle = UIPrefabs.Add<Text>(pointer.parentContainer, "Title");
			pointer.textPointerDesc = UIPrefabs.Add<Text>(pointer.parentContainer, "Description");
			pointer.imagePointerIcon = UIPrefabs.Add<Image>(pointer.parentContainer, "Icon");
			return pointer;
		}

		// an order button in the scene (the auction queue's)
		static HUDFlyoutOrderButton OrderButton(GameObject parent, string name)
		{
			// Each part goes through Scenes rather than UIPrefabs, because the button lives in the
			// scene and is not cloned from a prefab.
			HUDFlyoutOrderButton button = Scenes.Add<HUDFlyoutOrderButton>(parent, name);
			button.label = Scenes.Add<IxretecText>(button.gameObject, "Label");
			button.icon = Scenes.Add<Image>(button.gameObject, "Icon");
			button.queueText = Scenes.Add<IxretecText>(button.gameObject, "Queue");
			button.percentImage = Scenes.Add<Image>(button.gameObject, "Percent");
			return button;
		}

		// a prefab root
		static GameObject Asset(string name)
		{
			// Every prefab root in this file is made here, so each one gets a RectTransform for
			// its UI parts to hang under.
			GameObject go = EngineLoop.CreatePrefab(name);
			go.AddComponent<RectTransform>();
			return go;
		}

		static TextButton ChildButton(GameObject asset, string name)
		{
			// Makes a new named child under the prefab and returns the TextButton that
			// UIPrefabs.Button gives for it.
			return UIPrefabs.Button<TextButton>(UIPrefabs.Add(asset, name));
		}

		// a button showing an icon (buildings, black market items, inventory slots, actions)
		static GameObject IconButton(GameObject go)
		{
			// Unlike ChildButton, this works on the object passed in and adds only an Icon image
			// under it. The image is set as the button's icon, and the object is returned so
			// callers can store it as a prefab or take a component from it.
			UIPrefabs.Button<TextButton>(go).icon = UIPrefabs.Add<Image>(go, "Icon");
			return go;
		}
	}
}
