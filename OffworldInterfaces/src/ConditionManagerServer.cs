using System;
using System.Collections.Generic;
using System.Linq;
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

	/// <summary>
	/// The player who has won, NONE while the match goes on (always NONE when the settings skip
	/// the win). In turn: a living player meeting a win condition (conditions marked NoWin are
	/// never won); past the last day (GetConditionsLastDay) the player strictly ahead, by colony
	/// shares in a campaign and by share price otherwise (a tie plays on, overtime); and the
	/// default win, when the match has no win condition or one that keeps it: the last team
	/// still in the match.
	/// </summary>
	public PlayerType GetWinner()
	{
		IGameClient pGame = gameClient();
		if (pGame.gameSettings().mbSkipWin)
		{
			return PlayerType.NONE;
		}
		List<IPlayerClient> aPlayers = pGame.getPlayerClientAliveAll().Where(pPlayer => !pPlayer.isConcede()).ToList();
		foreach (IPlayerClient pPlayer in aPlayers)
		{
			foreach (ConditionType eCondition in maeWinConditions)
			{
				if (!infos().condition(eCondition).mbNoWin && isConditionMet(infos().condition(eCondition), pPlayer))
				{
					return pPlayer.getPlayer();
				}
			}
		}
		int iLastDay = GetConditionsLastDay();
		if (iLastDay > 0 && pGame.getDays() >= iLastDay && aPlayers.Count > 0)
		{
			Func<IPlayerClient, int> score = pPlayer => pGame.isCampaign() ? pPlayer.getColonySharesOwned() : pPlayer.getSharePrice();
			List<IPlayerClient> aRanked = aPlayers.OrderByDescending(score).ToList();
			if (aRanked.Count == 1 || score(aRanked[0]) > score(aRanked[1]))
			{
				return aRanked[0].getPlayer();
			}
		}
		if (maeWinConditions.Count == 0 || maeWinConditions.Any(eCondition => infos().condition(eCondition).mbUseDefaultWin))
		{
			if (pGame.getNumTeams() > 1 && pGame.countTeamsAlive(true) == 1)
			{
				return aPlayers[0].getPlayer();
			}
		}
		return PlayerType.NONE;
	}

	/// <summary>
	/// Lose conditions are a race: once a living player meets one, every living player of the
	/// other teams loses.
	/// </summary>
	public List<PlayerType> GetLosers()
	{
		List<PlayerType> aeLosers = new List<PlayerType>();
		List<IPlayerClient> aPlayers = gameClient().getPlayerClientAliveAll().ToList();
		foreach (ConditionType eCondition in maeLoseConditions)
		{
			foreach (IPlayerClient pPlayer in aPlayers)
			{
				if (isConditionMet(infos().condition(eCondition), pPlayer))
				{
					foreach (IPlayerClient pOther in aPlayers)
					{
						if (pOther.getTeam() != pPlayer.getTeam() && !aeLosers.Contains(pOther.getPlayer()))
						{
							aeLosers.Add(pOther.getPlayer());
						}
					}
				}
			}
		}
		return aeLosers;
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
