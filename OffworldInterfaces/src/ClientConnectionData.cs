using System.IO;

/// <summary>
/// One of the 8 player slots of a networked game (slot index = PlayerType).
/// </summary>
public class ClientConnectionData
{
    public bool active;
    public bool pending;
    public bool ready;
    public sbyte handicap;
    public sbyte teamNumber = -1;
    public sbyte gender;
    public CombinedID playerID = CombinedID.CreateInvalidID();
    public string clientName = "";
    // Local only: the Time.unscaledTime of the last message from this client; never sent.
    public float tickCountLastData;

    public void ClearData()
    {
        active = false;
        // A free slot is pending: MConnectionData tells SetupSinglePlayerGame's AI slots by it.
        pending = true;
        ready = false;
        handicap = 0;
        teamNumber = -1;
        gender = 0;
        playerID = CombinedID.CreateInvalidID();
        clientName = "";
        tickCountLastData = 0;
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write(active);
        writer.Write(pending);
        writer.Write(ready);
        writer.Write(handicap);
        writer.Write(teamNumber);
        writer.Write(gender);
        playerID.Serialize(writer);
        writer.Write(clientName ?? "");
    }

    public void Deserialize(BinaryReader reader)
    {
        active = reader.ReadBoolean();
        pending = reader.ReadBoolean();
        ready = reader.ReadBoolean();
        handicap = reader.ReadSByte();
        teamNumber = reader.ReadSByte();
        gender = reader.ReadSByte();
        playerID.Serialize(reader);
        clientName = reader.ReadString();
    }
}
