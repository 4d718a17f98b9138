// Stand-in for the Unity engine's UnityEngine.Screen: a windowed 1920x1080 screen; SetResolution stores new values.
namespace UnityEngine
{
	public static class Screen
	{
		static readonly Resolution[] sResolutions =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; }
		public static Resolution[] resolutions { get { return (Resolution[])sResolutions.Clone(); } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

		/// <summary>
		/// The new size takes effect at once here, where Unity switches resolution only after the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
