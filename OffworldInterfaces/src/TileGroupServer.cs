using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// A group of connected tiles, kept on the server only (GameServer's tile group dictionary): the
/// network of one player's HQ and building tiles that touch each other. The group reaches an HQ
/// when one of its tiles holds one; its tiles are then connected to the HQ.
/// </summary>
public class TileGroupServer : ITileGroupServer
{
	protected int miID = -1;
	protected PlayerType meOwner = PlayerType.NONE;
	protected bool mbConnectedToHQ;
	protected List<int> maiTiles = new List<int>();

	public TileGroupServer() { }

	public void init(int iID, PlayerType eOwner)
	{
		miID = iID;
		meOwner = eOwner;
	}

	void SerializeServer(object stream)
	{
		SimplifyIO.Data(stream, ref miID, "ID");
		SimplifyIO.Data(stream, ref meOwner, "Owner");
		SimplifyIO.Data(stream, ref mbConnectedToHQ, "ConnectedToHQ");
		SimplifyIO.Data(stream, ref maiTiles, "Tiles");
	}

	public void writeServerValues(BinaryWriter stream)
	{
		SerializeServer(stream);
	}
	public void readServerValues(BinaryReader stream, IGameServer pGame)
	{
		SerializeServer(stream);
	}

	public int getID()
	{
		return miID;
	}
	public PlayerType getOwner()
	{
		return meOwner;
	}
	public bool isConnectedToHQ()
	{
		return mbConnectedToHQ;
	}
	public List<int> getTiles()
	{
		return maiTiles;
	}
	public void addTile(ITileServer pTile)
	{
		maiTiles.Add(pTile.getID());
		if (pTile.isHQ())
		{
			mbConnectedToHQ = true;
		}
	}
}
