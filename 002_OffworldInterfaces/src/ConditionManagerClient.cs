using System;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// Client copy of the win and lose conditions of the match.
/// </summary>
public class ConditionManagerClient : IConditionManagerClient
{
	protected IGameClient mGame = null;

	public ConditionManagerClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum ConditionManagerDirtyType
	{
		FIRST = 0,
		maeWinConditions,
		maeLoseConditions,

		NUM_TYPES
	}

	private HashSet<ConditionManagerDirtyType> mseDirtyBits = new HashSet<ConditionManagerDirtyType>();

	private bool isDirty(ConditionManagerDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(ConditionManagerDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected List<ConditionType> maeWinConditions = new List<ConditionType>();
	protected List<ConditionType> maeLoseConditions = new List<ConditionType>();

	/// <summary>
	/// One routine for both directions: stream is the writer or the reader.
	/// </summary>
	public void Serialize(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(ConditionManagerDirtyType.maeWinConditions) || bAll)
			SimplifyIO.Data(stream, ref maeWinConditions, "WinConditions");
		if (isDirty(ConditionManagerDirtyType.maeLoseConditions) || bAll)
			SimplifyIO.Data(stream, ref maeLoseConditions, "LoseConditions");
	}

	public int GetConditionsLastDay()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public string GetConditionsProgressText()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public string GetConditionProgressText(InfoCondition condition, IPlayerClient player)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
