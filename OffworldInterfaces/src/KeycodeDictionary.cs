using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The keys a hotkey can use. A key's ID (its KeyCode name, e.g. "LeftShift", "Alpha1") is what the
/// hotkey files store; its display string is what the screens show (e.g. "Shift", "1").
/// </summary>
public static class KeycodeDictionary
{
    public static readonly Dictionary<string, KeyCode> keyCodes = BuildKeyCodes();

    static Dictionary<string, KeyCode> BuildKeyCodes()
    {
        Dictionary<string, KeyCode> result = new Dictionary<string, KeyCode>();
        // By name: keys that share a value (LeftCommand and LeftApple) are an ID each.
        foreach (string name in Enum.GetNames(typeof(KeyCode)))
        {
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
            if ((int)key != 0)
            {
                result[name] = key;
            }
        }
        return result;
    }

    public static string GetKeyCodeID(KeyCode key)
    {
        return key.ToString();
    }

    public static string GetKeyCodeString(KeyCode key)
    {
        string id = key.ToString();
        if (id.StartsWith("Alpha") && id.Length == 6)
        {
            return id.Substring(5);
        }
        if (id.StartsWith("Keypad") && id.Length == 7)
        {
            return "Num " + id.Substring(6);
        }
        if (id.StartsWith("Left") || id.StartsWith("Right"))
        {
            string side = id.StartsWith("Left") ? id.Substring(4) : id.Substring(5);
            switch (side)
            {
                case "Shift": return "Shift";
                case "Control": return "Ctrl";
                case "Alt": return "Alt";
                case "Command":
                case "Apple": return "Cmd";
            }
        }
        switch (id)
        {
            case "Return": return "Enter";
            case "Escape": return "Esc";
            case "Space": return "Space";
        }
        return id;
    }
}
