/*
 * Builds the display data for the campaign screens: the main campaign view with its corporations,
 * funds, perk buttons and mission details, the tooltips for that view, the turn-results view, and
 * the campaign start screen. Each public getter reads campaign state through the global AppMain
 * and the game info tables, turns text keys into display strings with TextHelpers, and writes into
 * data objects that are created once in the constructor and reused on every call. Each button or
 * entry carries action info built from a CampaignUIItem or CampaignUIStartItem and up to two ids.
 * The tooltip code reads that same item and id pair back from the listener's highlighted element
 * to choose what to describe. The listener passed to the constructor decides which getters can
 * run: the main-screen getters use listener, and the start-screen getters use startScreenListener.
 */
using LansaNix.Binding;
using OffworldInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Inherits from TextHelpers, so the unqualified TEXT(...) calls in getMission and getPlayerTooltip
/// resolve to the inherited helper.
/// </summary>
public class CampaignInfoBuilder : TextHelpers
{
	/// <summary>
	/// Cached from AppMain.gApp at construction; every campaign query goes through APP.Campaign.
	/// </summary>
	private AppMain APP;
	/// <summary>
	/// Cached once at construction. The start-screen methods use this field, while the main-screen
	/// methods call APP.infos() each time.
	/// </summary>
	private IInfos infos;
	/// <summary>
	/// Set only by the CampaignScreenListener constructor and null otherwise; getData,
	/// getMouseoverData, getResultsData and every tooltip read it.
	/// </summary>
	private CampaignScreenListener listener;
	/// <summary>
	/// Created once and refilled by getData, so callers get the same instance back each time and
	/// its contents change on the next call.
	/// </summary>
	private CampaignUIData mData;
	/// <summary>
	/// Reused across getResultsData calls in the same way as mData.
	/// </summary>
	private CampaignUIResultsData mResultsData;
	/// <summary>
	/// Reused across getMouseoverData calls; both of its fields are replaced on each call.
	/// </summary>
	private CampaignUIMouseoverData mMouseoverData;
	/// <summary>
	/// Set only by the CampaignStartScreenListener constructor and null otherwise; only the
	/// campaign-start getters read it.
	/// </summary>
	private CampaignStartScreenListener startScreenListener;
	/// <summary>
	/// Reused across getCampaignStartData calls, so any field not rewritten on a call keeps its
	/// value from the previous call.
	/// </summary>
	private CampaignUIStartData startData;

	/// <summary>
	/// Main-screen constructor; leaves startScreenListener null.
	/// </summary>
	public CampaignInfoBuilder( CampaignScreenListener listener )
		: this( listener, null )
	{ }

	/// <summary>
	/// Start-screen constructor; leaves listener null.
	/// </summary>
	public CampaignInfoBuilder( CampaignStartScreenListener listener )
		: this( null, listener )
	{ }

	/// <summary>
	/// Both public constructors chain here. The buttons created here are later refilled with
	/// set(...) rather than replaced, so they must exist before the first getter runs.
	/// </summary>
	private CampaignInfoBuilder( CampaignScreenListener listener, CampaignStartScreenListener startListener )
	{
		APP = AppMain.gApp;

		infos = APP.infos();

		this.listener = listener;
		this.startScreenListener = startListener;

		// The corps list is created once; updatePlayers clears and refills it on each getData
		// call.
		mData = new CampaignUIData();
		mData.corps = new List<CampaignUICorpData>();
		mData.buttonStart = new UIButton();
		mData.buttonResults = new UIButton();
		mData.buttonExit = new UIButton();
		mData.buttonLog = new UIButton();

		mResultsData = new CampaignUIResultsData();
		mResultsData.buttonBack = new UIButton();
		mResultsData.buttonNext = new UIButton();
		mResultsData.buttonContinue = new UIButton();

		mMouseoverData = new CampaignUIMouseoverData();

		startData = new CampaignUIStartData();
	}

	/// <summary>
	/// Refreshes the whole main-screen model in order: static labels, phase line, money rows,
	/// buttons, then the perk, upgrade and player sections, and finally the selected mission.
	/// </summary>
	public CampaignUIData getData()
	{
		mData.strStockPriceLabel = TextHelpers.TEXT( "TEXT_CAMPAIGN_STOCK_PRICE" );
		mData.strCorporationLabel = TextHelpers.TEXT( "TEXT_CAMPAIGN_CORPORATION" );

		// Shows the turn 1-based: a getTurn() of 0 displays as turn 1.
		string turn = TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN", TextExtensions.ToText( APP.Campaign.getTurn() + 1 ) );
		// The phase label has an empty label part; its data is the phase name followed by the turn
		// in parentheses, and it tags itself GAME_PHASE so getTooltip can describe the phase.
		mData.phase = new UILabelAndData( string.Empty, GetCampaignPhaseString() + " (" + turn + ")", GuiUtils.buildActionInfo( (int)CampaignUIItem.GAME_PHASE, 0, 0 ) );

		// Income is calculated for the human corporation only, and the sign flag is passed to
		// makeMoney for it.
		int income = APP.Campaign.calculateIncome( CorporationType.HUMAN );

		List<UILabelAndData> labelAndDataList = new List<UILabelAndData>();
		UILabelAndData data = new UILabelAndData( TextHelpers.TEXT( "TEXT_CAMPAIGN_FUNDS" ), Utils.makeMoney( APP.Campaign.getHuman().miMoney ), GuiUtils.buildActionInfo( (int)CampaignUIItem.DATA_FUNDS, 0, 0 ) );
		UILabelAndData dataDebt = new UILabelAndData( TextHelpers.TEXT( "TEXT_CAMPAIGN_DEBT" ), Utils.makeMoney( APP.Campaign.getHuman().miDebt ), GuiUtils.buildActionInfo( (int)CampaignUIItem.DATA_DEBT, 0, 0 ) );
		UILabelAndData dataIncome = new UILabelAndData( TextHelpers.TEXT( "TEXT_CAMPAIGN_INCOME" ), Utils.makeMoney( income, true ), GuiUtils.buildActionInfo( (int)CampaignUIItem.DATA_INCOME, 0, 0 ) );
		labelAndDataList.Add( data );
		labelAndDataList.Add( dataDebt );
		labelAndDataList.Add( dataIncome );
		mData.labelAndDataList = labelAndDataList;

		// Mission is treated as full only when a level is selected and canStartMission refuses the
		// human for it. With no selection (NONE), the button keeps its normal label and is not
		// disabled.
		bool missionFull = listener.getSelection() != LevelType.NONE && !APP.Campaign.canStartMission( listener.getSelection(), CorporationType.HUMAN, true );

		// The last argument is a style state string; "disabled" greys out the button, and null
		// leaves it active.
		mData.buttonStart.set( missionFull ? TextHelpers.TEXT( "TEXT_CAMPAIGN_MISSION_FULL" ) : TextHelpers.TEXT( "TEXT_CAMPAIGN_START_MISSION" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.START, 0, 0 ), missionFull ? "disabled" : null );
		mData.buttonExit.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_EXIT" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.EXIT, 0, 0 ), null );
		// Results stays hidden while getTurn() is 0, the same condition under which
		// getResultsTooltip adds its blocking text.
		mData.buttonResults.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_RESULTS" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.RESULTS, 0, 0 ), APP.Campaign.getTurn() > 0 ? null : "hidden" );
		mData.buttonLog.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_LOG" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.LOG, 0, 0 ), null );
		mData.buttonRotateLeft.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_ROTATE_LEFT" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.ROTATE_LEFT, 0, 0 ), null );
		mData.buttonRotateRight.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_ROTATE_RIGHT" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.ROTATE_RIGHT, 0, 0 ), null );

		// These fill mData.purchasablePerks, mData.upgrades and mData.corps in place; they read
		// the listener's current purchase state, so they must run on every refresh.
		updatePurchasablePerks();
		updateUpgrades();
		updatePlayers();

		// Resolved through getMission; when the selection is NONE, this yields a mission whose
		// name is null.
		mData.selectedMission = getMission( listener.getSelection() );

		return mData;
	}

