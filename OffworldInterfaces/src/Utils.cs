using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Helpers shared by the simulation and the UI: hex grid steps and distances, building
/// classifications, and number and line formatting for texts.
///
/// The map is a hex grid of rows; even rows sit half a column to the right of odd rows, and north
/// (NW, NE) is the next row up (+1).
/// </summary>
public static class Utils
{
	private static IInfos infos()
	{
		return AppMain.gApp.infos();
	}

	public static int clamp(int iValue, int iMin, int iMax)
	{
		return Math.Max(iMin, Math.Min(iMax, iValue));
	}

	/// <summary>
	/// Distance on the ground plane (y left out).
	/// </summary>
	public static float getDistance2D(Vector3 a, Vector3 b)
	{
		return Mathf.Sqrt(getDistanceSquared2D(a, b));
	}

	public static float getDistanceSquared2D(Vector3 a, Vector3 b)
	{
		float fX = a.x - b.x;
		float fZ = a.z - b.z;
		return fX * fX + fZ * fZ;
	}

	/// <summary>
	/// The direction iTurns sixth-turns clockwise of eDirection (negative turns go the other way).
	/// </summary>
	public static DirectionType wrapDirection(DirectionType eDirection, int iTurns)
	{
		int iNum = (int)DirectionType.NUM_TYPES;
		return (DirectionType)((((int)eDirection + iTurns) % iNum + iNum) % iNum);
	}

	/// <summary>
	/// Clockwise sixth-turns from eFrom to eTo, 0 to 5: wrapDirection(eFrom, that) is eTo.
	/// </summary>
	public static int turnsFromDirToDir(DirectionType eFrom, DirectionType eTo)
	{
		int iNum = (int)DirectionType.NUM_TYPES;
		return (((int)eTo - (int)eFrom) % iNum + iNum) % iNum;
	}

	public static DirectionType directionOpposite(DirectionType eDirection)
	{
		return wrapDirection(eDirection, (int)DirectionType.NUM_TYPES / 2);
	}

