// Part of the Steam stand-in (stands in for the Steam service): the place where accounts meet. With
// SteamStandIn.HubFolder set (the default: $STEAM_STANDIN_HUB, else <temp>/steam-standin-hub) the HubState lives in
// <folder>/hub.json, read and written under an exclusive file lock, so processes on this machine share lobbies, P2P,
// friends, stats and leaderboards; with HubFolder null it lives in this process only. File layout: an 8-byte
// little-endian version (random, new at each write), then the JSON; a reader whose cached copy has that version skips the JSON.
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Steamworks
{
	internal static class Hub
	{
		internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

		private static readonly object gate = new object();
		private static HubState memory, cached;
		private static string cachedPath;

		public static T Read<T>(Func<HubState, T> op) { return Run(op, false); }

		public static T Write<T>(Func<HubState, T> op) { return Run(op, true); }

		public static void Write(Action<HubState> op) { Run(st => { op(st); return 0; }, true); }

		private static T Run<T>(Func<HubState, T> op, bool write)
		{
			lock (gate)
			{
				string folder = SteamStandIn.HubFolder;
				if (folder == null)
					return op(memory ?? (memory = new HubState()));

				Directory.CreateDirectory(folder);
				string path = Path.Combine(folder, "hub.json");
				using (FileStream file = OpenLocked(path))
				{
					try
					{
						HubState state = Load(file, path);
						T result = op(state);
						if (write)
							Save(file, state, path);
						return result;
					}
					catch
					{
						cached = null; // an op that failed half-way may have changed the cached copy
						throw;
					}
				}
			}
		}

		private static FileStream OpenLocked(string path)
		{
			for (int tries = 0; ; tries++)
			{
				try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
				catch (IOException) when (tries < 10000 && File.Exists(path)) { Thread.Sleep(1); }
			}
		}

		private static HubState Load(FileStream file, string path)
		{
			if (file.Length < 8)
				cached = new HubState();
			else
			{
				byte[] head = new byte[8];
				file.ReadExactly(head, 0, 8);
				long version = BitConverter.ToInt64(head, 0);
				if (cached == null || cachedPath != path || cached.Version != version)
				{
					byte[] json = new byte[file.Length - 8];
					file.ReadExactly(json, 0, json.Length);
					cached = JsonSerializer.Deserialize<HubState>(json, Json);
					cached.Version = version;
				}
			}
			cachedPath = path;
			return cached;
		}

		private static void Save(FileStream file, HubState state, string path)
		{
			state.Version = Random.Shared.NextInt64(1, long.MaxValue);
			byte[] json = JsonSerializer.SerializeToUtf8Bytes(state, Json);
			file.Position = 0;
			file.Write(BitConverter.GetBytes(state.Version), 0, 8);
			file.Write(json, 0, json.Length);
			file.SetLength(8 + json.Length);
			file.Flush();
			cached = state;
			cachedPath = path;
		}
	}
}