	/// <summary>
	/// Maps the campaign state to its phase label. Any state not listed triggers
	/// MAssert.Unimplemented and then returns the literal "Error".
	/// </summary>
	private string GetCampaignPhaseString()
	{
		switch( APP.Campaign.getCampaignState() )
		{
			case CampaignState.GROWTH_ROUND:
				return TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_GROWTH_ROUND" );
			case CampaignState.ELIMINATION_ROUND:
				return TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_ELIMINATION_ROUND" );
			case CampaignState.FINAL_ROUND:
				return TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_FINAL_ROUND" );
			case CampaignState.LOST:
				return TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_LOST" );
			case CampaignState.WON:
				return TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_WON" );
		}
		MAssert.Unimplemented();
		return "Error";
	}

	/// <summary>
	/// Builds hover data from the listener's highlighted level and highlighted UI element;
	/// getTooltip does the per-element work.
	/// </summary>
	public CampaignUIMouseoverData getMouseoverData()
	{
		mMouseoverData.highlightedMission = getMission( listener.getHighlighted() );
		mMouseoverData.highlight = getTooltip();

		return mMouseoverData;
	}


	/// <summary>
	/// Builds the labor-pool buttons, one per entry in listener.mPurchasablePerks that has a
	/// building class; entries without one get no button.
	/// </summary>
	void updatePurchasablePerks()
	{
		mData.purchasablePerks.label = TextHelpers.TEXT( "TEXT_CAMPAIGN_LABOR_POOL" );

		List<UIButton> buttons = new List<UIButton>();
		int index = 0;
		// index is the position in listener.mPurchasablePerks. It is encoded into each button's
		// action so getPurchasablePerkTooltip can look up the same entry.
		foreach( var perkData in listener.mPurchasablePerks )
		{
			PerkType perk = perkData.mPerk;
			BuildingClassType buildingClass = APP.infos().perk( perk ).meBuildingClassLevel;
			if( buildingClass != BuildingClassType.NONE )
			{
				bool purchased = perkData.mPurchased;

				// The state is "disabled" once purchased, "CantAfford" when cost exceeds funds,
				// and otherwise null. For example, cost 500 with 400 money gives CantAfford, while
				// cost 500 with 500 money stays active, which matches the >= test in the tooltip.
				string disabled = purchased ? "disabled" : (APP.Campaign.getPerkCost( perk ) > APP.Campaign.getHuman().miMoney ? "CantAfford" : null);

				buttons.Add( new UIButton( Utils.makeMoney( APP.Campaign.getPerkCost( perk ) ), APP.infos().buildingClass( buildingClass ).mzImage,
				   GuiUtils.buildActionInfo( (int)CampaignUIItem.PURCHASE_PERK, index, 0 ), disabled ) );

			}
			// Incremented for skipped entries too, so encoded indexes stay equal to list positions
			// even when some perks have no button.
			index++;
		}
		mData.purchasablePerks.buttons = buttons;
	}

