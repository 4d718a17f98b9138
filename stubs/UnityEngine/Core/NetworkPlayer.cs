// Stand-in for the Unity engine's legacy UnityEngine.NetworkPlayer (a peer's addresses and ports).
namespace UnityEngine
{
	public struct NetworkPlayer
	{
		readonly string mAddress;
		readonly int mPort;

		internal NetworkPlayer(string address, int port)
		{
			mAddress = address;
			mPort = port;
		}

		public string ipAddress { get { return mAddress; } }
		public int port { get { return mPort; } }
		public string externalIP { get { return mAddress; } }
		public int externalPort { get { return mPort; } }

		public override string ToString() { return mAddress; }
	}
}
