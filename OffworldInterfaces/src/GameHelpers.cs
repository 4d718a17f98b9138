/*
 * Static queries over the live game, reached through AppMain.gApp, that the HUD uses to pick tiles
 * and read game state. The scan finders keep visible, unowned tiles and then either return the
 * best one or step past the tile whose ID the caller keeps in a ref variable, wrapping to the
 * start, so repeated calls cycle through the candidates. Resource scanning first collapses each
 * cluster of adjacent resource tiles to its richest member, using the TileEntry flags and the
 * recursive flagAdjacent. The construction helper builds a valid-tile list that the two ranking
 * methods then sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OffworldInterfaces;

public static class GameHelpers {
	public static IHQClient getStartingHQ(PlayerType ePlayer) {
		var app = AppMain.gApp;
		var game = app.gameClient();
		var player = game.playerClient(ePlayer);
		return player.getNumHQs() > 0 ? game.hqClient(player.getHQList()[0]) : null;
	}
	/// <summary>
	/// Scratch record for one scan, pairing a tile with its level for the chosen resource; visited
	/// stops flagAdjacent from reentering it, and ignore marks it for removal.
	/// </summary>
	private class TileEntry {
		public TileEntry(ITileClient tile, ResourceLevelType eResourceLevel) {
			this.tile = tile;
			this.eResourceLevel = eResourceLevel;
		}
		public ITileClient tile;
		public ResourceLevelType eResourceLevel;
		public bool visited;
		public bool ignore;
	}
	/// <summary>
	/// Marks the entry visited, then flags each unvisited adjacent entry whose level is no higher
	/// as ignored and recurses from it, so a whole connected run drops out behind its start.
	/// Example: A(3) next to B(2) next to C(2): starting at A flags B, then C through B, leaving
	/// only A.
	/// </summary>
	private static void flagAdjacent(TileEntry entry, List<TileEntry> entriesList) {
		if(entry.visited)
			return;
		entry.visited = true;

		foreach( var loopTile in AppMain.gApp.gameClient().tileClientAdjacentAll(entry.tile) ) {
			var loopEntry = entriesList.Find(o => o.tile == loopTile && !o.visited);
			if(loopEntry != null && entry.eResourceLevel >= loopEntry.eResourceLevel) {
				loopEntry.ignore = true;
				flagAdjacent(loopEntry, entriesList);
			}
		}
	}
	public static ITileClient findNextScanResourceTile(ResourceType eResource, bool useNextInList, ref int currentTileID) {
		var player = AppMain.gApp.getActivePlayer();
		var allTiles = AppMain.gApp.gameClient().tileClientAll().Where(o => o.getVisibility(player) == VisibilityType.VISIBLE && o.getOwner() == PlayerType.NONE && o.getResourceLevel(eResource, false) > 0).Select(o => new TileEntry(o, o.getResourceLevel(eResource, false)));

		// Sorting descending first means flagAdjacent starts from the richest tiles, so they
		// survive and their poorer neighbours are dropped; the sort is stable, so among equal
		// adjacent levels the earlier tile wins.
		var sortedTiles = allTiles.OrderByDescending(o => o.eResourceLevel).ToList();
		sortedTiles.ForEach(o => flagAdjacent(o, sortedTiles));
		sortedTiles.RemoveAll(o => o.ignore);

		if(useNextInList) {
			var nextTile = sortedTiles.Count > 0 ? sortedTiles[0].tile : null;

			// A ref parameter cannot be captured by a lambda, so its value is copied first.
			var tempCurrentTileID = currentTileID;
			// An ID not in the list, such as -1, keeps the first tile; otherwise the next one is
			// taken with wraparound, so with three tiles index 2 leads to (2+1)%3 = 0.
			var currentIndex = sortedTiles.FindIndex(o => o.tile.getID() == tempCurrentTileID);
			if(currentIndex >= 0)
				nextTile = sortedTiles[(currentIndex + 1) % sortedTiles.Count()].tile;

			// Written back so the next call continues from here; an empty list stores -1.
			currentTileID = nextTile != null ? nextTile.getID() : -1;
	 		return nextTile;
		} else {
			return sortedTiles.Count > 0 ? sortedTiles[0].tile : null;
		}
	}
	public static ITileClient findNextScanGeothermalTile(bool useNextInList, ref int currentTileID) {
		var app = AppMain.gApp;
		var player = app.getActivePlayer();

		// No sorting or clustering here: candidates keep getVisibleTiles order, and the cycling
		// below works as in the resource version.
		var sortedTiles = app.activePlayerClient().getVisibleTiles().Where(o => o.getVisibility(player) == VisibilityType.VISIBLE && o.getOwner() == PlayerType.NONE && o.isGeothermal()).ToList();

		if(useNextInList) {
			var nextTile = sortedTiles.Count > 0 ? sortedTiles[0] : null;

			var tempCurrentTileID = currentTileID;
			var currentIndex = sortedTiles.FindIndex(o => o.getID() == tempCurrentTileID);
			if(currentIndex >= 0)
				nextTile = sortedTiles[(currentIndex + 1) % sortedTiles.Count()];

			currentTileID = nextTile != null ? nextTile.getID() : -1;
	 		return nextTile;
		} else {
			return sortedTiles.Count() > 0 ? sortedTiles[0] : null;
		}
	}
	public static List<ITileClient> getValidConstructionTiles(BuildingType eBuilding, PlayerType ePlayer) {
		var game = AppMain.gApp.gameClient();
		var player = game.playerClient(ePlayer);
		var buildingInfo = AppMain.gApp.infos().building(eBuilding);
		var validConstructionTiles = new List<ITileClient>();
		if( player.canConstructPlayer(eBuilding) ) {
			if(buildingInfo.mbGeothermal) {
				foreach(var loopTile in game.tileClientAll()) {
					if(loopTile.isGeothermal() && player.canConstructTile(loopTile, eBuilding, true, true, false)) {
						validConstructionTiles.Add(loopTile);
					}
				}
			} else if(Utils.isBuildingMiningAny(eBuilding)) {
				// Mining buildings are limited to tiles flagged in this array, which is indexed by
				// tile ID.
				bool[] EntireNetworkResourceTiles = MSelectionManager.GetAdjacentResourceTiles();
				foreach(var loopTile in game.tileClientAll()) {
					if(EntireNetworkResourceTiles[loopTile.getID()] && player.canConstructTile(loopTile, eBuilding, true, true, false)) {
						validConstructionTiles.Add(loopTile);
					}
				}
			} else {
				validConstructionTiles = game.tileClientAll().Where(tile => player.canConstructTile(tile, eBuilding, true, true, false)).ToList();
			}
		}
		return validConstructionTiles;
	}
	public static List<ITileClient> getBestMiningTiles(ResourceType eResource, BuildingType eBuilding, PlayerType ePlayer, IEnumerable<ITileClient> validConstructionTiles) {
		var player = AppMain.gApp.gameClient().playerClient(ePlayer);
		// Only tiles holding the resource are ranked, counting adjacent mining when the player has
		// it; highest mining delta comes first, and ties go to the tile nearest its closest HQ.
		var bestMiningTiles = validConstructionTiles
			.Where(tile => tile.getResourceLevel(eResource, player.isAdjacentMining()) > 0)
			.OrderByDescending(tile => (Utils.getBuildingMiningDelta(eBuilding, eResource, tile, ePlayer)))
			.ThenBy(tile => Utils.getDistance2D(player.findClosestHQClient(tile).tileClient().getWorldPosition(), tile.getWorldPosition())).ToList();
		return bestMiningTiles;
	}
	public static List<ITileClient> getBestOutputTiles(ResourceType eResource, BuildingType eBuilding, PlayerType ePlayer, IEnumerable<ITileClient> validConstructionTiles) {
		var player = AppMain.gApp.gameClient().playerClient(ePlayer);
		// Same ranking by output delta and HQ distance, but with no resource filter.
		var bestOutputTiles = validConstructionTiles
			.OrderByDescending(tile => Utils.getBuildingOutputDelta(eBuilding, eResource, tile, ePlayer))
			.ThenBy(tile => Utils.getDistance2D(player.findClosestHQClient(tile).tileClient().getWorldPosition(), tile.getWorldPosition())).ToList();
		return bestOutputTiles;
	}
	public static GamePhaseType getGamePhase(PlayerType player) {
		return AppMain.gApp.gameClient().playerClient(player).getHQ() == HQType.NONE ? GamePhaseType.GAMEPHASE_SCAN : GamePhaseType.GAMEPHASE_FOUNDED;
	}
	public static BuildingType getBuildingTypeForOrder(OrderType orderType) {
		var app = AppMain.gApp;
		var infos = app.infos();
		// Takes the first building whose class carries this order type; NONE when none matches.
		var buildingInfo = infos.buildings().FirstOrDefault(o => infos.buildingClass(o.meClass).meOrderType == orderType);
		return buildingInfo != null ? buildingInfo.meType : BuildingType.NONE;
	}
	public static int GetOffworldProfit(PlayerType player, ResourceType resource) {
		var app = AppMain.gApp;
		var infos = app.infos();
		var game = app.gameClient();
		var marketClient = game.marketClient();
		// Profit of one launch is the launch quantity at offworld price, minus buying that
		// quantity at market price and the launch cost of every resource at its market price.
		// Example: quantity 10, offworld price 50, market price 20, and one resource with launch
		// cost 5 at price 10 gives 500 - (200 + 50) = 250.
		var totalLaunchAmount = infos.resource(resource).miLaunchQuantity;
		// resourceTotal
		var resourceOffworldTotal = totalLaunchAmount * marketClient.getWholeOffworldPrice(resource);
		// resourcePurchaseCost
		var resourcePurchaseLaunchTotal = totalLaunchAmount * marketClient.getWholePrice(resource);
		// launchCost
		var totalLaunchCost = 0;
		foreach(var info in infos.resources()) {
			var launchCost = info.miLaunchCost;
			totalLaunchCost += launchCost * marketClient.getWholePrice(info.meType);
		}
		// launchTotal
		var launchAndResourceCost = resourcePurchaseLaunchTotal + totalLaunchCost;
		var profit = resourceOffworldTotal - launchAndResourceCost;
		return profit;
	}
	public static PlayerType GetFirstWinningPlayer() {
		var app = AppMain.gApp;
		var game = app.gameClient();
		var winningTeam = game.getWinningTeam();
		var winningPlayer = PlayerType.NONE;
		if(winningTeam != TeamType.NONE) {
			// Returns the first living member of the winning team in enumeration order; NONE if
			// there is no winner or no living member.
			foreach(var plr in game.getPlayerClientAliveAll()) {
				if(plr.getTeam() == winningTeam) {
					winningPlayer = plr.getPlayer();
					break;
				}
			}
		}
		return winningPlayer;
	}
	public static bool CanPauseWithoutGuilt() {
		var app = AppMain.gApp;
		var game = app.gameClient();
		if( game.isGameOver() )
		    return true;
        if( app.isMultiplayer() )
            return false;
        return true;
	}
	public static bool CanConcede() {
		var app = AppMain.gApp;
		// True only when the active player is both alive and flagged by HasResigned.
		return app.activePlayerClient().isAlive() && app.HasResigned();
	}
}