	/// <summary>
	/// Builds the upgrade grid. Perks are grouped into rows by miScreenRow / 10, each row gets a
	/// heading, and each button shows how many of that perk the human owns.
	/// </summary>
	void updateUpgrades()
	{
		List<PerkType> perks = new List<PerkType>();
		foreach( var pi in APP.infos().perks() )
		{
			// A miScreenRow of 0 excludes a perk from the grid. Negative values pass this filter
			// but are skipped in the loop below.
			if( pi.miScreenRow != 0 )
				perks.Add( pi.meType );
		}

		//sort by row
		perks.Sort(
			delegate( PerkType a, PerkType b )
			{
				// Sorts ascending by miScreenRow, so perks arrive grouped by row number. This lets
				// the loop below open each row only once.
				return APP.infos().perk( a ).miScreenRow.CompareTo( APP.infos().perk( b ).miScreenRow );
			} );

		List<CampaignUIUpgradeRowData> rows = new List<CampaignUIUpgradeRowData>();

		// Holds the highest row number opened so far. Starting at -1 lets row 0 open on its first
		// perk.
		int row = -1;
		foreach( var perk in perks )
		{
			var perkInfo = APP.infos().perk( perk );

			// Negative rows are left out of the grid; getPlayerTooltip lists these perks under the
			// bonus-perk heading instead.
			if( perkInfo.miScreenRow < 0 )
				continue;

			BuildingClassType buildingClass = APP.infos().perk( perk ).meBuildingClassLevel;
			if( buildingClass != BuildingClassType.NONE )
			{
				// For example, miScreenRow 23 gives row 2 (mines heading), and 5 gives row 0
				// (power). Row numbers above 4 get a null heading.
				int rowNumber = perkInfo.miScreenRow / 10;
				// Opens a row only when the row number rises. Thanks to the sort, each row number
				// is added at most once.
				if( rowNumber > row )
				{
					//add the new row
					row = rowNumber;

					string rowText = null;
					switch( rowNumber )
					{
						case 0: { rowText = TextHelpers.TEXT( "TEXT_CAMPAIGN_POWER" ); break; }
						case 1: { rowText = TextHelpers.TEXT( "TEXT_CAMPAIGN_LIFE_SUPPORT" ); break; }
						case 2: { rowText = TextHelpers.TEXT( "TEXT_CAMPAIGN_MINES" ); break; }
						case 3: { rowText = TextHelpers.TEXT( "TEXT_CAMPAIGN_FACTORIES" ); break; }
						case 4: { rowText = TextHelpers.TEXT( "TEXT_CAMPAIGN_ADVANCED" ); break; }
					}

					rows.Add( new CampaignUIUpgradeRowData( rowText, new List<UIButton>() ) );
				}


				// rows is indexed by rowNumber, so this holds only when the row numbers have no
				// gaps. For example, with rows 0 and 1 present, a first perk in row 3 adds a third
				// row, but 3 < 3 fails and its button is not added.
				if( rowNumber < rows.Count )
				{
					// purchasable is the listener's owned count, and purchased is its count bought
					// for this perk; the label and state below are built from these.
					int purchasable = listener.getNumPerksOwned( perk );
					int purchased = listener.getNumPerksPurchased( perk );

					string label = null;
					// The label is the owned count, with "+" appended when isPerkHirinig is true
					// for the perk; an owned count of 0 leaves the label null.
					if( purchasable > 0 )
					{
						label = purchasable.ToString();
						if( listener.isPerkHirinig( perk ) )
							label += "+";
					}

					// The state is "purchased" if any were bought, otherwise null if any are
					// owned, otherwise "disabled".
					string disabled = purchased > 0 ? "purchased" : (purchasable > 0 ? null : "disabled");

					// Unlike the labor-pool buttons, the action id here is the PerkType itself,
					// which getTooltip casts back for getPurchasedPerkTooltip.
					rows[rowNumber].buttons.Add( new UIButton( label, APP.infos().buildingClass( buildingClass ).mzImage,
					   GuiUtils.buildActionInfo( (int)CampaignUIItem.PURCHASED_PERK, (int)perk, 0 ), disabled ) );
				}
			}
		}

		mData.upgrades.rows = rows;
	}

	/// <summary>
	/// Rebuilds the corporation list sorted by miRank ascending. It clears the list first so
	/// repeated getData calls don't append duplicates.
	/// </summary>
	void updatePlayers()
	{
		mData.corps.Clear();

		List<Corporation> sorted = new List<Corporation>();
		sorted.AddRange( APP.Campaign.getCorporations() );
		sorted.Sort( (a, b) => a.miRank.CompareTo( b.miRank ) );
		foreach( var corp in sorted )
		{
			string name = corp.mzName;
			// Eliminated corporations show their name through the eliminated-name text template
			// instead of plain.
			if( corp.mbDead )
				name = TextHelpers.TEXT( "TEXT_CAMPAIGN_ELIMINATED_NAME", TextExtensions.ToText( name ) );

			var corpPerks = new List<CampaignUICorpPerkData>();

			foreach( var perkInfo in APP.infos().perks() )
			{
				var perk = perkInfo.meType;
				int perkCount = corp.getPerkCount( perk );
				if( perkCount > 0 )
				{
					// Only owned perks with miScreenRow <= 0 become icons. The action carries the
					// perk's miType and the corporation id, which getTooltip passes to
					// getPerkTooltip.
					if( perkInfo.miScreenRow <= 0 )
					{
						corpPerks.Add( new CampaignUICorpPerkData( perkInfo.mzIcon, GuiUtils.buildActionInfo( (int)CampaignUIItem.PERK, perkInfo.miType, (int)corp.meID ) ) );
					}
				}
			}

			// The share column uses the formatted result of calculateSharePrice, the same value
			// shown per share in getPlayerTooltip.
			mData.corps.Add( new CampaignUICorpData( Utils.getShareString( APP.Campaign.calculateSharePrice( corp ) ), name, GuiUtils.buildActionInfo( (int)CampaignUIItem.PLAYER, (int)corp.meID, 0 ), corpPerks ) );
		}
	}

