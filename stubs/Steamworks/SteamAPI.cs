// Stand-in for the Steamworks class SteamAPI: start-up, the ownership restart check, callback delivery, shut-down.
// The process logs on as the account named by $STEAM_STANDIN_ACCOUNT (else the OS user name) in the hub
// (SteamStandIn.HubFolder); Init is false when the hub cannot be reached or read, which the program treats as offline.
using System;
using System.IO;

namespace Steamworks
{
	public static class SteamAPI
	{
		// True (the program must quit and be started again by the client) while this process's account does not own the app.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			Session.ProcessApp = unOwnAppID.m_AppId;
			return !SteamStandIn.ProcessOwnsApp(unOwnAppID.m_AppId);
		}

		public static bool Init()
		{
			if (Session.Process != null)
				return true;
			try
			{
				string name = Environment.GetEnvironmentVariable("STEAM_STANDIN_ACCOUNT");
				Session.Process = Session.LogOn(string.IsNullOrEmpty(name) ? Environment.UserName : name, Session.ProcessApp, SteamStandIn.ProcessOwned);
				return true;
			}
			catch (IOException) { return false; }
			catch (UnauthorizedAccessException) { return false; }
			catch (System.Text.Json.JsonException) { return false; }
		}

		// Delivers the callbacks and call results queued for the current account.
		public static void RunCallbacks()
		{
			Session s = Session.Current;
			if (s != null)
				s.RunCallbacks();
		}

		public static void Shutdown()
		{
			if (Session.Process == null)
				return;
			Session.Process.LogOff();
			Session.Process = null;
		}
	}
}
