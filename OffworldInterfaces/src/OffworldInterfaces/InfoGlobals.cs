/*
 * Global settings are filled in one pass by ReadData, which walks the public fields by reflection
 * and asks infos for the value whose name equals the field name. The field's declared type picks
 * the lookup, so the field list itself is the schema: adding, renaming or removing a field changes
 * which globals are read, and no separate list has to be kept in step. The initializers below are
 * only the values before ReadData runs, since the loop assigns every public field.
 */
namespace OffworldInterfaces
{
	using System;
	using System.Reflection;

	/// <summary>
	/// The global settings of the game data. Each field is filled from the globals entry of the same
	/// name: int fields from globalsInt, string fields from globalsString, type fields from
	/// globalsType.
	/// </summary>
	public class InfoGlobals
	{
		/// <summary>
		/// Each int field takes the integer global of exactly its name, case and underscores
		/// included; for example AUCTION_TIME_LEFT is looked up as the string "AUCTION_TIME_LEFT".
		/// </summary>
		public int AUCTION_DEFEND_TIME;
		public int AUCTION_TIME_LEFT;
		public int BLACK_MARKET_DELAY;
		public int BLACK_MARKET_SLOTS;
		public int BUYOUT_DELAY;
		public int CAMPAIGN_PERK_BUILDING_BONUS;
		public int DEBT_PAYMENT;
		public int DEBT_PAYMENT_BIG;
		public int ESPIONAGE_DIMINISH;
		public int INITIAL_TOTAL_SHARES;
		public int INT_MAX_PLAYERS_IN_GAME;
		public int LAUNCH_TIME;
		public int MANUAL_SALE_TIME;
		public int MINUTES_PER_TURN;
		public int MIN_HQ_DISTANCE;
		public int MODULE_REVEAL_TIME;
		public int PRINT_AUDIO_REQUESTS;
		public int SHARE_PURCHASE_SIZE;
		public int SHOW_PRICE_DISRUPTIONS_EARLY;
		public int STOCK_DELAY;
		public int USE_LOCAL_AUDIO_FILES;

		/// <summary>
		/// Every field in this group must be an enum type, because ReadData sends any field that is
		/// neither int nor string through Enum.ToObject; a bool, float or class field here would
		/// make that call throw.
		/// </summary>
		public ExecutiveType DEFAULT_EXECUTIVE_HUMAN = ExecutiveType.NONE;
		/// <summary>
		/// DEFAULT_GAMESETUP and DEFAULT_GAMESPEED hold values of the enums that
		/// InfoGameSetup.meType and InfoGameSpeed.meType return.
		/// </summary>
		public GameSetupType DEFAULT_GAMESETUP = GameSetupType.NONE;
		public GameSpeedType DEFAULT_GAMESPEED = GameSpeedType.NONE;
		/// <summary>
		/// The four handicap fields share HandicapType, the enum of InfoHandicap.meType, and each
		/// is looked up under its own name.
		/// </summary>
		public HandicapType CAMPAIGN_HANDICAP = HandicapType.NONE;
		public HandicapType CHALLENGE_HANDICAP = HandicapType.NONE;
		public HandicapType DEFAULT_HANDICAP = HandicapType.NONE;
		public HandicapType SKIRMISH_HANDICAP = HandicapType.NONE;
		public HourType DEFAULT_HOUR = HourType.NONE;
		/// <summary>
		/// KEYBINDCLASS fields hold KeyBindingClassType values, the type InfoKeyBindingClass
		/// exposes as meType, while the KEYBINDING fields below hold KeyBindingType; both go
		/// through the enum branch of ReadData.
		/// </summary>
		public KeyBindingClassType KEYBINDCLASS_BUILD_BUILDING = KeyBindingClassType.NONE;
		public KeyBindingClassType KEYBINDCLASS_BUILD_HQ = KeyBindingClassType.NONE;
		public KeyBindingClassType KEYBINDCLASS_CAMERA_CONTROL = KeyBindingClassType.NONE;
		public KeyBindingType KEYBINDING_BID_AUCTION = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_CANCEL_SELECTION = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_CLAIM_MODE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_CYCLE_ALL_HQ = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_CYCLE_PLAYER_HQ = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_DECREASE_SPEED = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_DELETE_ALL_BUILDING = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_DELETE_BUILDING = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_HIDE_BUILDINGS = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_INCREASE_SPEED = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_MOVE_HORIZONTAL_NEGATIVE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_MOVE_HORIZONTAL_POSITIVE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_MOVE_VERTICAL_NEGATIVE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_MOVE_VERTICAL_POSITIVE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_PAUSE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_SELL_ALL_RESOURCES = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_SHOW_CHAT_SCREEN = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_SHOW_POST_GAME_SCREEN = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_TOGGLE_HEX = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_TOGGLE_MUTE = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_TOGGLE_OFF_EVERYTHING = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_TOGGLE_SHIPMENT_PATHS = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_ZOOM_IN = KeyBindingType.NONE;
		public KeyBindingType KEYBINDING_ZOOM_OUT = KeyBindingType.NONE;
		public MapSizeType DEFAULT_MAPSIZE = MapSizeType.NONE;
		public ModuleType START_MODULE = ModuleType.NONE;
		public PersonalityType DEFAULT_PERSONALITY_HUMAN = PersonalityType.NONE;
		public ResourceLevelType AUCTION_RESOURCELEVEL = ResourceLevelType.NONE;
		public ResourceMinimumType DEFAULT_RESOURCEMINIMUM = ResourceMinimumType.NONE;
		public ResourcePresenceType DEFAULT_RESOURCEPRESENCE = ResourcePresenceType.NONE;
		public ResourceType ENERGY_RESOURCE = ResourceType.NONE;
		/// <summary>
		/// Shares RulesSetType with InfoGameSetup.meRulesSet, though the two are read from
		/// different places: this one from the globals, that one from a game setup node.
		/// </summary>
		public RulesSetType DEFAULT_RULESSET = RulesSetType.NONE;
		public UnitType CLAIM_UNIT = UnitType.NONE;
		/// <summary>
		/// Both unit fields use the same UnitType enum as InfoSabotage.meUnit.
		/// </summary>
		public UnitType SHIP_UNIT = UnitType.NONE;