	/// <summary>
	/// Builds the name and body text for one level. The body depends on the level state: OPENED
	/// shows the setup, CLOSED shows the outcome, and any other state leaves the text empty.
	/// </summary>
	CampaignUIMissionData getMission( LevelType level )
	{
		CampaignUIMissionData mission = new CampaignUIMissionData();

		if( level != LevelType.NONE )
		{
			var levelInfo = APP.infos().level( level );

			string name = TEXT( levelInfo.meName );
			// When the level has an event, its name is appended in parentheses after the level
			// name.
			if( APP.Campaign.getLevelEvent( level ) != EventLevelType.NONE )
			{
				name += " (" + TEXT( APP.infos().eventLevel( APP.Campaign.getLevelEvent( level ) ).meName ) + ")";
			}
			mission.name = name;
			string text = string.Empty;
			// For an open level the text is built in this order: the level perk line, the map
			// parameters, the black markets, then the assigned players.
			if( APP.Campaign.getLevelState( level ) == LevelState.OPENED )
			{
				PerkType perk = APP.Campaign.getLevelPerk( level );
				if( perk != PerkType.NONE )
				{
					// A perk with miLevelTime 0 uses the plain perk line; otherwise the timed
					// variant also shows miLevelTime.
					if( APP.infos().perk( perk ).miLevelTime == 0 )
						text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK", TextExtensions.ToText( APP.infos().perk( perk ).meName ) ) );
					else
						text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_TIME", TextExtensions.ToText( APP.infos().perk( perk ).meName ),
							TextExtensions.ToText( APP.infos().perk( perk ).miLevelTime ) ) );

					text = Utils.addNewLineBR( text );
				}

				// Collects every corporation whose meCurrentLevel is this level; they are listed
				// at the end.
				var players = new List<string>();
				foreach( var corp in APP.Campaign.getCorporations() )
				{
					if( corp.meCurrentLevel == level )
						players.Add( corp.mzName );
				}

				var mapSizeInfo = APP.infos().mapSize( levelInfo.meMapSize );
				var terrainInfo = APP.infos().terrainClass( levelInfo.meTerrainClass );
				var latitudeInfo = APP.infos().latitude( levelInfo.meLatitude );
				var resourceInfo = APP.infos().resourcePresence( APP.Campaign.getLevelResourcePresence( level ) );

				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_MAP_SIZE", TextExtensions.ToText( mapSizeInfo.meName ) ) );
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TERRAIN", TextExtensions.ToText( terrainInfo.meName ) ) );
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_LATITUDE", TextExtensions.ToText( latitudeInfo.meName ) ) );
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_RESOURCE_LEVEL", TextExtensions.ToText( resourceInfo.meName ) ) );
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_BLACK_MARKET" ) );
				// Joins matching black markets with ", " after the black-market heading line. The
				// first flag prevents a leading separator, so two markets give "A, B".
				bool first = true;
				foreach( var markInfo in APP.infos().blackMarkets() )
				{
					if( APP.Campaign.isLevelBlackMarket( level, markInfo.meType ) )
					{
						if( !first )
							text += ", ";
						text += TextHelpers.TEXT( markInfo.meName );
						first = false;
					}
				}

				// The assigned-players section appears only when at least one corporation is on
				// this level.
				if( players.Count > 0 )
				{
					text = Utils.addNewLineBR( text );
					text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_ASSIGNED_PLAYERS" ) );
					foreach( var player in players )
					{
						text = Utils.addLineToListBR( text, "- " + player );
					}
				}
			}
			else if( APP.Campaign.getLevelState( level ) == LevelState.CLOSED )
			{
				// For a closed level, shows the winner's name and the level income passed to
				// makeMoney with the sign flag.
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_LEVEL_WINNER", TextExtensions.ToText( APP.Campaign.getCorporation( APP.Campaign.getLevelWinner( level ) ).mzName ) ) );
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_LEVEL_INCOME", TextExtensions.ToText( Utils.makeMoney( APP.Campaign.getLevelIncome( level ), true ) ) ) );

				// Only corporations with positive income on this level appear. Each shows its
				// name, its mdiLevelColonyShares entry for the level, and that income.
				string[] shares = APP.Campaign.getCorporations().Where( c => APP.Campaign.getLevelCorporationIncome( level, c.meID ) > 0 ).Select( c =>
				{
					return TextHelpers.TEXT( "TEXT_CAMPAIGN_NAME_LEVEL_SHARE", TextExtensions.ToText( c.mzName ), TextExtensions.ToText( c.mdiLevelColonyShares[level] ), TextExtensions.ToText( Utils.makeMoney( APP.Campaign.getLevelCorporationIncome( level, c.meID ), true ) ) );
				} ).ToArray();
				
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_HQS" ) );
				foreach( var share in shares )
				{
					text = Utils.addLineToListBR( text, "- " + share );
				}
			}

