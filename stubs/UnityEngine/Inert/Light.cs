// Stand-in for the Unity engine's Light: its settings, as set; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
		public float shadowStrength { get; set; } = 1;
	}
}