		/// <summary>
		/// String fields are looked up by name the same way; their string.Empty initializers are
		/// overwritten when ReadData runs.
		/// </summary>
		public string ASSET_PATH_BORDER_SPLINE_LOCAL = string.Empty;
		public string ASSET_PATH_BORDER_SPLINE_OPPONENT = string.Empty;
		public string ASSET_PATH_BUILDING_DEBUG_TEXT = string.Empty;
		public string ASSET_PATH_BUILDING_PREVIEW_EFFECT = string.Empty;
		public string ASSET_PATH_BUILDING_RESOURCE_TEXT = string.Empty;
		public string ASSET_PATH_CAMPAIGN_PLANET_TEXT = string.Empty;
		public string ASSET_PATH_CLAIM_FLAG = string.Empty;
		public string ASSET_PATH_CLICKTOSCAN = string.Empty;
		public string ASSET_PATH_DEFAULT_SCREEN_BG = string.Empty;
		public string ASSET_PATH_DELIVERY_SHIP = string.Empty;
		public string ASSET_PATH_FOG_OF_WAR_CAMERA = string.Empty;
		public string ASSET_PATH_FOG_OF_WAR_PROJECTOR = string.Empty;
		public string ASSET_PATH_GEOTHERMAL_VENT = string.Empty;
		public string ASSET_PATH_HEX_GRID_CAMERA = string.Empty;
		public string ASSET_PATH_HEX_GRID_PROJECTOR = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_BEST_TILE = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_PREFIX = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_RESOURCE_PREFIX = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_SCAN_EMPTY = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_SCAN_NORMAL = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_SCAN_OUTLINE_PREFIX = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_SCAN_RESOURCE_FOUND = string.Empty;
		public string ASSET_PATH_HIGHLIGHT_TEAM_COLOR_TILE = string.Empty;
		public string ASSET_PATH_ICON_GOON_SQUAD = string.Empty;
		public string ASSET_PATH_ICON_MUTINY = string.Empty;
		public string ASSET_PATH_ICON_NEEDS_REPAIR = string.Empty;
		public string ASSET_PATH_RESOURCE_HINT = string.Empty;
		public string ASSET_PATH_SCAN_EFFECT = string.Empty;
		public string ASSET_PATH_SHIPMENT_INDICATOR = string.Empty;
		public string ASSET_PATH_SHIPPING_CONTAINER = string.Empty;
		public string ASSET_PATH_SHIPPING_CONTAINERS_ROW = string.Empty;
		public string ASSET_PATH_SHIPPING_PATH = string.Empty;
		public string ASSET_PATH_TRACK = string.Empty;
		public string ASSET_PATH_UI_DROPDOWN = string.Empty;
		public string ASSET_PATH_UI_FINDLOBBY_SERVER_LISTING = string.Empty;
		public string ASSET_PATH_UI_GLOSSYBUTTON = string.Empty;
		public string ASSET_PATH_UI_HOTKEYS_PANEL = string.Empty;
		public string ASSET_PATH_UI_HOTKEYS_PANEL_LISTING = string.Empty;
		public string ASSET_PATH_UI_HUD_FLYOUT_ORDER = string.Empty;
		public string ASSET_PATH_UI_HUD_FOUND_HQ = string.Empty;
		public string ASSET_PATH_UI_HUD_SCAN_WORLD_RESOURCE_FOUND = string.Empty;
		public string ASSET_PATH_UI_INPUT_FIELD = string.Empty;
		public string ASSET_PATH_UI_INPUT_HORIZONTAL_GROUP = string.Empty;
		public string ASSET_PATH_UI_LABEL = string.Empty;
		public string ASSET_PATH_UI_MENUBUTTON = string.Empty;
		public string ASSET_PATH_UI_NOTCHED_SLIDER = string.Empty;
		public string ASSET_PATH_UI_OPTIONS_PANEL = string.Empty;
		public string ASSET_PATH_UI_OPTIONS_TAB = string.Empty;
		public string ASSET_PATH_UI_POPUP_BUG_REPORT = string.Empty;
		public string ASSET_PATH_UI_POPUP_CREDITS = string.Empty;
		public string ASSET_PATH_UI_POPUP_GAMERULES = string.Empty;
		public string ASSET_PATH_UI_POPUP_IN_GAME_QUICK_MATCH_FOUND = string.Empty;
		public string ASSET_PATH_UI_POPUP_LOBBY_INVITE_FRIENDS = string.Empty;
		public string ASSET_PATH_UI_POPUP_ONE_LINE_QUESTION = string.Empty;
		public string ASSET_PATH_UI_SKIRMISH_PLAYER_LISTING = string.Empty;
		public string ASSET_PATH_UI_SLIDER = string.Empty;
		public string ASSET_PATH_UI_SMALLBUTTON = string.Empty;
		public string ASSET_PATH_UI_TEXTICONBUTTON = string.Empty;
		public string ASSET_PATH_UI_TOGGLEINPUT = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_BASE = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_COST = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_COST_DESCRIPTION_YIELDS = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_COST_DESCRIPTION_YIELD_RESOURCE_LINE = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_COST_REQUIREMENT = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_DESCRIPTION_TEXT = string.Empty;
		public string ASSET_PATH_UI_TOOLTIP_GENERAL = string.Empty;
		public string ASSET_PATH_UI_TUTORIALCHECKBUTTON = string.Empty;
		public string ATTACH_NODE_EXPORT = string.Empty;
		public string ATTACH_NODE_HATCH = string.Empty;
		public string ATTACH_NODE_HQ_EXPORT = string.Empty;
		public string ATTACH_NODE_HQ_IMPORT = string.Empty;
		public string ATTACH_NODE_IMPORT = string.Empty;
		public string ATTACH_NODE_RESOURCE = string.Empty;
		public string ATTACH_NODE_UNIT_LANDING = string.Empty;
		public string GUI_BLACK_MARKET_ICONS_ATLAS_PATH = string.Empty;
		public string GUI_BUILDING_ICONS_ATLAS_PATH = string.Empty;
		public string GUI_HQ_ICONS_ATLAS_PATH = string.Empty;
		public string GUI_RESOURCE_ICONS_ATLAS_PATH = string.Empty;
		public string GUI_SABOTAGE_ICONS_ATLAS_PATH = string.Empty;

