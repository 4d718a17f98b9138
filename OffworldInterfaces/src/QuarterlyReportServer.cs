using System;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of the quarterly report: it builds the report and marks it for sending.
/// </summary>
public class QuarterlyReportServer : QuarterlyReportClient, IQuarterlyReportServer
{
	private bool mbDirty;

	public QuarterlyReportServer(IGameClient pGame) : base(pGame) { }

	public bool isDirty()
	{
		return mbDirty;
	}
	public void clearDirty()
	{
		mbDirty = false;
	}

	/// <summary>
	/// Each quarter (GameServer.incrementHour, at an auction hour) reports on the next subject in
	/// turn: one line per living player, the highest value first.
	/// </summary>
	public void updateReport()
	{
		int iNumTypes = Enum.GetValues(typeof(QuarterlyReportType)).Length - 1;
		meType = (QuarterlyReportType)(((int)meType + 1) % iNumTypes);
		mTurnUpdated = mGame.getTurnCount();
		mLines = mGame.getPlayerClientAliveAll().Select(pPlayer => makeLine(pPlayer)).OrderByDescending(line => line.mValue1).ToList();
		mbDirty = true;
	}

	QuarterlyReportLine makeLine(IPlayerClient pPlayer)
	{
		PlayerType ePlayer = pPlayer.getPlayer();
		switch (meType)
		{
			case QuarterlyReportType.CASH:
				return new QuarterlyReportLine(ePlayer, pPlayer.getMoney(), -1, ResourceType.NONE);
			case QuarterlyReportType.DEBT:
				return new QuarterlyReportLine(ePlayer, -pPlayer.getDebt(), -1, ResourceType.NONE);
			case QuarterlyReportType.NET_WORTH:
				return new QuarterlyReportLine(ePlayer, pPlayer.calculateTotalStockValue(pPlayer.getDebt()), -1, ResourceType.NONE);
			case QuarterlyReportType.STOCKPILE_VALUE:
			{
				// The resource whose stockpile would sell for the most.
				QuarterlyReportLine pBest = new QuarterlyReportLine(ePlayer, 0, 0, ResourceType.NONE);
				foreach (InfoResource pResource in infos().resources())
				{
					int iQuantity = pPlayer.getWholeResourceStockpile(pResource.meType, false);
					int iValue = mGame.marketClient().calculateSellRevenue(pResource.meType, Math.Max(0, iQuantity), 1);
					if (iValue > pBest.mValue1)
					{
						pBest = new QuarterlyReportLine(ePlayer, iValue, iQuantity, pResource.meType);
					}
				}
				return pBest;
			}
			case QuarterlyReportType.RESOURCE_PRODUCTION:
			{
				// The resource whose production earns the most in a day at the market price.
				int iTurnsPerDay = infos().hours().Sum(pHour => pHour.miMinutes) / infos().Globals.MINUTES_PER_TURN;
				QuarterlyReportLine pBest = new QuarterlyReportLine(ePlayer, 0, -1, ResourceType.NONE);
				foreach (InfoResource pResource in infos().resources())
				{
					int iValue = pPlayer.getResourceRate(pResource.meType) * mGame.marketClient().getWholePrice(pResource.meType) / 1000 * iTurnsPerDay;
					if (iValue > pBest.mValue1)
					{
						pBest = new QuarterlyReportLine(ePlayer, iValue, -1, pResource.meType);
					}
				}
				return pBest;
			}
			case QuarterlyReportType.SABOTAGE_TARGET:
			{
				// How often the other players sabotaged this one.
				int iCount = 0;
				for (PlayerType eAttacker = 0; eAttacker < mGame.getNumPlayers(); eAttacker++)
				{
					iCount += mGame.statsClient().getStat(StatsType.SABOTAGE_TARGET, 0, eAttacker, (int)ePlayer);
				}
				return new QuarterlyReportLine(ePlayer, iCount, -1, ResourceType.NONE);
			}
			default:
			{
				// BLACK_MARKET_HACKER_ARRAY: money spent on the black market.
				int iSpent = infos().blackMarkets().Sum(pBlackMarket => mGame.statsClient().getStat(StatsType.BLACK_MARKET, 1, ePlayer, pBlackMarket.miType));
				return new QuarterlyReportLine(ePlayer, iSpent, -1, ResourceType.NONE);
			}
		}
	}
}
