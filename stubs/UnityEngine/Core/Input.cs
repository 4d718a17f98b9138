// Stand-in for the Unity engine's UnityEngine.Input, scriptable by a run: nothing is pressed unless the host or a
// test says so. Press/Release set a key's state for the next frame (GetKeyDown/GetKeyUp are true during that
// one frame, GetKey while held); the same for mouse buttons. Per-frame edges clear after each frame.
//   Input.PressKey(KeyCode) / Input.ReleaseKey(KeyCode)
//   Input.PressMouseButton(int) / Input.ReleaseMouseButton(int)
//   Input.SetMousePosition(Vector3), Input.SetAxis(string, float)
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
		static Vector3 sMousePosition;

		// scripting

		public static void PressKey(KeyCode key)
		{
			if (sHeld.Add(key)) sDown.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			if (sHeld.Remove(key)) sUp.Add(key);
		}

		public static void PressMouseButton(int button) { PressKey(KeyCode.Mouse0 + button); }
		public static void ReleaseMouseButton(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
		public static void SetMousePosition(Vector3 position) { sMousePosition = position; }
		public static void SetAxis(string axisName, float value) { sAxes[axisName] = value; }

		// nothing held, for another start in the same process (EngineLoop.Reset)
		internal static void Reset()
		{
			sHeld.Clear();
			EndFrame();
			sAxes.Clear();
			sMousePosition = Vector3.zero;
		}

		internal static void EndFrame()
		{
			sDown.Clear();
			sUp.Clear();
		}

		// the engine's API

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyNames.Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyNames.Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyNames.Parse(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get { return sMousePosition; } }

		public static float GetAxisRaw(string axisName)
		{
			float v;
			return sAxes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}
}
