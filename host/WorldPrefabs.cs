// The world assets the game renderer spawns by path in a match (the game data's Globals.ASSET_PATH_* outside the UI):
// what each prefab holds, as the asset file would: the project's components and the engine components the code reads
// off them; no art (meshes and textures stay blank). Build fills each once, like UIPrefabs.
using System;
using UnityEngine;

namespace Host
{
	public static class WorldPrefabs
	{
		const string WORLD = "Prefabs/World/";

		public static void Build()
		{
			Fill("InternalData/Properties/RenderingProperties", go => go.AddComponent<RenderingProperties>());
			Fill("Terrain/EdgedHex", TerrainPiece);
			Fill(WORLD + "FogOfWarProjector", go => Projector(go));
			Fill(WORLD + "FogOfWarCamera", TextureCamera);
			Fill(WORLD + "HexGridProjector", go => Projector(go));
			Fill(WORLD + "HexGridCamera", TextureCamera);
			Fill(WORLD + "Track", Spline);
			Fill(WORLD + "BorderSplineLocal", Spline);
			Fill(WORLD + "BorderSplineOpponent", Spline);
			Fill(WORLD + "ShippingPath", Mesh);
			Fill(WORLD + "ShippingContainer", Mesh);
			Fill(WORLD + "ShippingContainersRow", Mesh);
			Fill(WORLD + "DeliveryShip", Mesh);
			foreach (string highlight in new[] { "TeamColorTile", "HighlightNormal", "ResourceNone", "ResourceTrace", "ResourceLow", "ResourceMedium", "ResourceHigh", "ScanNormal", "ScanResourceFound", "ScanEmpty", "BestTile" })
				Fill("Prefabs/Highlights/" + highlight, Mesh);
			Fill(WORLD + "BuildingDebugText", go => go.AddComponent<IxretecText>());
		}

		// A prefab is filled once: the blank one holds nothing but its transform.
		static void Fill(string path, Action<GameObject> build)
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			if (prefab.GetComponents<Component>().Length > 1)
			{
				return;
			}
			build(prefab);
		}

		static void Mesh(GameObject go)
		{
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
		}

		// one hex of the terrain: the ray that finds the tile under the mouse hits its box, whose top is the piece's height
		static void TerrainPiece(GameObject go)
		{
			Mesh(go);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, -0.5f, 0f);
			box.size = new Vector3(TileClient.TILE_WIDTH, 1f, TileClient.TILE_LENGTH);
		}

		// a mesh laid along a spline (tracks, borders)
		static void Spline(GameObject go)
		{
			Mesh(go);
			go.AddComponent<SplineMesh>();
		}

		// renders into a texture the projectors read
		static void TextureCamera(GameObject go)
		{
			go.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 0);
		}

		// a quad projected on the terrain: its material carries the tile data
		static MQuadTileRenderScript Projector(GameObject go)
		{
			Mesh(go);
			MQuadTileRenderScript script = go.AddComponent<MQuadTileRenderScript>();
			script.destinationMeshMaterial = new Material((Shader)null);
			return script;
		}
	}
}
