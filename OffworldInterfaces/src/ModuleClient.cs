using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a colony module. Consumption is kept in thousandths of a unit.
/// </summary>
public class ModuleClient : IModuleClient
{
	protected IGameClient mGame = null;

	public ModuleClient() { }
	public ModuleClient(IGameClient pGame) { mGame = pGame; }

	/// <summary>
	/// The parameterless constructor leaves mGame null. infos and tileClient need it set.
	/// </summary>
	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum ModuleDirtyType
	{
		FIRST = 0,
		maiResourceConsumed,

		NUM_TYPES
	}

	/// <summary>
	/// Set of changed parts. It is serialized first, so the reader knows which fields follow.
	/// </summary>
	private HashSet<ModuleDirtyType> mseDirtyBits = new HashSet<ModuleDirtyType>();

	private bool isDirty(ModuleDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(ModuleDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		// Includes FIRST, so the fixed fields are sent too.
		for (ModuleDirtyType i = 0; i < ModuleDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected int miID = -1;
	protected int miTileID = -1;
	protected ModuleType meType = ModuleType.NONE;
	protected List<int> maiResourceConsumed = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		// On read this replaces the set, so the checks below test the sender's bits.
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, tile and type are fixed from init on, so they ride on FIRST.
		if (isDirty(ModuleDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref meType, "Type");
		}
		if (isDirty(ModuleDirtyType.maiResourceConsumed) || bAll)
			SimplifyIO.Data(stream, ref maiResourceConsumed, (int)infos().resourcesNum(), "ResourceConsumed_");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	public int getResourceConsumed(ResourceType eResource)
	{
		return maiResourceConsumed[(int)eResource];
	}
	public int getWholeResourceConsumed(ResourceType eResource)
	{
		// Integer division truncates: 2500 gives 2, and -1500 gives -1.
		return getResourceConsumed(eResource) / 1000;
	}

	public int getID()
	{
		return miID;
	}
	public ModuleType getType()
	{
		return meType;
	}
	public int getTileID()
	{
		return miTileID;
	}
	public ITileClient tileClient()
	{
		return gameClient().tileClient(getTileID());
	}
	public Vector3 getWorldPosition()
	{
		return tileClient().getWorldPosition();
	}
}