	/// <summary>
	/// Column step to the neighbour in eDirection from a cell in row iY.
	/// </summary>
	public static int directionOffsetX(DirectionType eDirection, int iY)
	{
		bool bEvenRow = ((iY & 1) == 0);
		switch (eDirection)
		{
			case DirectionType.E:
				return 1;
			case DirectionType.W:
				return -1;
			case DirectionType.NE:
			case DirectionType.SE:
				return bEvenRow ? 1 : 0;
			case DirectionType.NW:
			case DirectionType.SW:
				return bEvenRow ? 0 : -1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Row step to the neighbour in eDirection.
	/// </summary>
	public static int directionOffsetY(DirectionType eDirection)
	{
		switch (eDirection)
		{
			case DirectionType.NW:
			case DirectionType.NE:
				return 1;
			case DirectionType.SW:
			case DirectionType.SE:
				return -1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Steps between two cells of the grid, each step to a neighbour.
	/// </summary>
	public static int stepDistance(int iX1, int iY1, int iX2, int iY2)
	{
		// Cube coordinates of the rows: q is the column with the row's shift taken out.
		int iQ1 = iX1 - (iY1 + (iY1 & 1)) / 2;
		int iQ2 = iX2 - (iY2 + (iY2 & 1)) / 2;
		int iDQ = iQ2 - iQ1;
		int iDR = iY2 - iY1;
		return (Math.Abs(iDQ) + Math.Abs(iDR) + Math.Abs(iDQ + iDR)) / 2;
	}

	public static int stepDistanceTile(ITileClient pTile1, ITileClient pTile2)
	{
		return stepDistance(pTile1.getX(), pTile1.getY(), pTile2.getX(), pTile2.getY());
	}

	public static bool adjacentTiles(ITileClient pTile1, ITileClient pTile2)
	{
		return stepDistanceTile(pTile1, pTile2) == 1;
	}

	public static int maxStepDistance(IGameClient pGame)
	{
		return ((GameClient)pGame).getMaxStepDistance();
	}

	public static bool isGameReady()
	{
		// Ready once the first update (or a load) has made the client and then its renderer.
		AppMain pApp = AppMain.gApp;
		return pApp != null && pApp.gameClient() != null && pApp.GameRenderer != null;
	}

	public static int getSecondsFromTurns(int iTurns, IGameClient pGame)
	{
		// A turn lasts the speed's skipped updates of 50 ticks each; paused, the speed to come back to counts.
		GameSpeedType eSpeed = pGame.getGameSpeed();
		if (eSpeed == GameSpeedType.NONE)
		{
			eSpeed = (pGame.getPrevGameSpeed() != GameSpeedType.NONE) ? pGame.getPrevGameSpeed() : pGame.gameSettings().meGameSpeed;
		}
		return iTurns * pGame.infos().gameSpeed(eSpeed).miSkipUpdates * 50 / GameClient.TimeToTicks;
	}

	public static int GetSecondsUntilAuction(IGameClient pGame)
	{
		// Turns left in the current hour, then whole hours until an hour that holds an auction.
		IInfos pInfos = pGame.infos();
		int iMinutesPerTurn = pInfos.Globals.MINUTES_PER_TURN;
		int iTurns = Math.Max(0, pInfos.hour(pGame.getHour()).miMinutes - pGame.getMinutes()) / iMinutesPerTurn;
		HourType eHour = pGame.getHour();
		for (int i = 0; i < (int)pInfos.hoursNum(); i++)
		{
			eHour = (HourType)(((int)eHour + 1) % (int)pInfos.hoursNum());
			if (pInfos.hour(eHour).mbAuction)
			{
				break;
			}
			iTurns += pInfos.hour(eHour).miMinutes / iMinutesPerTurn;
		}
		return getSecondsFromTurns(iTurns, pGame);
	}

	public static bool isResourceShared(ResourceType eResource)
	{
		// Shared for the active player when a living teammate shares it, or the player does.
		IPlayerClient pPlayer = AppMain.gApp.activePlayerClient();
		if (!AppMain.gApp.gameClient().isTeamGame())
		{
			return false;
		}
		return pPlayer.getAliveTeammatesAll().Any(pTeammate => pTeammate.isTeamShareResource(eResource));
	}

	public static int getTeamResourceRate(ResourceType eResource)
	{
		// The active player's rate plus each living teammate's when either side shares the resource.
		IPlayerClient pPlayer = AppMain.gApp.activePlayerClient();
		int iRate = pPlayer.getResourceRate(eResource);
		foreach (IPlayerClient pTeammate in pPlayer.getAliveTeammatesAll())
		{
			if (pTeammate != pPlayer && (pTeammate.isTeamShareResource(eResource) || pPlayer.isTeamShareResource(eResource)))
			{
				iRate += pTeammate.getResourceRate(eResource);
			}
		}
		return iRate;
	}

	/// <summary>
	/// The building mines or outputs eResource.
	/// </summary>
	public static bool isBuildingYield(BuildingType eBuilding, ResourceType eResource)
	{
		InfoBuilding pBuilding = infos().building(eBuilding);
		return pBuilding.maiResourceMining[(int)eResource] > 0 || pBuilding.maiResourceOutput[(int)eResource] > 0;
	}

	public static bool isBuildingYieldAny(BuildingType eBuilding)
	{
		return infos().resources().Any(pResource => isBuildingYield(eBuilding, pResource.meType));
	}

	public static bool isBuildingMiningAny(BuildingType eBuilding)
	{
		return infos().building(eBuilding).maiResourceMining.Any(iMining => iMining > 0);
	}

	public static bool isBuildingOutputAny(BuildingType eBuilding)
	{
		return infos().building(eBuilding).maiResourceOutput.Any(iOutput => iOutput > 0);
	}

	public static bool isBuildingInputAny(BuildingType eBuilding)
	{
		return infos().building(eBuilding).maiResourceInput.Any(iInput => iInput > 0);
	}

	/// <summary>
	/// Special means the building's class has an order type, or the building gives entertainment
	/// (as PlayerServer.isSpecialBuilding).
	/// </summary>
	public static bool isBuildingSpecial(BuildingType eBuilding)
	{
		InfoBuilding pBuilding = infos().building(eBuilding);
		return infos().buildingClass(pBuilding.meClass).meOrderType != OrderType.NONE || pBuilding.miEntertainment > 0;
	}

	public static bool isBuildingPowerEffectedByWind(BuildingType eBuilding)
	{
		// A generator that takes nothing in draws its power from the site: wind and height change it.
		return buildingGeneratesPower(eBuilding) && !isBuildingInputAny(eBuilding) && !isBuildingMiningAny(eBuilding);
	}

	public static bool isBuildingEffectedByHeight(BuildingType eBuilding)
	{
		return isBuildingPowerEffectedByWind(eBuilding);
	}

	public static bool buildingGeneratesPower(BuildingType eBuilding)
	{
		return infos().building(eBuilding).maiResourceOutput[(int)infos().Globals.ENERGY_RESOURCE] > 0;
	}

	public static bool isBuildingBeingResupplied(IBuildingClient pBuilding, ResourceType eResource, IGameClient pGame)
	{
		// A unit of the owner is on its way to the building's tile carrying the resource.
		foreach (IUnitClient pUnit in pGame.getUnitDictionary().Values)
		{
			if (pUnit.getOwner() == pBuilding.getOwner() && pUnit.getCargoResource() == eResource && pUnit.hasCargoAny())
			{
				ITileClient pTarget = pUnit.tileTargetBase();
				if (pTarget != null && pTarget.getID() == pBuilding.getTileID())
				{
					return true;
				}
			}
		}
		return false;
	}

	public static int getBuildingOutputDelta(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer)
	{
		// The output the building would add on the tile, over what the tile's building gives now.
		IGameClient pGame = AppMain.gApp.gameClient();
		int iConnections = pTile.countConnections(eBuilding, ePlayer, true);
		int iDelta = pGame.resourceOutput(eBuilding, eResource, pTile, ePlayer, iConnections, true);
		if (pTile.isBuilding() && pTile.getOwner() == ePlayer)
		{
			iDelta -= pGame.resourceOutput(pTile.getBuildingType(), eResource, pTile, ePlayer, pTile.countConnections(pTile.getBuildingType(), ePlayer, true), true);
		}
		return iDelta;
	}

	public static int getBuildingMiningDelta(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer)
	{
		IGameClient pGame = AppMain.gApp.gameClient();
		IInfos pInfos = pGame.infos();
		int iConnections = pTile.countConnections(eBuilding, ePlayer, true);
		int iDelta = pGame.resourceMiningTile(eBuilding, eResource, pTile, ePlayer, pInfos.building(eBuilding).maiResourceMining[(int)eResource], iConnections, true);
		if (pTile.isBuilding() && pTile.getOwner() == ePlayer)
		{
			BuildingType eOld = pTile.getBuildingType();
			iDelta -= pGame.resourceMiningTile(eOld, eResource, pTile, ePlayer, pInfos.building(eOld).maiResourceMining[(int)eResource], pTile.countConnections(eOld, ePlayer, true), true);
		}
		return iDelta;
	}

	/// <summary>
	/// The value with its thousands grouped: 1234567 reads "1,234,567".
	/// </summary>
	public static string addCommas(int iValue)
	{
		return iValue.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Money as the texts show it, thousands grouped: bShowSign puts "+" before a gain, bShort
	/// writes thousands and millions with one decimal ("12.5k", "1.2M"), bCurrency puts "$" before
	/// the digits. A loss always has its "-": makeMoney(-12500, false, true, true) is "-$12.5k".
	/// </summary>
	public static string makeMoney(int iValue, bool bShowSign = false, bool bShort = false, bool bCurrency = false)
	{
		double fValue = iValue;
		string zSuffix = string.Empty;
		if (bShort && Math.Abs(iValue) >= 1000000)
		{
			fValue = iValue / 1000000.0;
			zSuffix = "M";
		}
		else if (bShort && Math.Abs(iValue) >= 1000)
		{
			fValue = iValue / 1000.0;
			zSuffix = "k";
		}
		NumberFormatOptions eOptions = NumberFormatOptions.SHOW_THOUSAND | (bShowSign ? NumberFormatOptions.SHOW_SIGN : NumberFormatOptions.NONE) | (bCurrency ? NumberFormatOptions.SHOW_CURRENCY : NumberFormatOptions.NONE);
		return TextManager.CurrentLanguageInfo.FormatNumber(fValue, 0, (zSuffix.Length > 0) ? 1 : 0, eOptions) + zSuffix;
	}

	/// <summary>
	/// A resource rate (thousandths of a unit per turn) as the texts show it, in units with its
	/// sign: 1500 reads "+1.5", -250 "-0.25", 0 "0.0".
	/// </summary>
	public static string getRateString(int iRate)
	{
		return TextManager.CurrentLanguageInfo.FormatNumber(iRate / 1000.0, 1, 2, NumberFormatOptions.SHOW_SIGN);
	}

	/// <summary>
	/// A share price (thousandths of money per share, PlayerClient.getBuySharePrice) as the texts
	/// show it, without a currency sign: 20500 reads "20.50", or "21" without bDecimals.
	/// </summary>
	public static string getShareString(int iPrice, bool bDecimals = true)
	{
		return TextManager.CurrentLanguageInfo.FormatNumber(iPrice / 1000.0, bDecimals ? 2 : 0, bDecimals ? 2 : 0, NumberFormatOptions.SHOW_THOUSAND);
	}

	/// <summary>
	/// The number with its English ordinal ending (the texts are English): 1st, 2nd, 3rd, 4th,
	/// 11th, 12th, 13th, 21st.
	/// </summary>
	public static string AddOrdinal(int iValue)
	{
		int iLast = Math.Abs(iValue) % 10;
		bool bTeen = (Math.Abs(iValue) % 100) / 10 == 1;
		string zEnding = (bTeen || iLast == 0 || iLast > 3) ? "th" : (iLast == 1) ? "st" : (iLast == 2) ? "nd" : "rd";
		return iValue + zEnding;
	}

	/// <summary>
	/// Adds zLine as a new line of the HTML text zList.
	/// </summary>
	public static string addLineToListBR(string zList, string zLine)
	{
		return string.IsNullOrEmpty(zList) ? zLine : zList + "<br>" + zLine;
	}

	/// <summary>
	/// Ends the HTML text zText with a line break.
	/// </summary>
	public static string addNewLineBR(string zText)
	{
		return zText + "<br>";
	}
}
