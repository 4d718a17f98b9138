/*
 * Keeps inspector-assigned catalogs of terrain pieces and hands them out to terrain generation:
 * edge chunks by index, random height maps, a rarity-weighted chasm chunk and the largest fitting
 * hill chunk. SortPieces reorders edgeChunks in place, so indices given to GetEdgeMesh refer to
 * the sorted order once it has run. ProcessCraterPresets handles each crater set in turn. It walks
 * the set's chained crater chunks twice, first to find a bounding box and then to stamp slope
 * tiles into a width-by-height grid. It then flood-fills the enclosed interior as center tiles and
 * hands every preset to WriteCraterPresetXML.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using OffworldInterfaces;

public class TerrainCollector : MonoBehaviour
{
	public TerrainEdgeChunk[]		edgeChunks;
	public TerrainCraterChunk[]		craterChunks;
	public TerrainCraterSet[]		craterSets;
	public TerrainChasmChunk[]		chasmChunks;
	public TerrainHillChunk[]		hillChunks;
	public Texture2D				displacement;
	public Texture2D[]				heightMaps;

	/// <summary>
	/// Orders edgeChunks by edgeDirections length, longest first, keeping the existing order among
	/// equal lengths. It finds the maximum, then sweeps every length from that maximum down to
	/// zero; lengths 2,3,2 become 3,2,2. Each chunk matches exactly one length, so the new array is
	/// filled completely.
	/// </summary>
	public void SortPieces()
	{
		TerrainEdgeChunk[] newEdgeChunks = new TerrainEdgeChunk[ edgeChunks.Length ];
		int maxPieceLength = 0;
		for( int i = 0; i < edgeChunks.Length; i++ )
		{
			if( edgeChunks[ i ].edgeDirections.Length > maxPieceLength )
			{
				maxPieceLength = edgeChunks[ i ].edgeDirections.Length;
			}
		}
		int curPlaceIdx = 0;
		while( maxPieceLength >= 0 )
		{
			for( int i = 0; i < edgeChunks.Length; i++ )
			{
				if( edgeChunks[ i ].edgeDirections.Length == maxPieceLength )
				{
					newEdgeChunks[ curPlaceIdx ] = edgeChunks[ i ];
					curPlaceIdx++;
				}
			}
			maxPieceLength--;
		}
		edgeChunks = newEdgeChunks;
	}

	public Texture2D[] GetHeightMaps( int numMaps )
	{
		Texture2D[] heightMapsTemp = new Texture2D[ numMaps ];
		// Both ids start at -1 so the first slot always draws, even when only one map exists.
		int id = -1;
		int prevId = -1;
		for( int i = 0; i < numMaps; i++ )
		{
			while(  prevId == id && ( heightMaps.Length > 1 || id == -1 ) )
			{
				// The 0.9999 factor keeps the index below Length when Random.value returns 1. The
				// loop redraws until the index differs from the previous pick, so consecutive maps
				// never repeat. With exactly one height map that map is reused.
				id = Mathf.FloorToInt( UnityEngine.Random.value * heightMaps.Length * 0.9999f );
			}
			heightMapsTemp[ i ] = heightMaps[ id ];
			prevId = id;
		}
		return heightMapsTemp;
	}

	/// <summary>
	/// The index counts positions in edgeChunks as currently ordered.
	/// </summary>
	public Transform GetEdgeMesh( int index, bool isCanyon )
	{
		if( isCanyon )
		{
			return edgeChunks[ index ].canyonPrefab;
		}
		else
		{
			return edgeChunks[ index ].plateauPrefab;
		}
	}

	/// <summary>
	/// Each chunk weighs 5 / rarity, so a higher rarity makes it less likely. cumulativeRarity
	/// holds running totals, and the draw picks the first total not below it. Rarities 1 and 4 give
	/// weights 5 and 1.25 and totals 5 and 6.25; a draw of 5.5 passes 5 and selects the second
	/// chunk, which wins 20% of the time.
	/// </summary>
	public TerrainChasmChunk RandomWeightedChasmChunk()
	{
		float totalRarity = 0.0f;
		float[] cumulativeRarity = new float[ chasmChunks.Length ];
		cumulativeRarity[ 0 ] = 0.0f;
		for( int i = 0; i < chasmChunks.Length; i++ )
		{
			totalRarity += 5.0f / chasmChunks[ i ].rarity;
			cumulativeRarity[ i ] = totalRarity;
		}
		float rand = UnityEngine.Random.value * totalRarity;
		int index = 0;
		// The index bound stops at the last chunk, so the loop cannot run past the array.
		while( cumulativeRarity[ index ] < rand && index < chasmChunks.Length - 1 )
		{
			index++;
		}
		return chasmChunks[ index ];
	}

	/// <summary>
	/// Only chunks whose plateauType equals nearEdge and whose additionalTiles and exclusiveTiles
	/// counts are strictly below numTiles and nonOverTiles qualify. Among them it keeps those with
	/// the most additional tiles, collecting ties, and returns null when none qualifies.
	/// </summary>
	public TerrainHillChunk GetHillChunk( int numTiles, int nonOverTiles, bool nearEdge )
	{
		TerrainHillChunk bestChunk = null;
		List<int> bestIndices = new List<int>();
		for( int i = hillChunks.Length - 1; i >= 0; i-- )
		{
			if( hillChunks[ i ].plateauType == nearEdge && hillChunks[ i ].additionalTiles.Length < numTiles && hillChunks[ i ].exclusiveTiles.Length < nonOverTiles )
			{
				if( bestChunk == null )
				{
					bestChunk = hillChunks[ i ];
					bestIndices.Add( i );
				}
				else if( hillChunks[ i ].additionalTiles.Length > bestChunk.additionalTiles.Length )
				{
					bestChunk = hillChunks[ i ];
					bestIndices.Clear();
					bestIndices.Add( i );
				}
				else if( hillChunks[ i ].additionalTiles.Length == bestChunk.additionalTiles.Length )
				{
					bestChunk = hillChunks[ i ];
					bestIndices.Add( i );
				}
			}
		}

		if( bestIndices.Count > 1 )
		{
			// The 0.999 factor keeps the index below Count when Random.value returns 1.
			int trueBestIndex = bestIndices[ Mathf.FloorToInt( UnityEngine.Random.value * bestIndices.Count * 0.999f ) ];
			bestChunk = hillChunks[ trueBestIndex ];
		}
		return bestChunk;
	}

	void Start()
	{
	}

	public void ProcessCraterPresets()
	{
		TerrainCraterPreset[] cratePresets = new TerrainCraterPreset[ craterSets.Length ];

		for( int p = 0; p < cratePresets.Length; p++ )
		{
			cratePresets[ p ] = new TerrainCraterPreset();
			List<int> tileXValues = new List<int>();
			List<int> tileYValues = new List<int>();

			// The box starts around the chain's start tile at (0,1), so it holds that tile even
			// before any step is recorded.
			int xMin = 0;
			int xMax = 0;
			int yMin = 1;
			int yMax = 1;

			int curX = 0;
			int curY = 1;
			DirectionType curInDir = DirectionType.E;
			DirectionType curOutDir = DirectionType.E;

			// First pass only records coordinates for the bounding box. For each chunk, the
			// additionalTiles walk and the edgeDirections walk both start from the chunk's entry
			// tile, and only the edge walk moves the entry point on to the next chunk.
			for( int i = 0; i < craterSets[ p ].craterChunkIDs.Length; i++ )
			{
				TerrainCraterChunk curCrater = craterChunks[ craterSets[ p ].craterChunkIDs[ i ] ];
				// dirIndex rotates this chunk's stored directions relative to the direction the
				// chain entered it.
				int dirIndex = (int)curInDir - 2;

				int tempX = curX;
				int tempY = curY;
				for( int j = 0; j < curCrater.additionalTiles.Length; j++ )
				{
					curOutDir = Utils.wrapDirection( curCrater.additionalTiles[ j ], dirIndex );
					tempX += Utils.directionOffsetX( curOutDir, tempY );
					tempY += Utils.directionOffsetY( curOutDir );
					tileXValues.Add( tempX );
					tileYValues.Add( tempY );
				}
				tempX = curX;
				tempY = curY;
				for( int j = 0; j < curCrater.edgeDirections.Length; j++ )
				{
					curOutDir = Utils.wrapDirection( curCrater.edgeDirections[ j ], dirIndex );
					tempX += Utils.directionOffsetX( curOutDir, tempY );
					tempY += Utils.directionOffsetY( curOutDir );
					tileXValues.Add( tempX );
					tileYValues.Add( tempY );
				}

				curX = tempX;
				curY = tempY;

				// The next chunk enters along this chunk's last rotated edge step, so every crater
				// chunk needs at least one edge direction.
				curInDir = Utils.wrapDirection( curCrater.edgeDirections[ curCrater.edgeDirections.Length - 1 ], dirIndex );
			}

			for( int i = 0; i < tileXValues.Count; i++ )
			{
				xMin = Mathf.Min( xMin, tileXValues[ i ] );
				xMax = Mathf.Max( xMax, tileXValues[ i ] );
				yMin = Mathf.Min( yMin, tileYValues[ i ] );
				yMax = Mathf.Max( yMax, tileYValues[ i ] );
			}

			// Both ranges are inclusive, so a box from x = -2 to 3 is 6 wide.
			int width = xMax - xMin + 1;
			int height = yMax - yMin + 1;
			cratePresets[ p ] = new TerrainCraterPreset();
			cratePresets[ p ].width = width;
			cratePresets[ p ].centerTiles = new bool[ width * height ];
			cratePresets[ p ].slopes = new bool[ width * height ];
			cratePresets[ p ].craterChunkDirections = new int[ width * height ];
			cratePresets[ p ].craterChunkIDs = new int[ width * height ];
			for( int i = 0; i < width * height; i++ )
			{
				cratePresets[ p ].centerTiles[ i ] = false;
				cratePresets[ p ].slopes[ i ] = false;
				cratePresets[ p ].craterChunkDirections[ i ] = -1;
				cratePresets[ p ].craterChunkIDs[ i ] = -1;
			}

			curX = curY = 0;
			// Shifts the walk so the box minimum lands at grid cell 0. The y shift keeps the +1
			// because the first pass started at y = 1. Since x offsets depend on the row, an odd
			// row shift also moves x by one column.
			curX = -xMin - (-yMin) % 2;
			curY = -yMin + 1;
			curInDir = DirectionType.E;
			curOutDir = DirectionType.E;

			for( int i = 0; i < craterSets[ p ].craterChunkIDs.Length; i++ )
			{
				TerrainCraterChunk curCrater = craterChunks[ craterSets[ p ].craterChunkIDs[ i ] ];
				int dirIndex = (int)curInDir - 2;

				int tempX = curX;
				int tempY = curY;
				int id = tempX + tempY * width;
				// Only each chunk's entry cell records its chunk ID and entry direction; every
				// other cell keeps -1.
				cratePresets[ p ].craterChunkDirections[ id ] = (int)curInDir;
				cratePresets[ p ].craterChunkIDs[ id ] = craterSets[ p ].craterChunkIDs[ i ];
				for( int j = 0; j < curCrater.additionalTiles.Length; j++ )
				{
					curOutDir = Utils.wrapDirection( curCrater.additionalTiles[ j ], dirIndex );
					tempX += Utils.directionOffsetX( curOutDir, tempY );
					tempY += Utils.directionOffsetY( curOutDir );
					id = tempX + tempY * width;
					cratePresets[ p ].slopes[ id ] = true;
				}
				tempX = curX;
				tempY = curY;
				for( int j = 0; j < curCrater.edgeDirections.Length; j++ )
				{
					curOutDir = Utils.wrapDirection( curCrater.edgeDirections[ j ], dirIndex );
					tempX += Utils.directionOffsetX( curOutDir, tempY );
					tempY += Utils.directionOffsetY( curOutDir );
					id = tempX + tempY * width;
					cratePresets[ p ].slopes[ id ] = true;
				}

				curX = tempX;
				curY = tempY;

				curInDir = Utils.wrapDirection( curCrater.edgeDirections[ curCrater.edgeDirections.Length - 1 ], dirIndex );
			}

			bool inBetween = false;
			bool prevIsSlope = false;
			int emptyAreaDirPoint = -1;
			List<int> emptyAreaAdditions = new List<int>();
			// Scans row by row for a non-slope run lying between two slope tiles in the same row.
			// The first such run's start cell seeds the interior, and the scan stops there, so at
			// most one enclosed region is filled.
			for( int i = 0; !inBetween && i < width * height; i++ )
			{
				if( i % width == 0 )
				{
					emptyAreaDirPoint = -1;
					prevIsSlope = false;
				}
				if( !prevIsSlope && cratePresets[ p ].slopes[ i ] )
				{
					prevIsSlope = true;
					if( emptyAreaDirPoint != -1 )
					{
						inBetween = true;

						emptyAreaAdditions.Add( emptyAreaDirPoint );
						cratePresets[ p ].centerTiles[ emptyAreaDirPoint ] = true;
					}
					emptyAreaDirPoint = -1;
				}
				else if( prevIsSlope && !cratePresets[ p ].slopes[ i ] )
				{
					prevIsSlope = false;
					emptyAreaDirPoint = i;
				}
			}

			// Breadth-first fill from the seed through directions NW to W. Slope and
			// already-filled cells block it, and IDFromXY rejects cells outside the box.
			while( emptyAreaAdditions.Count > 0 )
			{
				List<int> nextAdditions = new List<int>();
				for( int i = 0; i < emptyAreaAdditions.Count; i++ )
				{
					for( DirectionType dir = DirectionType.NW; dir <= DirectionType.W; dir++ )
					{
						int id = emptyAreaAdditions[ i ];
						int x = XFromID( id, width ) + Utils.directionOffsetX( dir, YFromID( id, width ) );
						int y = YFromID( id, width ) + Utils.directionOffsetY( dir );
						int nextID = IDFromXY( x, y, width, height );
						if( nextID != -1 && !cratePresets[ p ].slopes[ nextID ] && !cratePresets[ p ].centerTiles[ nextID ] )
						{
							nextAdditions.Add( nextID );
							cratePresets[ p ].centerTiles[ nextID ] = true;
						}
					}
				}
				emptyAreaAdditions = nextAdditions;
			}
		}

		WriteCraterPresetXML( cratePresets );
	}

	/// <summary>
	/// Writes one Entry per preset, with its array position as id and its grid width. Each grid is
	/// flattened row-major into one string: X or _ for center and slope flags, and space-separated
	/// numbers for chunk IDs and directions. IDs are written plus 200 and directions plus 1, so an
	/// empty cell (-1) shows as 199 and 0.
	/// </summary>
	public void WriteCraterPresetXML( TerrainCraterPreset[] presets )
	{
		System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
		settings.Indent = true;
		settings.NewLineOnAttributes = true;
		using( XmlWriter writer = XmlWriter.Create( "Assets\\MarsGame\\Prefabs\\Resources\\Terrain\\CraterPresets.xml", settings ) )
		{
			writer.WriteStartDocument();
			writer.WriteStartElement( "CraterPresets" );
			for( int i = 0; i < presets.Length; i++ )
			{
				writer.WriteStartElement( "Entry" );
				writer.WriteElementString( "id", i.ToString() );
				writer.WriteElementString( "width", presets[ i ].width.ToString() );
				string s1 = string.Empty;
				string s2 = string.Empty;
				string s3 = string.Empty;
				string s4 = string.Empty;
				for( int j = 0; j < presets[ i ].centerTiles.Length; j++ )
				{
					s1 += presets[ i ].centerTiles[ j ] ? "X" : "_";
					s2 += presets[ i ].slopes[ j ] ? "X" : "_";
					s3 += (presets[ i ].craterChunkIDs[ j ] + 200).ToString() + " ";
					s4 += (presets[ i ].craterChunkDirections[ j ] + 1).ToString() + " ";
				}
				writer.WriteElementString( "centerTiles", s1 );
				writer.WriteElementString( "slopes", s2 );
				writer.WriteElementString( "chunkID", s3 );
				writer.WriteElementString( "chunkDir", s4 );
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
		}
	}

	/// <summary>
	/// Row-major helpers matching the preset arrays; IDFromXY returns -1 for coordinates outside
	/// the width-by-height box.
	/// </summary>
	int XFromID( int index, int width )
	{
		return index % width;
	}

	int YFromID( int index, int width )
	{
		return index / width;
	}

	int IDFromXY( int x, int y, int width, int height )
	{
		if( x < 0 || x >= width || y < 0 || y >= height )
		{
			return -1;
		}
		return x + y * width;
	}
}

/// <summary>
/// Serializable doubly linked record of one edge tile: its index, edge, entry and exit directions,
/// and map-border and instanced flags. Nothing in it links or walks nodes.
/// </summary>
[ Serializable ]
public class TerrainEdgeNode
{
	public TerrainEdgeNode prev;
	public TerrainEdgeNode next;
	public int index;
	public DirectionType edgeDir;
	public DirectionType inDir;
	public DirectionType outDir;
	public bool isMapBorder;
	public bool instanced;
}
