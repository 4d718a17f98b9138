// Stand-in for the Unity engine's SpriteRenderer: keeps the sprite set on it and draws nothing.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
