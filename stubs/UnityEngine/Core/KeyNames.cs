// Stand-in for the Unity engine's key-name lookup behind Input.GetKey(string) ("a", "1", "mouse 0", "left shift"...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class KeyNames
	{
		static readonly Dictionary<string, KeyCode> sNamed = new Dictionary<string, KeyCode>
		{
			{ "backspace", KeyCode.Backspace }, { "tab", KeyCode.Tab }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter },
			{ "escape", KeyCode.Escape }, { "space", KeyCode.Space }, { "delete", KeyCode.Delete },
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow },
			{ "insert", KeyCode.Insert }, { "home", KeyCode.Home }, { "end", KeyCode.End }, { "page up", KeyCode.PageUp }, { "page down", KeyCode.PageDown },
			{ "right shift", KeyCode.RightShift }, { "left shift", KeyCode.LeftShift }, { "right ctrl", KeyCode.RightControl }, { "left ctrl", KeyCode.LeftControl },
			{ "right alt", KeyCode.RightAlt }, { "left alt", KeyCode.LeftAlt }, { "right cmd", KeyCode.RightCommand }, { "left cmd", KeyCode.LeftCommand },
		};

		internal static KeyCode Parse(string name)
		{
			string n = (name ?? string.Empty).Trim().ToLowerInvariant();
			KeyCode code;
			if (sNamed.TryGetValue(n, out code)) return code;
			if (n.Length == 1 && n[0] >= ' ' && n[0] < 127) return (KeyCode)n[0];
			int number;
			if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out number) && number >= 0 && number <= 6) return KeyCode.Mouse0 + number;
			if (n.StartsWith("f") && int.TryParse(n.Substring(1), out number) && number >= 1 && number <= 15) return KeyCode.F1 + (number - 1);
			if (n.StartsWith("[") && n.EndsWith("]") && n.Length == 3 && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			// Names such as "joystick button 0" or keypad symbols such as "[+]" and "[equals]" end
			// here with an exception in this stub, though Unity accepts them.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
