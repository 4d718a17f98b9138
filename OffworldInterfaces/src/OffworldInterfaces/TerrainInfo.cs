/*
 * Stores one tile's terrain, height, wind and ice values behind plain get/set properties. The
 * constructor sets those four values and resets the crater fields to defaults.
 */
using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Holding class that contains terrain information about a single tile
	/// being sent from the sim to the UI.
	/// </summary>
	public class TerrainInfo
	{
		public TerrainInfo(TerrainType eTerrain, HeightType eHeight, WindType eWind, IceType eIce)
		{
			meTerrain = eTerrain;
			meHeight = eHeight;
			meWind = eWind;
			meIce = eIce;
			// The constructor always resets these three, so callers must set them afterwards
			// through the properties.
			miCraterChunkID = -1;
			meCraterChunkDir = DirectionType.E;
			miIsCrater = 0;
		}

		public TerrainType Terrain					
		{
			get { return meTerrain; }
			set { meTerrain = value; }
		}
		public HeightType Height						
		{
			get { return meHeight; }
			set { meHeight = value; }
		}
		public WindType Wind							
		{
			get { return meWind; }
			set { meWind = value; }
		}
		public IceType Ice							
		{
			get { return meIce; }
			set { meIce = value; }
		}
		public int CraterChunkID					
		{
			get { return miCraterChunkID; }
			set { miCraterChunkID = value; }
		}
		public DirectionType CraterChunkDir	
		{
			get { return meCraterChunkDir; }
			set { meCraterChunkDir = value; }
		}
		/// <summary>
		/// This is an int, not a bool, so it is read and written as a number, starting at 0.
		/// </summary>
		public int IsCrater						
		{
			get { return miIsCrater; }
			set { miIsCrater = value; }
		}

		private TerrainType					meTerrain;
		private HeightType					meHeight;
		private WindType						meWind;
		private IceType						meIce;							
		private int								miCraterChunkID;							
		private DirectionType					meCraterChunkDir;							
		private int								miIsCrater;
	}
}
