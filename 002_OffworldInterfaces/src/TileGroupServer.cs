using System.IO;
using OffworldInterfaces;

/// <summary>
/// A group of connected tiles, kept on the server only (GameServer's tile group dictionary).
/// </summary>
public class TileGroupServer : ITileGroupServer
{
	protected IGameServer mGame = null;
	protected int miID = -1;

	public TileGroupServer() { }

	public void writeServerValues(BinaryWriter stream)
	{
		SimplifyIO.Data(stream, ref miID, "ID");
	}
	public void readServerValues(BinaryReader stream, IGameServer pGame)
	{
		mGame = pGame;
		SimplifyIO.Data(stream, ref miID, "ID");
	}

	public int getID()
	{
		return miID;
	}
}
