// Stand-in for the Unity engine's UnityEngine.ExecuteInEditMode (editor-only meaning; a player ignores it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
