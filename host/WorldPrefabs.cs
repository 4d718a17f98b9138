// The world assets the game renderer spawns by path in a match (the game data's Globals.ASSET_PATH_* outside the UI):
// what each prefab holds, as the asset file would: the project's components and the engine components the code reads
// off them; no art (meshes and textures stay blank). Build fills each once, like UIPrefabs. The models the game data
// names (buildings and their construction sites, HQs, modules, units, weather events) are filled by the names in the
// data the game ships (Resources/Data).
using System;
using System.Xml;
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
			Fill(WORLD + "BuildingResourceText", go => go.AddComponent<IxretecText>());
			Fill(WORLD + "ShipmentIndicator", Spline);
			// the models: their renderers take the team colour, their Animator the working and construction states
			foreach (string path in Named("buildings", "zBuildingAsset")) Fill(path, Animated);
			foreach (string path in Named("buildings", "zConstructionAsset")) Fill(path, Animated);
			foreach (string path in Named("HQs", "zAsset")) Fill(path, Animated);
			foreach (string path in Named("modules", "zAsset")) Fill(path, Mesh);
			foreach (string path in Named("eventStates", "zAsset")) Fill(path, Animated);
			foreach (string path in Named("units", "zAsset")) Fill(path, go => { Animated(go); go.AddComponent<MAnimationController>(); });
		}

		// the values of one element in a data file the game ships
		static string[] Named(string data, string element)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Resources.Load<TextAsset>("Data/" + data).text);
			XmlNodeList nodes = doc.GetElementsByTagName(element);
			string[] values = new string[nodes.Count];
			for (int i = 0; i < values.Length; i++) values[i] = nodes[i].InnerText;
			return values;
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

		// a model that animates
		static void Animated(GameObject go)
		{
			Mesh(go);
			go.AddComponent<Animator>();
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