			mission.text = text;
		}
		else
			mission.name = null;

		return mission;
	}

	/// <summary>
	/// Dispatches on the listener's highlighted element. Items that only break (LOG, FUNDS, INCOME,
	/// SCORE and any unlisted item) return the blank info created above.
	/// </summary>
	UIObjectCostInfo getTooltip()
	{
		UIObjectCostInfo info = new UIObjectCostInfo();

		CampaignUIItem item;
		int id, id2;
		// id and id2 mean whatever the matching buildActionInfo call encoded: a list index for
		// PURCHASE_PERK, a PerkType for PURCHASED_PERK, a corporation for PLAYER, and a perk plus
		// corporation for PERK.
		listener.getHighlighted( out item, out id, out id2 );

		switch( item )
		{
			case CampaignUIItem.EXIT:
				return getExitTooltip();
			case CampaignUIItem.START:
				return getStartTooltip();
			case CampaignUIItem.RESULTS:
				return getResultsTooltip();
			case CampaignUIItem.LOG:
				break;
			case CampaignUIItem.PURCHASE_PERK:
				return getPurchasablePerkTooltip( id );
			case CampaignUIItem.PURCHASED_PERK:
				return getPurchasedPerkTooltip( (PerkType)id );
			case CampaignUIItem.FUNDS:
				break;
			case CampaignUIItem.INCOME:
				break;
			case CampaignUIItem.SCORE:
				break;
			case CampaignUIItem.PLAYER:
				return getPlayerTooltip( (CorporationType)id );
			case CampaignUIItem.PERK:
				return getPerkTooltip( (PerkType)id, (CorporationType)id2 );
			case CampaignUIItem.ROTATE_LEFT:
			case CampaignUIItem.ROTATE_RIGHT:
				return getArrowTooltip( item == CampaignUIItem.ROTATE_LEFT );
			case CampaignUIItem.GAME_PHASE:
				// The title reuses the phase label. In LOST or WON no description is set before
				// the newline and price lines are appended.
				info.title = GetCampaignPhaseString();
				if( APP.Campaign.getCampaignState() == CampaignState.GROWTH_ROUND )
				{
					info.description = TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_GROWTH_ROUND_TT_DESC" );
				}
				else if( APP.Campaign.getCampaignState() == CampaignState.ELIMINATION_ROUND )
				{
					info.description = TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_ELIMINATION_ROUND_TT_DESC" );
				}
				else if( APP.Campaign.getCampaignState() == CampaignState.FINAL_ROUND )
				{
					info.description = TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_FINAL_ROUND_TT_DESC" );
				}

				info.description = Utils.addNewLineBR( info.description );

				// Adds one line per resource: its name, the campaign price, and the offworld price
				// in parentheses, both without the sign flag.
				foreach( var resourceInfo in APP.infos().resources() )
				{
					info.description = Utils.addLineToListBR( info.description, TextHelpers.TEXT( resourceInfo.meName )
						+ " " + Utils.makeMoney( APP.Campaign.getResourcePrice( resourceInfo.meType ), false )
						+ " (" + Utils.makeMoney( APP.Campaign.getResourcePriceOffworld( resourceInfo.meType ), false ) + ")" );
				}

				info.description = Utils.addNewLineBR( info.description );


				info.description = Utils.addLineToListBR( info.description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PHASE_OFFWORLD_PRICES" ) );
				break;

			case CampaignUIItem.DATA_DEBT:
				info.title = TextHelpers.TEXT( "TEXT_CAMPAIGN_DEBT" );
				info.description = string.Empty;
				break;
			case CampaignUIItem.DATA_FUNDS:
				info.title = TextHelpers.TEXT( "TEXT_CAMPAIGN_FUNDS" );
				info.description = string.Empty;
				break;
			case CampaignUIItem.DATA_INCOME:
				info.title = TextHelpers.TEXT( "TEXT_CAMPAIGN_INCOME" );
				info.description = string.Empty;

				// For the human, lists each level with positive income. For each level with no
				// winner yet, it also lists every adjacent level that has no winner, with the
				// fixed amount passed to makeMoney.
				foreach( var levelInfo in APP.infos().levels() )
				{
					int levelIncome = APP.Campaign.getLevelCorporationIncome( levelInfo.meType, CorporationType.HUMAN );
					if( levelIncome > 0 )
						info.description = Utils.addLineToListBR( info.description, TextHelpers.TEXT( levelInfo.meName ) + ": " + Utils.makeMoney( levelIncome, true ) );

					if( APP.Campaign.getLevelWinner( levelInfo.meType ) == CorporationType.NONE )
					{
						foreach( var checkInfo in APP.infos().levels() )
						{
							// Adjacency is read from each candidate's mabAdjacentLevel at the
							// outer level's miType index.
							if( checkInfo.mabAdjacentLevel[levelInfo.miType] && APP.Campaign.getLevelWinner( checkInfo.meType ) == CorporationType.NONE )
								info.description = Utils.addLineToListBR( info.description, TextHelpers.TEXT( "TEXT_CAMPAIGN_ADJACENT_TO", TextExtensions.ToText( checkInfo.meName ), TextExtensions.ToText( Utils.makeMoney( 50000, true ) ) ) );
						}
					}
				}
				break;
		}

		return info;
	}

	/// <summary>
	/// Fixed title and description; the exit button has no state-dependent text.
	/// </summary>
	UIObjectCostInfo getExitTooltip()
	{
		UIObjectCostInfo info = new UIObjectCostInfo( TextHelpers.TEXT( "TEXT_CAMPAIGN_EXIT" ), TextHelpers.TEXT( "TEXT_CAMPAIGN_EXIT_TT_DESC" ) );
		return info;
	}

	UIObjectCostInfo getStartTooltip()
	{
		// With a selected level, the description names it and there is no blocking text. With no
		// selection, the fail description and blocking text explain why Start can't be used.
		UIObjectCostInfo info = new UIObjectCostInfo( TextHelpers.TEXT( "TEXT_CAMPAIGN_START_MISSION_TT_TITLE" ), null );

		if( listener.getSelection() != LevelType.NONE )
		{
			var levelInfo = APP.infos().level( listener.getSelection() );
			info.description = TextHelpers.TEXT( "TEXT_CAMPAIGN_START_MISSION_TT_DESC", TextExtensions.ToText( levelInfo.meName ) );
			info.blockingText = null;
		}
		else
		{
			info.description = TextHelpers.TEXT( "TEXT_CAMPAIGN_START_FAIL_TT_DESC" );
			info.blockingText = TextHelpers.TEXT( "TEXT_CAMPAIGN_START_FAIL_TT_BLOCKING" );
		}
		return info;
	}

	UIObjectCostInfo getResultsTooltip()
	{
		UIObjectCostInfo info = new UIObjectCostInfo( TextHelpers.TEXT( "TEXT_CAMPAIGN_RESULTS" ), TextHelpers.TEXT( "TEXT_CAMPAIGN_RESULTS_TT_DESC" ) );

		// On turn 0 there are no turn results, so blocking text is shown, matching the hidden
		// Results button in getData.
		if( APP.Campaign.getTurn() == 0 )
			info.blockingText = TextHelpers.TEXT( "TEXT_CAMPAIGN_RESULTS_TT_BLOCKING" );

		return info;
	}

	/// <summary>
	/// index is the list position encoded by updatePurchasablePerks, used to read the same entry of
	/// listener.mPurchasablePerks.
	/// </summary>
	UIObjectCostInfo getPurchasablePerkTooltip( int index )
	{
		PerkType perk = listener.mPurchasablePerks[index].mPerk;
		var perkInfo = APP.infos().perk( perk );
		int cost = APP.Campaign.getPerkCost( perk );
		bool purchased = listener.mPurchasablePerks[index].mPurchased;
		// Uses >=, so funds equal to the cost count as affordable, the same boundary as the
		// CantAfford state.
		bool canAfford = APP.Campaign.getHuman().miMoney >= cost;


		string description = null;

		BuildingClassType buildingClass = perkInfo.meBuildingClassLevel;
		if( buildingClass != BuildingClassType.NONE )
		{
			if( !purchased )
			{
				description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_HIRE", TextExtensions.ToText( perkInfo.meName ) ) );

				// Outside the final round, shows the extra cost of hiring permanently, which is
				// getPerkCost(perk, true) minus the base cost; for example, 700 - 500 shows 200.
				// The text variant depends on whether the human already has a meHiringPerk.
				if( APP.Campaign.getCampaignState() != CampaignState.FINAL_ROUND )
				{
					int increasedCost = APP.Campaign.getPerkCost( perk, true ) - cost;
					if( APP.Campaign.getHuman().meHiringPerk == PerkType.NONE )
					{
						description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_HIRE_PERMANENT", TextExtensions.ToText( Utils.makeMoney( increasedCost ) ) ) );
					}
					else
					{
						description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_HIRE_PERMANENT_LIMIT", TextExtensions.ToText( Utils.makeMoney( increasedCost ) ) ) );
					}
				}
			}

			var buildingClassInfo = APP.infos().buildingClass( buildingClass );
			// With none owned, the text says the perk allows the building class. Otherwise it
			// describes owning another one, using the order variant when the class has an order
			// type or else the variant that includes CAMPAIGN_PERK_BUILDING_BONUS.
			if( APP.Campaign.getHuman().getPerkCount( perk ) == 0 )
			{
				description = Utils.addNewLineBR( description );
				description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_ALLOWS", TextExtensions.ToText( perkInfo.meName ), TextExtensions.ToText( buildingClassInfo.meName ) ) );
			}
			else
			{
				description = Utils.addNewLineBR( description );
				if( APP.infos().buildingClass( buildingClass ).meOrderType != OrderType.NONE )
					description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_ANOTHER_ORDER", TextExtensions.ToText( perkInfo.meName ), TextExtensions.ToText( buildingClassInfo.meName ) ) );
				else
					description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_ANOTHER", TextExtensions.ToText( perkInfo.meName ), TextExtensions.ToText( buildingClassInfo.meName ), TextExtensions.ToText( APP.infos().Globals.CAMPAIGN_PERK_BUILDING_BONUS ) ) );
			}
		}


		// The cost is flagged "NotAfford" when the perk is unaffordable or already purchased. The
		// blocking text is the hired message if purchased, otherwise the need-cost message if
		// unaffordable, otherwise null.
		return new UIObjectCostInfo( TextHelpers.TEXT( perkInfo.meName ), description )
		{
			totalCostTitle = TextHelpers.TEXT( "TEXT_CAMPAIGN_COST" ),
			totalCostValue = Utils.makeMoney( cost ),
			totalCostCanAfford = (canAfford && !purchased ? null : "NotAfford"),
			blockingText = purchased ? TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_HIRED" ) : (canAfford ? null : TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_NEED", TextExtensions.ToText( Utils.makeMoney( cost ) ) )),
		};
	}

	/// <summary>
	/// Describes an upgrade-grid perk by its building class. A perk with no building class returns
	/// info with a null title and description.
	/// </summary>
	UIObjectCostInfo getPurchasedPerkTooltip( PerkType ePerk )
	{
		UIObjectCostInfo info = new UIObjectCostInfo( null, null );

		InfoPerk perkInfo = APP.infos().perk( ePerk );

		BuildingClassType buildingClass = perkInfo.meBuildingClassLevel;
		if( buildingClass != BuildingClassType.NONE )
		{
			info.title = TextHelpers.TEXT( APP.infos().buildingClass( buildingClass ).meName );

			string description = null;
			int perkCount = APP.Campaign.getHuman().getPerkCount( ePerk );
			int perksPurchased = listener.getNumPerksPurchased( ePerk );
			if( perkCount > 0 )
			{
				// The return line appears only when the listener reports at least one bought this
				// screen, and always sits above the owned-count line.
				if( perksPurchased > 0 )
				{
					description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_RETURN", TextExtensions.ToText( perkInfo.meName ) ) );
					description = Utils.addNewLineBR( description );
				}
				description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_HAVE", TextExtensions.ToText( perkCount ), TextExtensions.ToText( perkInfo.meName ) ) );
				description = Utils.addNewLineBR( description );

				if( APP.infos().buildingClass( buildingClass ).meOrderType != OrderType.NONE )
					description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_ANOTHER2_ORDER", TextExtensions.ToText( perkInfo.meName ), TextExtensions.ToText( APP.infos().buildingClass( buildingClass ).meName ) ) );
				else
					description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_ANOTHER2", TextExtensions.ToText( perkInfo.meName ), TextExtensions.ToText( APP.infos().Globals.CAMPAIGN_PERK_BUILDING_BONUS ) ) );
			}
			else
			{
				description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_PERK_CANT_BUILD", TextExtensions.ToText( perkInfo.meName ) ) );
			}

			// Help text comes from the class's example building at the current perk count. If it
			// is null or empty, the class's own helptext is used when one is set.
			string helpTextBuildable = HUDHelpText.buildHelpConstructResources( APP.infos().buildingClass( buildingClass ).meExampleBuilding, perkCount );
			if( helpTextBuildable != string.Empty && helpTextBuildable != null )
			{
				description = Utils.addNewLineBR( description );
				description = Utils.addLineToListBR( description, helpTextBuildable );
			}
			else if( APP.infos().buildingClass( buildingClass ).meHelptext != TextType.NONE )
			{
				description = Utils.addNewLineBR( description );
				description = Utils.addLineToListBR( description, TextHelpers.TEXT( APP.infos().buildingClass( buildingClass ).meHelptext ) );
			}


			info.description = description;
		}

		return info;
	}

	/// <summary>
	/// Builds a corporation's valuation breakdown: line items, a separator, the total and the
	/// per-share price, followed by any bonus perks.
	/// </summary>
	UIObjectCostInfo getPlayerTooltip( CorporationType eCorp )
	{
		UIObjectCostInfo info = new UIObjectCostInfo( null, null );


		Corporation corp = APP.Campaign.getCorporation( eCorp );

		info.title = corp.mzName;

		string description = null;

		if( eCorp == CorporationType.HUMAN )
		{
			description = Utils.addLineToListBR( description, TextHelpers.TEXT( "TEXT_CAMPAIGN_YOU_TT_DESC" ) );
			description = Utils.addNewLineBR( description );
		}


		// The base line always shows the same fixed amount, whichever corporation is shown.
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_BASE" ), Utils.makeMoney( 3400000 ) ) );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_HQS" ), Utils.makeMoney( corp.miHQs ) ) );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_MONEY" ), Utils.makeMoney( corp.miMoney ) ) );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_STRUCTURES" ), Utils.makeMoney( corp.miStructures ) ) );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_LABOR" ), Utils.makeMoney( APP.Campaign.calculatePerkValue( corp ) ) ) );
		// Debt is followed by "(xN)", where N is the debt multiplier of the corporation's own
		// handicap.
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1} (x{2})", TextHelpers.TEXT( "TEXT_CAMPAIGN_DEBT" ), Utils.makeMoney( corp.miDebt ), APP.infos().handicap( corp.meHandicap ).miDebtMultiplier ) );
		// Only AI corporations get this line, and it reads the campaign-wide handicap's
		// miAICampaignStock rather than the corporation's own handicap.
		if( eCorp != CorporationType.HUMAN )
			description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_HANDICAP" ), Utils.makeMoney( APP.infos().handicap( APP.Campaign.getHandicap() ).miAICampaignStock ) ) );
		description = Utils.addLineToListBR( description, "-----------------------------" );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_TOTAL" ), Utils.makeMoney( APP.Campaign.calculateShareValue( corp ) ) ) );
		description = Utils.addLineToListBR( description, string.Format( "{0}: {1}", TextHelpers.TEXT( "TEXT_CAMPAIGN_PER_SHARE" ), Utils.getShareString( APP.Campaign.calculateSharePrice( corp ) ) ) );
		description = Utils.addNewLineBR( description );

		string perkDescription = null;

		string bonusPerks = null;
		foreach( var perkInfo in APP.infos().perks() )
		{
			var perk = perkInfo.meType;
			int perkCount = corp.getPerkCount( perk );
			if( perkCount > 0 )
			{
				// Perks with miScreenRow >= 0 are left out here; only negative-row perks are
				// gathered as bonus perks.
				if( perkInfo.miScreenRow >= 0 )
				{
					//purchasable
				}
				else
				{
					bonusPerks = Utils.addLineToListBR( bonusPerks, TEXT( perkInfo.meName ) );
				}
			}
		}
		// The bonus heading and its list are added only when at least one bonus perk was found;
		// perkDescription stays null otherwise.
		if( bonusPerks != null )
		{
			perkDescription = Utils.addLineToListBR( perkDescription, TextHelpers.TEXT( "TEXT_CAMPAIGN_BONUS_PERKS" ) );
			if( bonusPerks != null )
				perkDescription = Utils.addLineToListBR( perkDescription, bonusPerks );
		}

		if( perkDescription != null )
		{
			description = Utils.addLineToListBR( description, perkDescription );
		}

		info.description = description;

		return info;
	}

	/// <summary>
	/// Describes a perk held by a given corporation, as shown on a corporation row icon.
	/// </summary>
	UIObjectCostInfo getPerkTooltip( PerkType ePerk, CorporationType eCorp )
	{
		UIObjectCostInfo info = new UIObjectCostInfo();

		InfoPerk perkInfo = APP.infos().perk( ePerk );
		Corporation corp = APP.Campaign.getCorporation( eCorp );
		int count = corp.getPerkCount( ePerk );

		// The count is prefixed to the title only when the corporation holds more than one, for
		// example "3 " plus the perk name.
		if( count > 1 )
			info.title = count.ToString() + " " + TextHelpers.TEXT( perkInfo.meName );
		else
			info.title = TextHelpers.TEXT( perkInfo.meName );

		info.description = HUDHelpText.buildHelpPerk( ePerk );

		// maiLevelPerkTime is indexed by the perk's integer value. A positive value appends the
		// uses text directly with +=, without the line-break helper.
		int time = corp.maiLevelPerkTime[(int)ePerk];
		if( time > 0 )
			info.description += TextHelpers.TEXT( "TEXT_HUDINFO_PERK_USES", TextExtensions.ToText( time ) );

		return info;
	}

	UIObjectCostInfo getArrowTooltip( bool left )
	{
		UIObjectCostInfo info = new UIObjectCostInfo();

		// Asks the listener which level the rotation would select. With none, the title stays null
		// and the tooltip is blank.
		LevelType selection = listener.findNextSelection( left );
		if( selection != LevelType.NONE )
		{
			info.title = TextHelpers.TEXT( "TEXT_CAMPAIGN_ARROW_TT_DESC", TextExtensions.ToText( APP.infos().level( selection ).meName ) );
		}

		return info;
	}

	/// <summary>
	/// viewingTurnIndex is 0-based. Back is disabled at 0, and Next is disabled from getTurn() - 1
	/// on; with getTurn() of 3, the viewable indexes are 0 to 2 and Next turns off at 2.
	/// </summary>
	public CampaignUIResultsData getResultsData()
	{
		int viewingTurnIndex = listener.getViewingResultsTurn();

		mResultsData.buttonBack.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_PREVIOUS" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.RESULTS_PREV, 0, 0 ), viewingTurnIndex > 0 ? null : "disabled" );
		mResultsData.buttonNext.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_NEXT" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.RESULTS_NEXT, 0, 0 ), viewingTurnIndex < APP.Campaign.getTurn() - 1 ? null : "disabled" );
		mResultsData.buttonContinue.set( TextHelpers.TEXT( "TEXT_CAMPAIGN_CONTINUE" ), null,
			GuiUtils.buildActionInfo( (int)CampaignUIItem.RESULTS_BACK, 0, 0 ), null );


		string text = string.Empty;

		// The header shows the viewed turn 1-based.
		text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS", TextExtensions.ToText( viewingTurnIndex + 1 ) ) );
		text = Utils.addNewLineBR( text );

		MCampaign.TurnResult turnResults = APP.Campaign.getTurnResult( viewingTurnIndex );
		foreach( var levelResult in turnResults.mLevelResults )
		{
			var level = levelResult.meLevel;
			text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS_LEVEL", TextExtensions.ToText( APP.infos().level( level ).meName ) ) );
			text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS_WINNER", TextExtensions.ToText( APP.Campaign.getCorporation( levelResult.meWinner ).mzName ) ) );
			text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS_POPULATION", TextExtensions.ToText( levelResult.miPopulation ) ) );
			// The level income is read from APP.Campaign for the level, not from the stored
			// levelResult.
			text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS_INCOME", TextExtensions.ToText( Utils.makeMoney( APP.Campaign.getLevelIncome( level ), false ) ) ) );

			int i = 0;
			// maePlayerIDs and maiPlayerColonyShares are parallel, and i keeps each player aligned
			// with its share count.
			foreach( var corp in levelResult.maePlayerIDs )
			{
				text = Utils.addLineToListBR( text, TextHelpers.TEXT( "TEXT_CAMPAIGN_TURN_RESULTS_SHARES", TextExtensions.ToText( APP.Campaign.getCorporation( corp ).mzName ), TextExtensions.ToText( levelResult.maiPlayerColonyShares[i] ), TextExtensions.ToText( Utils.makeMoney( APP.Campaign.getLevelCorporationIncome( level, corp ), false ) ) ) );
				i++;
			}

			text = Utils.addNewLineBR( text );
		}

		mResultsData.strText = text;

		return mResultsData;
	}


	/// <summary>
	/// Only the difficulty item is described; any other highlighted item gets a null title and
	/// description.
	/// </summary>
	public UIMouseoverData getCampaignStartMouseoverData()
	{
		CampaignUIStartItem itemType;
		int id, id2;

		startScreenListener.getHighlighted( out itemType, out id, out id2 );

		string description = null;

		string title = null;
		switch( itemType )
		{
			case CampaignUIStartItem.DIFFICULTY:
				// An id at or beyond handicapsNum() falls outside the handicap range and gets the
				// generic difficulty text; an id in range names that handicap.
				if( id >= (int)infos.handicapsNum() )
				{
					title = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_DIFFICULTY" );
					description = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_DIFFICULTY_TT_DESC" );
				}
				else
				{
					InfoHandicap handicapInfo = infos.handicap( (HandicapType)id );
					title = TextHelpers.TEXT( handicapInfo.meName );
					description = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_HANDICAP_TT_DESC" );
				}
				break;
		}

		// Only the title and description are filled; the remaining fields are null and the
		// requirement list is empty.
		return new UIMouseoverData( new UIObjectCostInfo( title, null, description, null, null, null, null, null, new List<UIRequirementInfo>() ) );
	}

	/// <summary>
	/// Fills the start screen for the currently selected executive: texts, buttons, the difficulty
	/// pull-down, CEO perks, HQ type and the list of selectable CEOs.
	/// </summary>
	public CampaignUIStartData getCampaignStartData()
	{
		startData.stringTitle = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_TITLE" );
		startData.stringDesc = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_DESC" );
		startData.stringDifficultyTitle = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_DIFFICULTY" );

		// The selected executive provides the name, description, icon and the perk counts read
		// below.
		var corp = infos.executive( startScreenListener.getExec() );
		startData.stringSelectedCEOName = TextHelpers.TEXT( corp.meName );
		startData.stringSelectedCEODesc = TextHelpers.TEXT( corp.meDesc );
		startData.stringSelectedCEOIcon = corp.mzIcon;

		startData.stringPerksLabel = TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_PERKS" );
		// Unlike the main-screen buttons, these are recreated on every call.
		startData.buttonStart = new UIButton( TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_START" ), null, GuiUtils.buildActionInfo( (int)CampaignUIStartItem.START, 0, 0 ), null );
		startData.buttonExit = new UIButton( TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_BACK" ), null, GuiUtils.buildActionInfo( (int)CampaignUIStartItem.EXIT, 0, 0 ), null );

		var difficultyOptions = new List<UIPullDownOption>();
		foreach( var handicapInfo in infos.handicaps() )
		{
			difficultyOptions.Add( new UIPullDownOption( TextHelpers.TEXT( handicapInfo.meName ), GuiUtils.buildActionInfo( (int)CampaignUIStartItem.DIFFICULTY, handicapInfo.miType, 0 ) ) );
		}
		// The pull-down's own action encodes the current difficulty as its id, alongside one
		// option per handicap.
		startData.pulldownDifficulty = new UIPullDownList( TextHelpers.TEXT( "TEXT_CAMPAIGNSTART_DIFFICULTY" ), difficultyOptions, GuiUtils.buildActionInfo( (int)CampaignUIStartItem.DIFFICULTY, (int)startScreenListener.getDifficulty(), 0 ), null );

		List<CampaignUIPerksData> ceoPerks = new List<CampaignUIPerksData>();
		foreach( var perkInfo in infos.perks() )
		{
			// maiPerkCount is indexed by the perk's miType, and perks the executive lacks are
			// skipped.
			int perkCount = corp.maiPerkCount[perkInfo.miType];
			if( perkCount <= 0 )
				continue;

			// An HQ-unlocking perk sets the HQ name and icon instead of being listed; if several
			// apply, the last one in infos.perks() order wins.
			if( perkInfo.meHQUnlock != HQType.NONE )
			{
				var hqInfo = perkInfo.meHQUnlock;
				startData.stringHQType = TextHelpers.TEXT( infos.HQ( hqInfo ).meName );
				startData.stringHQTypeIcon = infos.HQ( hqInfo ).mzType;
			}
			else
			{
				ceoPerks.Add( new CampaignUIPerksData( TextHelpers.TEXT( perkInfo.meName ), "x" + perkCount.ToString(), GuiUtils.buildActionInfo( (int)CampaignUIStartItem.CEO_PERK, perkInfo.miType, 0 ) ) );
			}
		}
		startData.ceoPerks = ceoPerks;

		List<CampaignUIExecutiveData> ceos = new List<CampaignUIExecutiveData>();
		foreach( var exec in infos.executives() )
		{
			// Only executives with mbHuman set are offered, and the one matching getExec() is
			// styled "selected".
			if( !exec.mbHuman )
				continue;

			ceos.Add( new CampaignUIExecutiveData( TextHelpers.TEXT( exec.meName ), TextHelpers.TEXT( exec.meShortDesc ), exec.mzIcon, (startScreenListener.getExec() == exec.meType ? "selected" : null), GuiUtils.buildActionInfo( (int)CampaignUIStartItem.EXECUTIVE, exec.miType, 0 ) ) );
		}
		startData.ceos = ceos;

		return startData;
	}
}
