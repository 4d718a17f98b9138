// Stand-in for the Unity engine's Font (a font asset; no glyphs here).
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
