// Stand-in for the Unity engine's RenderTexture: a render target that holds no pixels here.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public int depth { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public void DiscardContents()
		{
		}
	}
}
