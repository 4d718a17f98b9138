using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Client copy of the game statistics. A stat is kept under its kind, sub-stat, player and item
/// index; a stat never changed reads 0. The price histories hold one list per resource and one per
/// player.
/// </summary>
public class StatsClient : IStatsClient
{
	protected IGameClient mGame = null;

	public StatsClient() { }
	public StatsClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum StatsDirtyType
	{
		FIRST = 0,
		mStats,
		maaiResourcePrices,
		maaiStockPrices,

		NUM_TYPES
	}

	private HashSet<StatsDirtyType> mseDirtyBits = new HashSet<StatsDirtyType>();

	private bool isDirty(StatsDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(StatsDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (StatsDirtyType i = 0; i < StatsDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected Dictionary<Tuple<StatsType, int, PlayerType, int>, int> mStats = new Dictionary<Tuple<StatsType, int, PlayerType, int>, int>();
	protected List<List<int>> maaiResourcePrices = new List<List<int>>();
	protected List<List<int>> maaiStockPrices = new List<List<int>>();

	/// <summary>
	/// A count, then per stat its kind, sub-stat, player, index and value.
	/// </summary>
	void StatsData(object stream)
	{
		List<KeyValuePair<Tuple<StatsType, int, PlayerType, int>, int>> aStats = mStats.ToList();
		int iCount = aStats.Count;
		SimplifyIO.Data(stream, ref iCount, "NumStats");
		if (stream is BinaryReader)
		{
			mStats.Clear();
		}
		for (int i = 0; i < iCount; i++)
		{
			// Writing takes the stats in turn; reading overwrites these values with the ones read.
			Tuple<StatsType, int, PlayerType, int> key = (i < aStats.Count) ? aStats[i].Key : Tuple.Create(StatsType.RESOURCE, 0, PlayerType.NONE, 0);
			StatsType eType = key.Item1;
			int iSubStat = key.Item2;
			PlayerType ePlayer = key.Item3;
			int iIndex = key.Item4;
			int iValue = (i < aStats.Count) ? aStats[i].Value : 0;
			SimplifyIO.Data(stream, ref eType, "Type");
			SimplifyIO.Data(stream, ref iSubStat, "SubStat");
			SimplifyIO.Data(stream, ref ePlayer, "Player");
			SimplifyIO.Data(stream, ref iIndex, "Index");
			SimplifyIO.Data(stream, ref iValue, "Value");
			mStats[Tuple.Create(eType, iSubStat, ePlayer, iIndex)] = iValue;
		}
	}

	/// <summary>
	/// A count of lists, then each list.
	/// </summary>
	static void PricesData(object stream, ref List<List<int>> value, string name)
	{
		int iCount = value.Count;
		SimplifyIO.Data(stream, ref iCount, name + "Count");
		if (stream is BinaryReader)
		{
			value = Enumerable.Range(0, iCount).Select(i => new List<int>()).ToList();
		}
		for (int i = 0; i < iCount; i++)
		{
			List<int> aiPrices = value[i];
			SimplifyIO.Data(stream, ref aiPrices, name);
			value[i] = aiPrices;
		}
	}

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(StatsDirtyType.mStats) || bAll)
			StatsData(stream);
		if (isDirty(StatsDirtyType.maaiResourcePrices) || bAll)
			PricesData(stream, ref maaiResourcePrices, "ResourcePrices");
		if (isDirty(StatsDirtyType.maaiStockPrices) || bAll)
			PricesData(stream, ref maaiStockPrices, "StockPrices");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	public List<List<int>> ResourcePrices
	{
		get { return maaiResourcePrices; }
	}
	public List<List<int>> StockPrices
	{
		get { return maaiStockPrices; }
	}

	/// <summary>
	/// Runs after each update the client takes in: on a new turn it adds the colony price of each
	/// resource and the share price of each player to the histories, one sample per turn.
	/// </summary>
	public void Update()
	{
		IGameClient pGame = gameClient();
		if (pGame.marketClient() == null)
		{
			return;
		}
		if (maaiResourcePrices.Count == 0)
		{
			maaiResourcePrices = infos().resources().Select(pResource => new List<int>()).ToList();
			maaiStockPrices = pGame.getPlayerClientAll().Select(pPlayer => new List<int>()).ToList();
		}
		while (maaiResourcePrices[0].Count <= pGame.getTurnCount())
		{
			foreach (InfoResource pResource in infos().resources())
			{
				maaiResourcePrices[pResource.miType].Add(pGame.marketClient().getPrice(pResource.meType));
			}
			foreach (IPlayerClient pPlayer in pGame.getPlayerClientAll())
			{
				maaiStockPrices[(int)pPlayer.getPlayer()].Add(pPlayer.getSharePrice());
			}
		}
	}

	public int getStat(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex)
	{
		int iValue;
		return mStats.TryGetValue(Tuple.Create(eType, iSubStat, ePlayer, iIndex), out iValue) ? iValue : 0;
	}
	/// <summary>
	/// The player's share, in percent, of what all players reached in the same stat.
	/// </summary>
	public int getStatPercent(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex)
	{
		int iTotal = 0;
		for (PlayerType eLoopPlayer = 0; eLoopPlayer < gameClient().getNumPlayers(); eLoopPlayer++)
		{
			iTotal += getStat(eType, iSubStat, eLoopPlayer, iIndex);
		}
		return (iTotal == 0) ? 0 : getStat(eType, iSubStat, ePlayer, iIndex) * 100 / iTotal;
	}
	/// <summary>
	/// Resources put into buildings and HQs: what constructions and HQ upgrades consumed.
	/// </summary>
	public int getConstructionConsumed(PlayerType ePlayer, ResourceType eResource)
	{
		return getStat(StatsType.RESOURCE, (int)ResourceStatType.CONSTRUCTION_CONSUMED, ePlayer, (int)eResource) + getStat(StatsType.RESOURCE, (int)ResourceStatType.UPGRADE_CONSUMED, ePlayer, (int)eResource);
	}
	public int getConstructionConsumedPercent(PlayerType ePlayer, ResourceType eResource)
	{
		int iTotal = 0;
		for (PlayerType eLoopPlayer = 0; eLoopPlayer < gameClient().getNumPlayers(); eLoopPlayer++)
		{
			iTotal += getConstructionConsumed(eLoopPlayer, eResource);
		}
		return (iTotal == 0) ? 0 : getConstructionConsumed(ePlayer, eResource) * 100 / iTotal;
	}
}
