/*
 * Holds a Steam id plus an optional IP address and port; each constructor fills the part it is not
 * given with id 0, an empty string or port 0. An id is valid if either part is, with ValidIP
 * requiring a non-empty address and a positive port. Equality, hashing, ToString and the binary
 * form all use the same three fields, treating a null address as empty. The reader overload of
 * Serialize must consume exactly what the writer overload wrote, in the order id, address, port.
 */
using System.IO;
using Steamworks;

/// <summary>
/// A peer's identity: a Steam id, an IP address and port, or both. A struct, so copies never share
/// their fields (MLobbyMember writes into its own copy field by field).
/// </summary>
public struct CombinedID
{
    public CSteamID steamID;
    public string IPaddress;
    public int port;

    public CombinedID(ulong id)
    {
        steamID = new CSteamID(id);
        IPaddress = "";
        port = 0;
    }

    public CombinedID(CSteamID id)
    {
        steamID = id;
        IPaddress = "";
        port = 0;
    }

    public CombinedID(string ip, int ipPort)
    {
        steamID = new CSteamID(0);
        IPaddress = ip ?? "";
        port = ipPort;
    }

    public CombinedID(ulong id, string ip, int ipPort)
    {
        steamID = new CSteamID(id);
        IPaddress = ip ?? "";
        port = ipPort;
    }

    public static CombinedID CreateInvalidID()
    {
        return new CombinedID(0UL);
    }

    public bool ValidSteamID()
    {
        return steamID.IsValid();
    }

    public bool ValidIP()
    {
        return !string.IsNullOrEmpty(IPaddress) && port > 0;
    }

    public bool IsValid()
    {
        return ValidSteamID() || ValidIP();
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write(steamID.m_SteamID);
        writer.Write(IPaddress ?? "");
        writer.Write(port);
    }

    public void Serialize(BinaryReader reader)
    {
        steamID = new CSteamID(reader.ReadUInt64());
        IPaddress = reader.ReadString();
        port = reader.ReadInt32();
    }

    public static bool operator ==(CombinedID a, CombinedID b)
    {
        return a.steamID.m_SteamID == b.steamID.m_SteamID && (a.IPaddress ?? "") == (b.IPaddress ?? "") && a.port == b.port;
    }

    public static bool operator !=(CombinedID a, CombinedID b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is CombinedID && this == (CombinedID)obj;
    }

    public override int GetHashCode()
    {
        // XOR of the three field hashes; equal values always hash alike, because == compares these
        // same fields with null read as empty.
        return steamID.m_SteamID.GetHashCode() ^ (IPaddress ?? "").GetHashCode() ^ port;
    }

    public override string ToString()
    {
        // With port 7777 and a non-empty address, this prints the id, "@", the address, ":" and
        // 7777; otherwise it prints only the id.
        return ValidIP() ? steamID.m_SteamID + "@" + IPaddress + ":" + port : steamID.m_SteamID.ToString();
    }
}
