// Stand-in for the Unity engine's Texture2D. The pixels are kept in memory (row by row from the bottom, as in
// the engine) and read back; Apply uploads nothing.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private static Texture2D s_Black;
		private static Texture2D s_White;

		private Color[] m_Pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			m_Pixels = new Color[width * height];
		}

		public static Texture2D blackTexture
		{
			get { return s_Black != null ? s_Black : (s_Black = Filled(new Color(0, 0, 0, 0))); }
		}

		public static Texture2D whiteTexture
		{
			get { return s_White != null ? s_White : (s_White = Filled(Color.white)); }
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(colors, 0);
		}

		// Only mip level 0 is kept; other levels are made by the GPU and are not stored here.
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (miplevel == 0)
				System.Array.Copy(colors, m_Pixels, System.Math.Min(colors.Length, m_Pixels.Length));
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			int count = System.Math.Min(colors.Length, m_Pixels.Length);
			for (int i = 0; i < count; i++)
				m_Pixels[i] = colors[i];
		}

		public void Apply()
		{
		}

		private int Wrap(int value, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp)
				return value < 0 ? 0 : (value >= size ? size - 1 : value);
			int wrapped = value % size;
			return wrapped < 0 ? wrapped + size : wrapped;
		}

		private static Texture2D Filled(Color color)
		{
			Texture2D texture = new Texture2D(4, 4);
			for (int i = 0; i < texture.m_Pixels.Length; i++)
				texture.m_Pixels[i] = color;
			return texture;
		}
	}
}
