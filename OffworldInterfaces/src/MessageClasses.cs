/// <summary>
/// The first byte of a message sent from the server to a client denotes the type or 
/// purpose of the message. So:
///     - if the first byte is GameStarting (128) then this message is telling
///         the client that the game is starting and to get ready.
///     - if the first byte is Play (129) then this message is telling the client
///         that it needs to collect input to send back to the server.
///     - if the first byte is Ping (130) then this message is telling the client
///         that the server is still alive.
///     - if the first byte is Kick (131) then this message is telling the client
///         that the server is dropping the client and it will exit nicely.
///     - if the first byte is Update (132) then the client is going to
///         attempt to process the following bytes as update data. 
///     - if the first byte is RunGame (134) then this message is telling the client
///         that the server has finished the setup phase.
///     - Note that other message ids exist because these networking components are also being used
///         to send lobby information and invitations.
/// </summary>
public static class ServerGameMessages
{
	/// <summary>
	/// Byte-backed, with every value at 128 or above so it cannot clash with client message types.
	/// </summary>
	public enum ServerMessageList : byte
    {
		GameStarting = 128,
		Play 		 = 129,
		Ping 		 = 130,
		Kick 		 = 131,
		Update 		 = 132,
        CompressedUpdate = 133,
        RunGame      = 134,
        EndGame      = 135,
        YourTheNewServer = 136,
        YourNewServerIs = 137,
    };
	/// <summary>
	/// Readonly fixes only the reference. Writing into these shared arrays would change every later
	/// send.
	/// </summary>
	public static readonly byte[] serverPingMSg = {(byte)ServerMessageList.Ping};
	public static readonly byte[] kickMSg = {(byte)ServerMessageList.Kick};
	public static readonly byte[] endGameMSg = {(byte)ServerMessageList.EndGame};
}


/// <summary>
/// The first byte of a message sent from a client to the server denotes the type or 
/// purpose of the message. So:
///     - if the first byte is JoiningGame (64) then the client is joining the game
///         and the second byte holds its handicap.
///     - if the first byte is GameLoaded (65) then this message type is sent to the
///         server after the client has loaded the first scene in to memory.
///     - if the first byte is Action (66) then the message carries a player action.
///     - if the first byte is LeavingGame (67) then the client is telling the other machines
///         that it will be leaving and can stop receiving update data and other
///         game messages with this client's player ID in them.
/// </summary>
public static class ClientGameMessages
{
    public static readonly byte[] clientLeavingMSg = {(byte)ClientMesageList.LeavingGame};
	public static readonly byte[] clientPingMSg = {(byte)ClientMesageList.Ping};
	/// <summary>
	/// Values must stay below 128 to stay distinct from server types, because receivers compare
	/// them as bytes.
	/// </summary>
	public enum ClientMesageList
    {
		/// <summary>
		/// The second byte holds the handicap, read as a signed byte.
		/// </summary>
		JoiningGame = 64,
		GameLoaded 	= 65,
		Action 		= 66,
		LeavingGame = 67,
		Ping 		= 68,
		LobbyData 	= 69,
        ChatMsg     = 70,
        StartGame   = 71,
        OKyourTheNewServer = 72,
    };
}
