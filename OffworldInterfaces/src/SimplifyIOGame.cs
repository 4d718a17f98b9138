/*
 * Converts game state to and from binary streams, and each method serves both directions. It tests
 * whether the stream object is a BinaryWriter or a BinaryReader and runs the matching branch. The
 * read branch takes values in exactly the order the write branch emits them, so the two halves of
 * every method must change together or all later data is misread. Collections start with an Int32
 * count. Each game object is preceded by a flag saying whether the saved instance implemented the
 * server interface; on reading, that flag and bRebuildingServer choose which concrete class is
 * built before its own read method fills it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The first region handles plain records written field by field; the second rebuilds
/// interface-typed game objects by choosing a concrete class.
/// </summary>
public static class SimplifyIOGame
{
    #region Input - StructData

    /// <summary>
    /// Writes the per-player mission values with no count prefix, so playerCount must match on both
    /// sides, and value must hold at least playerCount lists when writing. The reader takes exactly
    /// seven sbyte values per player, so each inner list must hold seven entries when written. With
    /// eight entries in one list, every later value in the stream would shift by one byte.
    /// </summary>
    public static void PlayerMissionData(object stream, ref List<List<sbyte>> value, int playerCount, string name)
    {
        // Only BinaryWriter and BinaryReader are recognised; with any other object neither branch
        // runs and value is left as it was.
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            for(int i = 0; i < playerCount; i++)
            {
                foreach(sbyte player in value[i])
                {
                    write.Write(player);
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;
            // The list passed in is emptied and refilled in place rather than replaced, so the
            // caller keeps the same list object.
            value.Clear();
            for(int i = 0; i < playerCount; i++)
            {
                value.Add(new List<sbyte>());
                for(int e = 0; e < 7; e++)
                {
                    value[i].Add(read.ReadSByte());
                }
            }
        }
    }

    /// <summary>
    /// Format: an Int32 message count, then for each message its text as a length-prefixed string
    /// followed by five Int32 values: audio type, ID, start turn, update count and tile ID. Two
    /// messages therefore cost four count bytes, two strings and forty bytes of integers.
    /// </summary>
    public static void MessageData(object stream, ref LinkedList<OffworldInterfaces.MessageInfo> value)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            // The count comes first so the reader knows how many records follow; there is no
            // terminator after the last one.
            write.Write(value.Count);
            foreach(OffworldInterfaces.MessageInfo m in value)
            {
                write.Write(m.mzText);
                // The enum is stored as its Int32 value and cast back on reading, so renumbering
                // AudioTypeT members changes how existing streams decode.
                write.Write((int) m.meAudio);
                write.Write(m.miID);
                write.Write(m.miStartTurn);
                write.Write(m.miUpdateCount);
                write.Write(m.miTileID);
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            // Reading clears the existing messages first. AddLast keeps the written order, and a
            // count of zero leaves the list empty.
            value.Clear();
            int messageCount = read.ReadInt32();
            for(int i = 0; i < messageCount; i++)
            {
                string mText = read.ReadString();
                OffworldInterfaces.AudioTypeT audio = (OffworldInterfaces.AudioTypeT) read.ReadInt32();
                int id = read.ReadInt32();
                int startTurn = read.ReadInt32();
                int updateCount = read.ReadInt32();
                int tileID = read.ReadInt32();

                value.AddLast(new OffworldInterfaces.MessageInfo(mText, audio, id, startTurn, updateCount, tileID));
            }
        }
    }

    /// <summary>
    /// Stores terrain column by column rather than tile by tile: the count, then every tile's
    /// terrain, then every height, and so on through seven sbyte columns. For three tiles that is
    /// four count bytes plus 7 × 3 = 21 bytes. Each field is cast to sbyte, so only values from
    /// -128 to 127 survive the round trip.
    /// </summary>
    public static void TerrainData(object stream, ref List<OffworldInterfaces.TerrainInfo> value)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            write.Write(value.Count);
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.Terrain);
            }
            // Each further loop writes one more column; the reader's loops below must keep this
            // same column order.
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.Height);
            }
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.Wind);
            }
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.Ice);
            }
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.CraterChunkID);
            }
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.CraterChunkDir);
            }
            foreach(OffworldInterfaces.TerrainInfo info in value)
            {
                write.Write((sbyte) info.IsCrater);
            }
        }
        else if(stream is BinaryReader)
        {
            // The first read pass creates one TerrainInfo per tile from the terrain column and
            // fills the other fields with placeholder values that the later passes overwrite.
            BinaryReader read = stream as BinaryReader;
            value.Clear();
            int count = read.ReadInt32();
            for(int i = 0; i < count; i++)
            {
                // Casting the stored sbyte back to TerrainType only restores values that fit in a
                // signed byte, as the writer's cast required.
                OffworldInterfaces.TerrainType terrain = (OffworldInterfaces.TerrainType) read.ReadSByte();
                value.Add(new OffworldInterfaces.TerrainInfo(terrain, OffworldInterfaces.HeightType.LOW, OffworldInterfaces.WindType.LOW, OffworldInterfaces.IceType.WATER));
            }

            // Assigning through value[i] compiles only because TerrainInfo is a reference type, so
            // the object created in the first pass is updated in place.
            for(int i = 0; i < count; i++)
            {
                value[i].Height = (OffworldInterfaces.HeightType) read.ReadSByte();
            }
            for(int i = 0; i < count; i++)
            {
                value[i].Wind = (OffworldInterfaces.WindType) read.ReadSByte();
            }
            for(int i = 0; i < count; i++)
            {
                value[i].Ice = (OffworldInterfaces.IceType) read.ReadSByte();
            }
            for(int i = 0; i < count; i++)
            {
                // CraterChunkID and IsCrater take the sbyte directly with no enum cast.
                value[i].CraterChunkID = read.ReadSByte();
            }
            for(int i = 0; i < count; i++)
            {
                value[i].CraterChunkDir = (OffworldInterfaces.DirectionType) read.ReadSByte();
            }
            for(int i = 0; i < count; i++)
            {
                value[i].IsCrater = read.ReadSByte();
            }
        }
    }

    /// <summary>
    /// Format: an Int32 count, then five Int32 values per change: resource type, change, time,
    /// original time and delay. Each change takes twenty bytes. Reading clears the list and appends
    /// in stream order.
    /// </summary>
    public static void ChangeData(object stream, ref LinkedList<OffworldInterfaces.ResourceChange> value)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            write.Write(value.Count);
            foreach(OffworldInterfaces.ResourceChange r in value)
            {
                write.Write((int) r.meResource);
                write.Write(r.miChange);
                write.Write(r.miTime);
                write.Write(r.miTimeOriginal);
                write.Write(r.miDelay);
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value.Clear();
            int changeCount = read.ReadInt32();
            for(int i = 0; i < changeCount; i++)
            {
                OffworldInterfaces.ResourceType rType = (OffworldInterfaces.ResourceType) read.ReadInt32();
                int change = read.ReadInt32();
                int time = read.ReadInt32();
                int timeOriginal = read.ReadInt32();
                int delay = read.ReadInt32();

                value.AddLast(new OffworldInterfaces.ResourceChange(rType, change, time, timeOriginal, delay));
            }
        }
    }

    /// <summary>
    /// Writes one block per OrderType from PATENT up to but not including NUM_TYPES; each block is
    /// an Int32 order count followed by the orders. When writing, value must hold a list at the
    /// index of every such type. When reading, each inner list is appended and then filled through
    /// value[(int) type], which relies on the appended list sitting at that index.
    /// </summary>
    public static void OrderData(object stream, ref List<LinkedList<OffworldInterfaces.OrderInfo>> value)
    {

        // The outer list is cleared once, before the type loop; clearing inside the loop would
        // drop the lists already read for earlier types.
        if(stream is BinaryReader) 
        {
            value.Clear();
        }
        // Both directions share the type loop, so blocks are read in the same type order they were
        // written.
        for(OffworldInterfaces.OrderType type = OffworldInterfaces.OrderType.PATENT; type < OffworldInterfaces.OrderType.NUM_TYPES; type++)
        {
            if(stream is BinaryWriter)
            {
                BinaryWriter write = stream as BinaryWriter;

                // value[(int) type] throws if the outer list has fewer entries than the number of
                // types.
                write.Write(value[(int) type].Count);
                foreach(OffworldInterfaces.OrderInfo o in value[(int) type])
                {
                    // Each order is five Int32 values and two booleans, twenty-two bytes in all.
                    // Its own type is stored even though its block already implies one, and the
                    // reader keeps the stored value.
                    write.Write((int) o.meType);
                    write.Write(o.miIndex);
                    write.Write(o.miTime);
                    write.Write(o.miData);
                    write.Write(o.miBuildingID);
                    write.Write(o.mbRepeat);
                    write.Write(o.mbReal);
                }
            }
            else if(stream is BinaryReader)
            {
                BinaryReader read = stream as BinaryReader;

                // The inner list is appended before the count is read, so every type gets a list
                // even when its count is zero.
                value.Add(new LinkedList<OffworldInterfaces.OrderInfo>());
                int orderCount = read.ReadInt32();
                for(int i = 0; i < orderCount; i++)
                {
                    OffworldInterfaces.OrderType oType = (OffworldInterfaces.OrderType) read.ReadInt32();
                    int index = read.ReadInt32();
                    int time = read.ReadInt32();
                    int data = read.ReadInt32();
                    int bID = read.ReadInt32();
                    bool repeat = read.ReadBoolean();
                    bool real = read.ReadBoolean();

                    value[(int) type].AddLast(new OffworldInterfaces.OrderInfo(oType, index, time, data, bID, repeat, real));
                }
            }
        }
    }
    #endregion

    #region InOut - Interfaces
    /// <summary>
    /// Writes an Int32 count and then, for each entry, its key followed by the group's own server
    /// values. Every value must be a TileGroupServer: the as cast yields null for any other
    /// implementation, and the following call then throws. Reading builds a new dictionary and
    /// assigns it to the ref parameter, so the caller's variable points at it while the old
    /// dictionary is left untouched.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.ITileGroupServer> value, string name, OffworldInterfaces.IGameServer game)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            // Keys are written in the dictionary's enumeration order and added back in stream
            // order. A duplicate key in the stream makes Dictionary.Add throw.
            write.Write(value.Count);
            foreach(int key in value.Keys)
            {
                write.Write(key);
                TileGroupServer s = value[key] as TileGroupServer;
                s.writeServerValues(write);
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.ITileGroupServer>();
            int length = read.ReadInt32();
            for(int i = 0; i < length; i++)
            {
                int key = read.ReadInt32();
                TileGroupServer s = new TileGroupServer();
                s.readServerValues(read, game);
                value.Add(key, s as OffworldInterfaces.ITileGroupServer);
            }
        }
    }

    /// <summary>
    /// Format: an Int32 count; if the count is nonzero, an isModule flag, then the key and client
    /// values of each entry. The flag comes from the first value only, so the dictionary is
    /// expected to hold modules of one kind. An empty dictionary writes only the zero count, and
    /// reading it yields a new empty dictionary.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.IModuleClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            int count = value.Count;
            write.Write(count);
            // With zero entries no flag is written, and the reader likewise skips the flag when it
            // reads a zero count.
            if(count > 0)
            {
                // First() takes whichever entry enumeration yields first; the call cannot fail
                // here because count is above zero.
                bool isModule = (value.First().Value as OffworldInterfaces.IModuleServer != null);
                // The flag sits between the count and the first key, and the reader takes it from
                // the same position.
                OffworldInterfaces.SimplifyIO.Data(stream, ref isModule, "isModule");

                foreach(int key in value.Keys)
                {
                    write.Write(key);
                    ModuleClient mod = value[key] as ModuleClient;
                    // Every module is written through ModuleClient, so a server module writes its
                    // client values too. The save and rebuild flags are merged into one switch for
                    // the module's writer.
                    mod.writeClientValues(write, bLoadSave || bRebuildingServer);
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.IModuleClient>();
            int count = read.ReadInt32();
            if(count > 0)
            {
                bool isModule = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isModule, "isModule");

                // A set server flag always rebuilds ModuleServer objects. Otherwise
                // bRebuildingServer decides: true gives ModuleServer, false gives ModuleClient.
                // For example, a client-written stream reloaded with bRebuildingServer true
                // produces server modules.
                if(isModule)
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        ModuleServer mod = new ModuleServer(pGame);
                        mod.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, mod as OffworldInterfaces.IModuleClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        // ModuleServer can be stored in a ModuleClient variable, so it derives
                        // from ModuleClient and the same readClientValues call fills either class.
                        ModuleClient mod = bRebuildingServer ? new ModuleServer(pGame) : new ModuleClient(pGame);
                        mod.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, mod as OffworldInterfaces.IModuleClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same layout and class choice as the module dictionary: a count, an isHQ flag from the first
    /// value when nonempty, then the key and client values of each entry. HQServer is built on read
    /// when the flag or bRebuildingServer is set.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.IHQClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            int count = value.Count;
            write.Write(value.Count);

            if(count > 0)
            {
                // isHQ reflects the first value only; every HQ in the dictionary is written under
                // that one flag.
                bool isHQ = (value.First().Value as OffworldInterfaces.IHQServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isHQ, "isHQ");

                foreach(int key in value.Keys)
                {
                    write.Write(key);
                    HQClient hq = value[key] as HQClient;
                    hq.writeClientValues(write, bLoadSave || bRebuildingServer);
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.IHQClient>();
            int count = read.ReadInt32();
            if(count > 0)
            {
                bool isHQ = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isHQ, "isHQ");

                if(isHQ)
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        HQServer c = new HQServer(pGame);
                        c.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, c as OffworldInterfaces.IHQClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        // HQServer derives from HQClient, so either class is read through the
                        // client path.
                        HQClient hq = bRebuildingServer ? new HQServer(pGame) : new HQClient(pGame);
                        hq.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, hq as OffworldInterfaces.IHQClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the module and HQ dictionaries for constructions: a count, an isConstruction flag
    /// from the first value, then keys and client values. ConstructionServer is chosen on read when
    /// the flag or bRebuildingServer is set.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.IConstructionClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            int count = value.Count;
            write.Write(count);

            if(count > 0)
            {
                bool isConstruction = (value.First().Value as OffworldInterfaces.IConstructionServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isConstruction, "isConstruction");

                foreach(int key in value.Keys)
                {
                    write.Write(key);
                    ConstructionClient c = value[key] as ConstructionClient;
                    c.writeClientValues(write, bLoadSave || bRebuildingServer);
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.IConstructionClient>();
            int count = read.ReadInt32();
            if(count > 0)
            {
                bool isConstruction = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isConstruction, "isConstruction");

                if(isConstruction)
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        ConstructionServer c = new ConstructionServer(pGame);
                        c.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, c as OffworldInterfaces.IConstructionClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        // When a server is being rebuilt, client-written constructions are turned
                        // into ConstructionServer objects.
                        ConstructionClient c = bRebuildingServer ? new ConstructionServer(pGame) : new ConstructionClient(pGame);
                        c.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, c as OffworldInterfaces.IConstructionClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the other entity dictionaries for buildings. The isBuilding flag from the first
    /// value, or bRebuildingServer, chooses BuildingServer on read; otherwise BuildingClient is
    /// built.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.IBuildingClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            int count = value.Count;
            write.Write(count);

            if(count > 0)
            {
                bool isBuilding = (value.First().Value as OffworldInterfaces.IBuildingServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isBuilding, "isBuilding");

                foreach(int key in value.Keys)
                {
                    write.Write(key);
                    BuildingClient b = value[key] as BuildingClient;
                    b.writeClientValues(write, bLoadSave || bRebuildingServer);
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.IBuildingClient>();
            int count = read.ReadInt32();
            if(count > 0)
            {
                bool isBuilding = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isBuilding, "isBuilding");

                if(isBuilding)
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        BuildingServer b = new BuildingServer(pGame);
                        b.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, b as OffworldInterfaces.IBuildingClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        BuildingClient b = bRebuildingServer ? new BuildingServer(pGame) : new BuildingClient(pGame);
                        b.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, b as OffworldInterfaces.IBuildingClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Units follow the same count, flag and key-value layout, but the write side also branches on
    /// the flag.
    /// </summary>
    public static void Data(object stream, ref Dictionary<int, OffworldInterfaces.IUnitClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;
            int count = value.Count;
            write.Write(count);
            if(count > 0)
            {
                bool isUnit = (value.First().Value as OffworldInterfaces.IUnitServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isUnit, "isUnit");

                // Server units are cast to UnitServer and client units to UnitClient before
                // writing. A value of the other kind gives a null cast and a thrown exception.
                // Both branches call writeClientValues, matching the readClientValues call used
                // for either class on reading.
                if(isUnit)
                {
                    foreach(int key in value.Keys)
                    {
                        write.Write(key);
                        UnitServer u = value[key] as UnitServer;
                        u.writeClientValues(write, bLoadSave || bRebuildingServer);
                    }
                }
                else
                {
                    foreach(int key in value.Keys)
                    {
                        write.Write(key);
                        UnitClient u = value[key] as UnitClient;
                        u.writeClientValues(write, bLoadSave || bRebuildingServer);
                    }
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            value = new Dictionary<int, OffworldInterfaces.IUnitClient>();
            int count = read.ReadInt32();
            if(count > 0)
            {
                bool isUnit = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isUnit, "isUnit");

                if(isUnit)
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        UnitServer u = new UnitServer(pGame);
                        u.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, u as OffworldInterfaces.IUnitClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        int key = read.ReadInt32();
                        // As with the other dictionaries, a server rebuild from client data
                        // produces UnitServer objects read through the client path.
                        UnitClient u = bRebuildingServer ? new UnitServer(pGame) : new UnitClient(pGame);
                        u.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(key, u as OffworldInterfaces.IUnitClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the isMarket flag and then the market's client values. value must be a MarketClient,
    /// since the as cast is dereferenced without a null check. Reading always creates a new market:
    /// MarketServer when the flag or bRebuildingServer is set, MarketClient otherwise. The new
    /// market is assigned to the ref parameter.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IMarketClient value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            // The flag records the runtime object, not the parameter's declared interface: any
            // object implementing IMarketServer counts as a server market.
            bool isMarket = (value as OffworldInterfaces.IMarketServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isMarket, "isMarket");

            (value as MarketClient).writeClientValues(write, bLoadSave || bRebuildingServer);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isMarket = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isMarket, "isMarket");

            if(isMarket)
            {
                MarketServer market = new MarketServer(pGame);
                market.readClientValues(read, bLoadSave || bRebuildingServer);
                value = market as OffworldInterfaces.IMarketClient;
            }
            else
            {
                value = bRebuildingServer ? new MarketServer(pGame) : new MarketClient(pGame);
                (value as MarketClient).readClientValues(read, bLoadSave || bRebuildingServer);
            }
        }
    }

    /// <summary>
    /// Unlike the other single objects, the map's writer and reader get bLoadSave and
    /// bRebuildingServer as two separate arguments instead of one merged flag. On reading,
    /// initClient is called with the game before readClientValues in both branches, so the new map
    /// is set up before its saved values are applied.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IMapClient value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            bool isMap = (value as OffworldInterfaces.IMapServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isMap, "isMap");
            
            (value as MapClient).writeClientValues(write, bLoadSave, bRebuildingServer);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isMap = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isMap, "isMap");

            if(isMap)
            {
                MapServer map = new MapServer(pGame);
                map.initClient(pGame);
                map.readClientValues(read, bLoadSave, bRebuildingServer);
                value = map as OffworldInterfaces.IMapClient;
            }
            else
            {
                // MapClient is built with no arguments and receives the game only through the
                // initClient call that follows.
                value = bRebuildingServer ? new MapServer(pGame) : new MapClient();
                (value as OffworldInterfaces.IMapClient).initClient(pGame);
                (value as MapClient).readClientValues(read, bLoadSave, bRebuildingServer);
            }
        }
    }

    /// <summary>
    /// Game events use writeValues and readValues rather than the client-value methods. Their
    /// constructors take no game, so the game is passed to readValues instead. A set isGameEvents
    /// flag or bRebuildingServer selects GameEventsServer on read.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IGameEventsClient value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            bool isGameEvents = (value as OffworldInterfaces.IGameEventsServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isGameEvents, "isGameEvents");

            (value as GameEventsClient).writeValues(write, bLoadSave || bRebuildingServer);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isGameEvents = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isGameEvents, "isGameEvents");

            if(isGameEvents)
            {
                GameEventsServer GameEvents = new GameEventsServer();
                GameEvents.readValues(read, pGame, bLoadSave || bRebuildingServer);
                value = GameEvents as OffworldInterfaces.IGameEventsClient;
            }
            else
            {
                value = bRebuildingServer ? new GameEventsServer() : new GameEventsClient();
                (value as GameEventsClient).readValues(read, pGame, bLoadSave || bRebuildingServer);
            }
        }
    }

    /// <summary>
    /// Stats follow the market pattern: an isStats flag, then the stats' client values. StatsServer
    /// is built on read when the flag or bRebuildingServer is set, StatsClient otherwise.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IStatsClient value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            bool isStats = (value as OffworldInterfaces.IStatsServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isStats, "isStats");

            (value as StatsClient).writeClientValues(write, bLoadSave || bRebuildingServer);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isStats = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isStats, "isStats");

            if(isStats)
            {
                StatsServer stats = new StatsServer(pGame);
                stats.readClientValues(read, bLoadSave || bRebuildingServer);
                value = stats as OffworldInterfaces.IStatsClient;
            }
            else
            {
                value = bRebuildingServer ? new StatsServer(pGame) : new StatsClient(pGame);
                (value as StatsClient).readClientValues(read, bLoadSave || bRebuildingServer);
            }
        }
    }

    /// <summary>
    /// Quarterly reports take no save flag, and writeValues and readValues receive only the stream.
    /// The isQuarterlyReport flag or bRebuildingServer selects QuarterlyReportServer on read.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IQuarterlyReportClient value, OffworldInterfaces.IGameClient pGame, string name, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            bool isQuarterlyReport = (value as OffworldInterfaces.IQuarterlyReportServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isQuarterlyReport, "isQuarterlyReport");

            (value as QuarterlyReportClient).writeValues(write);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isQuarterlyReport = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isQuarterlyReport, "isQuarterlyReport");

            if(isQuarterlyReport)
            {
                QuarterlyReportServer report = new QuarterlyReportServer(pGame);
                report.readValues(read);
                value = report as OffworldInterfaces.IQuarterlyReportClient;
            }
            else
            {
                value = bRebuildingServer ? new QuarterlyReportServer(pGame) as OffworldInterfaces.IQuarterlyReportClient :
                                            new QuarterlyReportClient(pGame) as OffworldInterfaces.IQuarterlyReportClient;
                (value as QuarterlyReportClient).readValues(read);
            }
        }
    }

    /// <summary>
    /// Accepts a null object: an isItNull flag is written first, and the stats' own values follow
    /// only when the object exists. Reading resets value to null and builds a new SteamStats from
    /// the game and Steam manager only when the flag says it was present, so a null that was
    /// written comes back as null.
    /// </summary>
    public static void Data(object stream, ref SteamStats value, OffworldInterfaces.IGameClient pGame, SteamManager pSteam, string name)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            // True marks a null object, and then nothing else is written for the stats.
            bool isItNull = value == null;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isItNull, "isItNull");
            if(isItNull == false)
            {
                value.writeValues(write);
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isItNull = true;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isItNull, "isItNull");
            value = null;
            if(isItNull == false)
            {
                value = new SteamStats(pGame, pSteam);
                value.readValues(read);
            }
        }
    }

    /// <summary>
    /// Players are stored without keys, in list order: an Int32 count, an isPlayer flag from the
    /// first player when the list is nonempty, then each player's data. Server players use
    /// writeValues and readValues, while client players use writeClientValues and readClientValues.
    /// The flag therefore decides both which pair of methods the stream holds and which class is
    /// built.
    /// </summary>
    public static void Data(object stream, ref List<OffworldInterfaces.IPlayerClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            int count = value.Count;
            write.Write(count);

            if(count > 0)
            {
                bool isPlayer = (value[0] as OffworldInterfaces.IPlayerServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isPlayer, "isPlayer");

                if(isPlayer)
                {
                    // A typed foreach variable casts each element, so any element that is not a
                    // PlayerServer throws InvalidCastException partway through writing.
                    foreach(PlayerServer p in value)
                    {
                        p.writeValues(write, bLoadSave || bRebuildingServer);
                    }
                }
                else
                {
                    foreach(PlayerClient p in value)
                    {
                        p.writeClientValues(write, bLoadSave || bRebuildingServer);
                    }
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            // min is the player count read back from the stream; zero leaves an empty list and no
            // flag is read.
            int min = read.ReadInt32();
            value = new List<OffworldInterfaces.IPlayerClient>();
            if(min > 0)
            {
                bool isPlayer = true;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isPlayer, "isPlayer");

                if(isPlayer)
                {
                    for(int i = 0; i < min; i++)
                    {
                        PlayerServer p = new PlayerServer(pGame);
                        p.readValues(read, bLoadSave || bRebuildingServer);
                        value.Add(p as OffworldInterfaces.IPlayerClient);
                    }
                }
                else
                {
                    for(int i = 0; i < min; i++)
                    {
                        // When the stream holds client players and bRebuildingServer is set,
                        // PlayerServer objects are built but still read with readClientValues,
                        // matching how they were written.
                        PlayerClient p = bRebuildingServer ? new PlayerServer(pGame) : new PlayerClient(pGame);
                        p.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(p as OffworldInterfaces.IPlayerClient);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tiles use the same list layout as players: a count, an isTile flag from the first tile, then
    /// each tile's data. Server tiles go through writeServerValues and readServerValues, client
    /// tiles through writeClientValues and readClientValues.
    /// </summary>
    public static void Data(object stream, ref List<OffworldInterfaces.ITileClient> value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            write.Write(value.Count);
            if(value.Count > 0)
            {
                // The flag is decided from the first tile, and every tile is cast to that same
                // class in the loops below.
                bool isTile = (value[0] as OffworldInterfaces.ITileServer != null);
                OffworldInterfaces.SimplifyIO.Data(stream, ref isTile, "isTile");

                if(isTile)
                {
                    // The typed foreach throws InvalidCastException if a later tile is of the
                    // other kind.
                    foreach(TileServer t in value)
                    {
                        t.writeServerValues(write, bLoadSave || bRebuildingServer);
                    }
                }
                else
                {
                    foreach(TileClient t in value)
                    {
                        t.writeClientValues(write, bLoadSave || bRebuildingServer);
                    }
                }
            }
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            int count = read.ReadInt32();
            value = new List<OffworldInterfaces.ITileClient>();
            if(count > 0)
            {
                bool isTile = false;
                OffworldInterfaces.SimplifyIO.Data(stream, ref isTile, "isTile");

                if(isTile)
                {
                    for(int i = 0; i < count; i++)
                    {
                        TileServer t = new TileServer(pGame);
                        t.readServerValues(read, bLoadSave || bRebuildingServer);
                        value.Add(t as OffworldInterfaces.ITileClient);
                    }
                }
                else
                {
                    for(int i = 0; i < count; i++)
                    {
                        // As with players, rebuilding the server from client data builds
                        // TileServer objects but reads them with the client method.
                        TileClient t = bRebuildingServer ? new TileServer(pGame) : new TileClient(pGame);
                        t.readClientValues(read, bLoadSave || bRebuildingServer);
                        value.Add(t as OffworldInterfaces.ITileClient);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The condition manager calls Serialize in both directions, with the writer on one side and
    /// the reader on the other, and always passes the merged save-or-rebuild flag. The
    /// isConditionManager flag or bRebuildingServer selects ConditionManagerServer on read.
    /// </summary>
    public static void Data(object stream, ref OffworldInterfaces.IConditionManagerClient value, OffworldInterfaces.IGameClient pGame, string name, bool bLoadSave, bool bRebuildingServer)
    {
        if(stream is BinaryWriter)
        {
            BinaryWriter write = stream as BinaryWriter;

            // As with the other single objects, value must be a ConditionManagerClient for the
            // Serialize call below to run, since the as cast is not null-checked.
            bool isConditionManager = (value as OffworldInterfaces.IConditionManagerServer != null);
            OffworldInterfaces.SimplifyIO.Data(stream, ref isConditionManager, "isConditionManager");

            (value as ConditionManagerClient).Serialize(write, bLoadSave  || bRebuildingServer);
        }
        else if(stream is BinaryReader)
        {
            BinaryReader read = stream as BinaryReader;

            bool isConditionManager = false;
            OffworldInterfaces.SimplifyIO.Data(stream, ref isConditionManager, "isConditionManager");

            if(isConditionManager)
            {
                ConditionManagerServer conditionManage = new ConditionManagerServer(pGame);
                conditionManage.Serialize(read, bLoadSave || bRebuildingServer);
                value = conditionManage as OffworldInterfaces.IConditionManagerClient;
            }
            else
            {
                value = bRebuildingServer ? new ConditionManagerServer(pGame) as OffworldInterfaces.IConditionManagerClient 
                                            : new ConditionManagerClient(pGame) as OffworldInterfaces.IConditionManagerClient;
                (value as ConditionManagerClient).Serialize(read, bLoadSave  || bRebuildingServer);
            }
        }
    }
    #endregion
}
