/*
 * Client-side copy of a quarterly report, holding its type, the turn it was last updated and its
 * lines, with binary read and write in one fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using OffworldInterfaces;

public class QuarterlyReportClient : IQuarterlyReportClient
{
	protected IGameClient mGame = null;
	protected QuarterlyReportType meType = QuarterlyReportType.NONE;
	protected List<QuarterlyReportLine> mLines = new List<QuarterlyReportLine>();
	protected int mTurnUpdated = -1;

	public QuarterlyReportClient()
	{
	}
	public QuarterlyReportClient(IGameClient pGame)
	{
		mGame = pGame;
	}

	private IGameClient gameClient()
	{
		return mGame;
	}
	protected IInfos infos()
	{
		return gameClient().infos();
	}

	public void writeValues(BinaryWriter stream)
	{
		// readValues must read the same fields in this order. The line count is written before the
		// lines so the reader knows how many to rebuild.
		SimplifyIO.Data(stream, ref meType, "Type");
		SimplifyIO.Data(stream, ref mTurnUpdated, "TurnUpdated");

		int numLines = mLines.Count();
		SimplifyIO.Data(stream, ref numLines, "NumLines");
		foreach (QuarterlyReportLine line in mLines)
		{
			line.Serialize(stream);
		}
	}
	public void readValues(BinaryReader stream)
	{
		SimplifyIO.Data(stream, ref meType, "Type");
		SimplifyIO.Data(stream, ref mTurnUpdated, "TurnUpdated");

		// Old lines are dropped first, so a read replaces the report rather than appending to it.
		mLines.Clear();
		int numLines = 0;
		SimplifyIO.Data(stream, ref numLines, "NumLines");
		for (int i = 0; i < numLines; ++i)
		{
			mLines.Add(new QuarterlyReportLine());
			mLines[i].Serialize(stream);
		}
	}

	public QuarterlyReportType getType()
	{
		return meType;
	}
	/// <summary>
	/// Returns the live list, so changes made by the caller affect this report.
	/// </summary>
	public List<QuarterlyReportLine> getLines()
	{
		return mLines;
	}
	public int getTurnUpdated()
	{
		return mTurnUpdated;
	}
}
