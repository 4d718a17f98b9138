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
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static bool isGameReady()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int getSecondsFromTurns(int iTurns, IGameClient pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int GetSecondsUntilAuction(IGameClient pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static bool isResourceShared(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int getTeamResourceRate(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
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
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static bool isBuildingEffectedByHeight(BuildingType eBuilding)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static bool buildingGeneratesPower(BuildingType eBuilding)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static bool isBuildingBeingResupplied(IBuildingClient pBuilding, ResourceType eResource, IGameClient pGame)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int getBuildingOutputDelta(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int getBuildingMiningDelta(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	/// <summary>
	/// The value with its thousands grouped: 1234567 reads "1,234,567".
	/// </summary>
	public static string addCommas(int iValue)
	{
		return iValue.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Money as the texts show it.
	/// </summary>
	public static string makeMoney(int iValue, bool bShowSign = false, bool bShort = false, bool bCurrency = false)
	{
		throw new NotImplementedException("Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer");
	}

	/// <summary>
	/// A resource rate as the texts show it.
	/// </summary>
	public static string getRateString(int iRate)
	{
		throw new NotImplementedException("Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer");
	}

	/// <summary>
	/// A share price as the texts show it.
	/// </summary>
	public static string getShareString(int iPrice, bool bShowCurrency = true)
	{
		throw new NotImplementedException("Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer");
	}

	/// <summary>
	/// The number with its ordinal ending in the current language.
	/// </summary>
	public static string AddOrdinal(int iValue)
	{
		throw new NotImplementedException("Game data: Infos, the Info classes, the shipped XML, GameSettings, SimplifyIO and the text layer");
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
