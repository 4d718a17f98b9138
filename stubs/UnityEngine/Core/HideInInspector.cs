// Stand-in for the Unity engine's UnityEngine.HideInInspector (editor-only; the field is still serialized).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
