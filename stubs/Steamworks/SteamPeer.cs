// Part of the Steam stand-in (stands in for another Steam user on another machine). TEST-FACING ONLY: a test makes
// extra accounts in its own process and scripts them through the ordinary static API while one is activated:
//   using (var peer = new SteamPeer("Bob", 480)) { peer.Run(() => SteamMatchmaking.JoinLobby(lobby)); peer.RunCallbacks(); }
// Callback<T>/CallResult<T> created while a peer is active belong to that peer and run only in its RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class SteamPeer : IDisposable
	{
		private readonly Session session;
		private bool loggedOff;

		// Logs on a new account (or "<name> (2)"... if that name is live) running the given app. It owns nothing yet.
		public SteamPeer(string personaName, uint appId)
		{
			session = Session.LogOn(personaName, appId, new HashSet<uint>());
		}

		public CSteamID SteamID { get { return new CSteamID(session.Id); } }

		// TEST ONLY: makes this peer own (or no longer own) the app.
		public void SetAppOwnedForTest(uint appId, bool owned)
		{
			lock (session.Owned)
			{
				if (owned)
					session.Owned.Add(appId);
				else
					session.Owned.Remove(appId);
			}
		}

		// Until the result is disposed, the static Steamworks API acts as this peer (on this thread).
		public IDisposable Activate() { return session.Activate(); }

		public void Run(Action action)
		{
			using (Activate())
				action();
		}

		public T Run<T>(Func<T> func)
		{
			using (Activate())
				return func();
		}

		public void RunCallbacks() { session.RunCallbacks(); }

		// Logs the peer off: it leaves its lobbies (ownership passes on) and its P2P sessions end.
		public void Dispose()
		{
			if (!loggedOff)
				session.LogOff();
			loggedOff = true;
		}
	}
}
