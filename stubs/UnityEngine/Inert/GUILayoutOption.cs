// Stand-in for the Unity engine's GUILayoutOption: one size rule passed to a GUILayout control.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Kind
		{
			Width,
			Height,
			ExpandWidth,
			ExpandHeight
		}

		internal Kind kind { get; private set; }
		internal float value { get; private set; }

		internal GUILayoutOption(Kind kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}
}
