// Stand-in for the Steamworks class SteamUtils: the service clock, the running app, and avatar images (a square in a
// colour of the account's own, 32/64/184 pixels as the handle says).
namespace Steamworks
{
	public static class SteamUtils
	{
		public static uint GetServerRealTime()
		{
			Session.Require();
			return SteamStandIn.ServerTime();
		}

		public static AppId_t GetAppID() { return new AppId_t(Session.Require().App); }

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			Session s = Session.Require();
			pnWidth = pnHeight = 0;
			if (iImage < 1 || iImage > s.Avatars.Count)
				return false;
			pnWidth = pnHeight = (uint)s.Avatars[iImage - 1].Value;
			return true;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			uint width, height;
			if (!GetImageSize(iImage, out width, out height) || nDestBufferSize < width * height * 4)
				return false;
			ulong colour = Session.Require().Avatars[iImage - 1].Key * 0x9E3779B97F4A7C15UL;
			for (int i = 0; i < width * height * 4; i += 4)
			{
				pubDest[i] = (byte)colour;
				pubDest[i + 1] = (byte)(colour >> 8);
				pubDest[i + 2] = (byte)(colour >> 16);
				pubDest[i + 3] = 255;
			}
			return true;
		}
	}
}
