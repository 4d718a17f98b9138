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

	/// <summary>
	/// The day by whose end the match is decided: the seventh in a SEVEN_DAYS match; the
	/// conditions of the data set no day (0, no last day).
	/// </summary>
	public int GetConditionsLastDay()
	{
		return gameClient().isGameOption(GameOptionType.SEVEN_DAYS) ? 7 : 0;
	}

	/// <summary>
	/// The active player's progress towards each win condition, one condition per paragraph;
	/// empty when the match has none.
	/// </summary>
	public string GetConditionsProgressText()
	{
		IPlayerClient pPlayer = gameClient().playerClient(AppMain.gApp.getActivePlayer());
		List<string> azProgress = new List<string>();
		foreach (ConditionType eCondition in maeWinConditions)
		{
			InfoCondition pCondition = infos().condition(eCondition);
			if (!pCondition.mbNoWin)
			{
				azProgress.Add(GetConditionProgressText(pCondition, pPlayer));
			}
		}
		return string.Join("\n\n", azProgress);
	}

	/// <summary>
	/// One line per requirement of the condition: what the player has against what it needs.
	/// </summary>
	public string GetConditionProgressText(InfoCondition condition, IPlayerClient player)
	{
		List<string> azLines = new List<string>();
		if (condition.meRequiredHQLevel != HQLevelType.NONE)
		{
			string zHave = (player.getHQ() == HQType.NONE) ? "-" : TextHelpers.TEXT(infos().HQLevel(player.getHQHighest()).meName);
			azLines.Add(TextHelpers.TEXT(infos().HQLevel(condition.meRequiredHQLevel).meName) + ": " + zHave);
		}
		if (condition.miRequiredMoney > 0)
		{
			azLines.Add("$: " + player.getMoney() + " / " + condition.miRequiredMoney);
		}
		foreach (InfoBuilding pBuilding in infos().buildings())
		{
			int iRequired = condition.maiRequiredBuildings[pBuilding.miType];
			if (iRequired > 0)
			{
				azLines.Add(TextHelpers.TEXT(pBuilding.meName) + ": " + player.getBuildingCount(pBuilding.meType) + " / " + iRequired);
			}
		}
		foreach (InfoResource pResource in infos().resources())
		{
			int iRequired = condition.maiRequiredResources[pResource.miType];
			if (iRequired > 0)
			{
				azLines.Add(TextHelpers.TEXT(pResource.meName) + ": " + player.getWholeResourceStockpile(pResource.meType, false) + " / " + iRequired);
			}
		}
		return string.Join("\n", azLines);
	}

	/// <summary>
	/// The player meets every requirement of the condition.
	/// </summary>
	protected bool isConditionMet(InfoCondition pCondition, IPlayerClient pPlayer)
	{
		if (pCondition.meRequiredHQLevel != HQLevelType.NONE && (pPlayer.getHQ() == HQType.NONE || pPlayer.getHQHighest() < pCondition.meRequiredHQLevel))
		{
			return false;
		}
		if (pPlayer.getMoney() < pCondition.miRequiredMoney)
		{
			return false;
		}
		foreach (InfoBuilding pBuilding in infos().buildings())
		{
			if (pPlayer.getBuildingCount(pBuilding.meType) < pCondition.maiRequiredBuildings[pBuilding.miType])
			{
				return false;
			}
		}
		foreach (InfoResource pResource in infos().resources())
		{
			if (pPlayer.getWholeResourceStockpile(pResource.meType, false) < pCondition.maiRequiredResources[pResource.miType])
			{
				return false;
			}
		}
		return true;
	}
}
