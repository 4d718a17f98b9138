using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of the map: it makes the terrain grid and the server tiles of a new match.
/// </summary>
public class MapServer : MapClient, IMapServer
{
	public MapServer(IGameClient pGame) { mGame = pGame; }

	public void init(int iWidth, int iHeight, IGameServer pGame)
	{
		mGame = pGame;
		mInfos = pGame.infos();
		mSettings = pGame.gameSettings();
		miWidth = iWidth;
		miHeight = iHeight;
		makeTerrainInfos();
	}

	public void initTiles()
	{
		IGameServer pGame = (IGameServer)mGame;
		maTiles = Enumerable.Range(0, numTiles()).Select(iID =>
		{
			TileServer pTile = new TileServer(pGame);
			pTile.init(pGame, iID, iID % getMapWidth(), iID / getMapWidth());
			return (ITileClient)pTile;
		}).ToList();
	}
}
