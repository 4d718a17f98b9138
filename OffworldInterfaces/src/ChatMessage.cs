using OffworldInterfaces;

/// <summary>
/// Carries one chat line between players.
/// </summary>
public class ChatMessage 
{
    // The sending player
    public int mPlayer;
    // The message
    public string mMessage;

    // Publically available constructor
    public ChatMessage()
    {
    }

    // Construct the event from all its constituent parts
    public ChatMessage( PlayerType player, string message)
    {
        // The player is narrowed through sbyte before widening to int, so only values that fit in
        // a signed byte come through unchanged.
        mPlayer = (sbyte)player;
        mMessage = message;
    }

    // Save out the event or load it back
    public void Serialize(  object stream )
    {
        // Reads and writes use the same call, so the field order here is the format on the stream.
        SimplifyIO.Data(stream, ref mPlayer,    "Player" );
        SimplifyIO.Data(stream, ref mMessage,   "Message" );
    }

}
