// Stand-in for the Unity engine's legacy UnityEngine.Network: never connected (no server is initialised);
// the local player's addresses are the loopback address.
namespace UnityEngine
{
	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer("127.0.0.1", 0); } }
		public static NetworkPeerType peerType { get; private set; } = NetworkPeerType.Disconnected;
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }

		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
	}
}