		/// <summary>
		/// Every value comes from the infos getters at call time, so the result reflects what infos
		/// holds then; calling it again rereads and overwrites all fields.
		/// </summary>
		public void ReadData(IInfos infos)
		{
			// GetFields with no arguments returns only public fields, so a private or protected
			// field, or a property, added here would never be filled.
			foreach (FieldInfo field in GetType().GetFields())
			{
				// The checks compare the exact declared type, so a field of type long, short or
				// int? does not match int and falls through to the enum branch.
				if (field.FieldType == typeof(int))
				{
					// Nothing here checks the returned value; whatever getGlobalInt gives for this
					// name is stored.
					field.SetValue(this, infos.getGlobalInt(field.Name));
				}
				else if (field.FieldType == typeof(string))
				{
					// A string global is stored as returned, with no trimming or empty check here.
					field.SetValue(this, infos.getGlobalString(field.Name));
				}
				else
				{
					// getGlobalType<int> yields the global as an int, and Enum.ToObject turns it
					// into a boxed value of the field's own enum type so SetValue accepts it. For
					// example, if the global for DEFAULT_GAMESPEED is 2, the field becomes
					// (GameSpeedType)2. Enum.ToObject does not check that the number is a defined
					// member, so an out-of-range value is stored as is.
					field.SetValue(this, Enum.ToObject(field.FieldType, infos.getGlobalType<int>(field.Name)));
				}
			}
		}
	}
}
