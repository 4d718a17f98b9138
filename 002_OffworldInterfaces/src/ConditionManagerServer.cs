using System;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// Server side of the condition manager: it holds the match's win and lose conditions and tests
/// them.
/// </summary>
public class ConditionManagerServer : ConditionManagerClient, IConditionManagerServer
{
	public ConditionManagerServer(IGameClient pGame) : base(pGame) { }

	public ConditionManagerServer(IGameServer pGame, List<ConditionType> aeWinConditions, List<ConditionType> aeLoseConditions) : base(pGame)
	{
		foreach (ConditionType eCondition in aeWinConditions)
		{
			AddWinCondition(eCondition);
		}
		foreach (ConditionType eCondition in aeLoseConditions)
		{
			AddLoseCondition(eCondition);
		}
	}

	public PlayerType GetWinner()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public List<PlayerType> GetLosers()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void AddWinCondition(ConditionType conditionType)
	{
		maeWinConditions.Add(conditionType);
		makeDirty(ConditionManagerDirtyType.maeWinConditions);
	}
	public void AddLoseCondition(ConditionType conditionType)
	{
		maeLoseConditions.Add(conditionType);
		makeDirty(ConditionManagerDirtyType.maeLoseConditions);
	}
}
