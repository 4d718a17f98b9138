/*
 * Holds the game's working key binding table and keeps it in step with the saved hotkeys file. The
 * constructor checks the built-in bindings for conflicts, copies them (switching to Mac key codes
 * on a Mac), loads every mod's saved hotkeys, applies the current mod's entries and writes the
 * result back. Each frame, Update samples the keyboard into PressedKeys and KeyUp, which
 * CheckKeyBindingPressed and GetPressedCameraKeys then read, so Update should run before those
 * queries in a frame. Static helpers find conflicting combos and turn combos into display or file
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OffworldInterfaces;

using UnityEngine;

public class MKeyBindingManager : TextHelpers
{
    /// <summary>
    /// Every mod's saved bindings, keyed by mod name; each save writes this whole dictionary, so
    /// other mods' entries are kept.
    /// </summary>
    public Dictionary<string, ActionKeyBindings> mModHotkeys = new Dictionary<string, ActionKeyBindings>();

    /// <summary>
    /// Working bindings, where position i holds the binding for the KeyBindingType whose value is
    /// i.
    /// </summary>
    private List<InfoKeyBinding> mKeyBindingInfos;

    private HotkeysEditor hotKeyEditor;

    /// <summary>
    /// Keys held or released during the last Update, with right-hand modifiers stored as their
    /// left-hand codes.
    /// </summary>
    private List<KeyCode> pressedKeys = new List<KeyCode>();

    private bool keyUp = false;

    private List<KeyBindingType> cameraKeyTypes = new List<KeyBindingType>();

    public MKeyBindingManager()
    {
        MKeyBindingManager.CheckKeyBindingConflicts(AppMain.gApp.infos().keyBindings());
        // The working copy is built before the saved hotkeys are applied, because
        // ApplyCurrentModHotkeys writes its changes into this list.
        mKeyBindingInfos = CopyInfosBindings();
        mModHotkeys = HotkeysSave.ReadXML();
        ApplyCurrentModHotkeys();

        // The editor gets the list as it stands now; later calls that assign a new list to
        // mKeyBindingInfos do not pass that list to the editor.
        hotKeyEditor = new HotkeysEditor(mKeyBindingInfos);

        SetCameraKeyTypes();
    }

    public HotkeysEditor HotkeyEditor
    {
        get
        {
            return hotKeyEditor;
        }
    }

    public List<KeyCode> PressedKeys
    {
        get
        {
            return pressedKeys;
        }
    }

    public bool KeyUp
    {
        get
        {
            return keyUp;
        }
    }

    public List<InfoKeyBinding> KeyBindings
    {
        get
        {
            return mKeyBindingInfos;
        }
    }

    //Public API
    public KeyBindingType keyBindingsNum()
    {
        // The binding count cast to the enum, which serves as an exclusive upper bound when
        // looping over binding types.
        return (KeyBindingType)mKeyBindingInfos.Count;
    }

    public InfoKeyBinding KeyBinding(KeyBindingType eIndex)
    {
        // A type outside 0 to Count-1 throws ArgumentOutOfRangeException.
        return mKeyBindingInfos[(int)eIndex];
    }

    private void SetCameraKeyTypes()
    {
        // Camera types are taken from the shared infos list, not from the working copy.
        cameraKeyTypes.Clear();

        foreach (InfoKeyBinding info in AppMain.gApp.infos().keyBindings())
        {
            if (info.meClass == AppMain.gApp.infos().Globals.KEYBINDCLASS_CAMERA_CONTROL)
            {
                cameraKeyTypes.Add(info.meType);
            }
        }
    }

    public void Update()
    {
        UpdatePressedKeys();
    }

    /// <summary>
    /// Returns null, not an empty set, for a mod that has no saved entry.
    /// </summary>
    public ActionKeyBindings GetModHotkeys(string modName)
    {
        if(mModHotkeys.ContainsKey(modName))
            return mModHotkeys[modName];

        return null;
    }

    private List<InfoKeyBinding> CopyInfosBindings()
    {
        List<InfoKeyBinding> copiedBindings =
            ClassUtilities.DeepClone( AppMain.gApp.infos().keyBindings() );

        if (Version.IsMac)
        {
            // Only bindings that define Mac key codes are switched; the rest keep their default
            // codes.
            copiedBindings.Where( binding => binding.mcKeyCodesOSX.Count > 0).ForEach(
                binding => ApplyOSXHotkeys( binding )
            );
        }

        return copiedBindings;
    }

    private void ApplyOSXHotkeys(InfoKeyBinding binding)
    {
        // The lists themselves are assigned, so afterwards the binding's combo lists and its Mac
        // lists are the same objects.
        binding.mcKeyCodes = binding.mcKeyCodesOSX;
        binding.mcKeyCodesSorted = binding.mcKeyCodesSortedOSX;
    }

    /// <summary>
    /// Example: a saved entry "Pause" = "P" finds the Pause type by name, refills its combos from
    /// "P" and rebuilds its sorted combos. Entries whose name resolves to NONE are skipped.
    /// </summary>
    public void ApplyCurrentModHotkeys()
    {
        string modName = AppMain.gApp.GameOptions.Mod;
        ActionKeyBindings actionKeyBindings = GetModHotkeys(modName);

        if(actionKeyBindings != null)
        {
            foreach(KeyValuePair<string, string> kvp in actionKeyBindings)
            {
                KeyBindingType keyBindType = KeyBindingType.NONE;
                keyBindType = AppMain.gApp.infos().getType<KeyBindingType>(kvp.Key, false);

                if (keyBindType != KeyBindingType.NONE)
                {
                    InfoKeyBinding info = KeyBinding(keyBindType);
                    
                    // Refills the binding's combo list from the saved text; the sorted list below
                    // has to be rebuilt afterwards because conflict checks compare sorted combos.
                    AppMain.gApp.infos().readHotkeys(KeyBinding(keyBindType).mcKeyCodes, kvp.Value);

                    info.mcKeyCodesSorted.Clear();
                    // Each combo's keys are ordered by KeyCode value, so the same keys held in any
                    // order give equal sorted combos.
                    info.mcKeyCodesSorted.AddRange(
                        info.mcKeyCodes.Select(
                            keyCombo => new KeyCombo(
                                from key in keyCombo
                                orderby key
                                select key
                            )
                        ).Cast<KeyCombo>()
                    );
                }
            }

            MKeyBindingManager.CheckKeyBindingConflicts(mKeyBindingInfos);
        }

        // Runs even when the mod has no saved entry, so the current bindings are still written to
        // the file.
        mModHotkeys[modName] = this.InfosToActionKeyBindings();
        HotkeysSave.SaveXML(mModHotkeys);
    }

    public void SaveCurrentHotkeys()
    {
        string modName = AppMain.gApp.GameOptions.Mod;
        mModHotkeys[modName] = this.InfosToActionKeyBindings(mKeyBindingInfos);
        HotkeysSave.SaveXML(mModHotkeys);
    }

    // save the current bindings and update the keybinding infos
    public void UpdateCurrentHotkeys(List<InfoKeyBinding> newBindings)
    {
        // The list reference is stored, not copied, so later changes the caller makes to
        // newBindings also show up here.
        mKeyBindingInfos = newBindings;
        SaveCurrentHotkeys();
    }

    public void RestoreDefaultKeyBindings()
    {
        // Rebuilds from the shared infos, dropping the mod's overrides, and saves the result as
        // the current mod's entry.
        mKeyBindingInfos = CopyInfosBindings();
        SaveCurrentHotkeys();
    }

    // Converts our mod-friendly info array into a dictionary of actionName, Key Code
    public ActionKeyBindings InfosToActionKeyBindings()
    {
        return this.InfosToActionKeyBindings( mKeyBindingInfos );
    }

    // Converts our mod-friendly info array into a dictionary of actionName, Key Code
    public ActionKeyBindings InfosToActionKeyBindings(List<InfoKeyBinding> keyBindingInfos)
    {
        ActionKeyBindings actionKeyBindings = new ActionKeyBindings();

        if (AppMain.gApp != null)
        {
            foreach (InfoKeyBinding keyBinding in keyBindingInfos)
            {
                string actionName = keyBinding.mzType;
                string keyBindingString = string.Empty;

                // combos separated by commas
                for (int comboIndex = 0; comboIndex < keyBinding.mcKeyCodes.Count; comboIndex++)
                {
                    // keys in combo seperated by plus
                    for (int keyIndex = 0; keyIndex < keyBinding.mcKeyCodes[comboIndex].Count; keyIndex++)
                    {
                        keyBindingString += KeycodeDictionary.GetKeyCodeID(keyBinding.mcKeyCodes[comboIndex][keyIndex]);

                        if (keyIndex < keyBinding.mcKeyCodes[comboIndex].Count - 1)
                        {
                            keyBindingString += "+";
                        }
                    }

                    if (comboIndex < keyBinding.mcKeyCodes.Count - 1)
                    {
                        keyBindingString += ",";
                    }
                }

                actionKeyBindings[actionName] = keyBindingString;
            }
        }

        return actionKeyBindings;
    }

    public static List<InfoKeyBinding> GetKeyBindingConflicts(InfoKeyBinding checkBinding, List<InfoKeyBinding> keyBindings)
    {
        List<InfoKeyBinding> conflictingBindings = new List<InfoKeyBinding>();

        foreach (InfoKeyBinding binding in keyBindings)
        {
            // A binding is never compared with one of its own type, so it cannot conflict with
            // itself.
            if (binding.meType != checkBinding.meType
                && FindKeyBindingConflict(binding, checkBinding))
            {
                conflictingBindings.Add(binding);
            }
        }

        return conflictingBindings;
    }

    public static bool CheckKeyBindingConflicts(List<InfoKeyBinding> keyBindings)
    {
        return CheckKeyBindingConflicts(keyBindings, true);
    }

    /// <summary>
    /// Compares each binding only with the bindings before it and reports the first clash found, so
    /// three mutually clashing bindings log two errors.
    /// </summary>
    public static bool CheckKeyBindingConflicts(List<InfoKeyBinding> keyBindings, bool displayError)
    {
        bool foundConflict = false;

        // Check for key binding conflicts
        List<InfoKeyBinding> checkedBinding = new List<InfoKeyBinding>();

        foreach (InfoKeyBinding binding in keyBindings)
        {
            var foundBinding = checkedBinding.Find(b => FindKeyBindingConflict(binding, b));
            if (foundBinding != null)
            {
                foundConflict = true;
                if (displayError)
                {
                    Debug.LogError("KeyBinding conflict between bindings " + binding.mzType + " & " + foundBinding.mzType);
                }
            }

            checkedBinding.Add(binding);
        }

        return foundConflict;
    }

    /// <summary>
    /// Two bindings clash when their classes share a phase, or either phase is NONE, and some
    /// sorted combo of one matches some sorted combo of the other under ListUtilities.Equals.
    /// </summary>
    private static bool FindKeyBindingConflict(InfoKeyBinding binding1, InfoKeyBinding binding2)
    {
        GamePhaseType binding1Phase = AppMain.gApp.infos().keyBindingClass(binding1.meClass).mePhase;
        GamePhaseType binding2Phase = AppMain.gApp.infos().keyBindingClass(binding2.meClass).mePhase;

        // if either are in NONE mode or if both the same
        if ( binding1Phase == GamePhaseType.NONE
          || binding2Phase == GamePhaseType.NONE
          || binding1Phase == binding2Phase)
        {
            return EnumerableUtilities.AllPairs(binding1.mcKeyCodesSorted, binding2.mcKeyCodesSorted).Any(pair => ListUtilities.Equals(pair.First, pair.Second));
        }

        return false;
    }
    
    /// <summary>
    /// A new list is assigned on each call, so a list taken from PressedKeys earlier still holds
    /// the previous keys.
    /// </summary>
    private void UpdatePressedKeys()
    {
        pressedKeys = new List<KeyCode>();
        keyUp = false;

        // Only keys listed in KeycodeDictionary are sampled, so no other key ever appears in
        // pressedKeys.
        List<KeyCode> checkKeyCodes = KeycodeDictionary.keyCodes.Values.ToList();

        foreach (KeyCode keyCode in checkKeyCodes)
        {
            // A key released during this frame still counts as pressed, so a combo can match on
            // the frame its key comes up.
            if (Input.GetKey(keyCode) || Input.GetKeyUp(keyCode))
            {
                KeyCode transformedKeyCode = keyCode;

                switch (keyCode)
                {
                    case KeyCode.RightShift:
                        transformedKeyCode = KeyCode.LeftShift;
                        break;
                    case KeyCode.RightAlt:
                        transformedKeyCode = KeyCode.LeftAlt;
                        break;
                    case KeyCode.RightControl:
                        transformedKeyCode = KeyCode.LeftControl;
                        break;
                    case KeyCode.RightApple:
                        transformedKeyCode = KeyCode.LeftApple;
                        break;
                }

                // Because right-hand codes are folded in and duplicates are skipped, holding both
                // Shift keys yields a single LeftShift entry.
                if (pressedKeys.Contains(transformedKeyCode) == false)
                {
                    pressedKeys.Add(transformedKeyCode);
                }
            }

            if (Input.GetKeyUp(keyCode))
            {
                keyUp = true;
            }
        }
    }

    public List<KeyBindingType> GetPressedCameraKeys()
    {
        // This copy has each matched combo's keys removed below, to find pressed keys that no
        // camera combo accounts for.
        List<KeyCode> pressedKeysCopy = new List<KeyCode>(pressedKeys);
        List<KeyCombo> matchedCombos = new List<KeyCombo>();
        List<KeyBindingType> matchBindingTypes = new List<KeyBindingType>();

        foreach (KeyBindingType keyBindingType in cameraKeyTypes)
        {
            InfoKeyBinding info = KeyBinding(keyBindingType);

            foreach (KeyCombo combo in info.mcKeyCodes)
            {
                // Only the first matching combo of each binding is recorded.
                if (combo.All(key => pressedKeys.Contains(key)))
                {
                    matchedCombos.Add(combo);
                    matchBindingTypes.Add(keyBindingType);
                    break;
                }
            }
        }

        matchedCombos.ForEach((combo) =>
        {
            // All drives the removals and stops at the first key Remove does not find, such as a
            // key already removed for an earlier combo.
            combo.All(key => pressedKeysCopy.Remove(key));
        });

        // Any pressed key left over gives null; with nothing pressed, the list of matched types is
        // returned.
        if(pressedKeysCopy.Count == 0)
            return matchBindingTypes;

        return null;
    }

    public bool CheckKeyBindingPressed(KeyBindingType eKeyBinding)
    {
        return CheckKeyBindingPressed(eKeyBinding, false);
    }

    public bool CheckKeyBindingPressed(KeyBindingType eKeyBinding, bool ignoreKeyCount)
    {
        if (eKeyBinding == KeyBindingType.NONE)
        {
            return false;
        }

        KeyBinding keyComboList = AppMain.gApp.KeyBindingManager.KeyBinding(eKeyBinding).mcKeyCodes;

        // Without ignoreKeyCount, a combo must have exactly as many keys as are pressed, so
        // holding Shift stops a plain A binding from matching; a combo containing KeyCode.None
        // never matches.
        return keyComboList.Any(combo => (ignoreKeyCount || combo.Count == pressedKeys.Count)
                                      && combo.All(key =>  key != KeyCode.None && CheckKeyPressed(key)));
    }

    // Allow checking for left and right shifts simultaneously
    public static bool CheckKeyPressed(KeyCode key)
    {
        return CheckKeyPressed(key, Input.GetKey);
    }

    // Allow checking for left and right shifts simultaneously
    public static bool CheckKeyPressed(KeyCode key, Func<KeyCode, bool> checkFunction)
    {
        // Either side of a modifier satisfies a binding stored with either side; for example, a
        // LeftShift binding is met by RightShift.
        switch (key)
        {
            case KeyCode.LeftShift:
            case KeyCode.RightShift:
                return checkFunction(KeyCode.LeftShift) || checkFunction(KeyCode.RightShift);
            case KeyCode.LeftAlt:
            case KeyCode.RightAlt:
                return checkFunction(KeyCode.LeftAlt) || checkFunction(KeyCode.RightAlt);
            case KeyCode.LeftControl:
            case KeyCode.RightControl:
                return checkFunction(KeyCode.LeftControl) || checkFunction(KeyCode.RightControl);
            case KeyCode.LeftApple:
            case KeyCode.RightApple:
                return checkFunction(KeyCode.LeftApple) || checkFunction(KeyCode.RightApple);
        }

        return checkFunction(key);
    }

    public static string KeyCombosToString(InfoKeyBinding keyBinding)
    {
        // Only the first two combos are shown, joined by ", "; a binding with no combos shows the
        // no-hotkey text.
        int numCombos = keyBinding.mcKeyCodes.Count < 2 ? keyBinding.mcKeyCodes.Count : 2;

        if (numCombos == 0)
        {
            return TEXT("TEXT_OPTIONSSCREEN_NO_HOTKEY");
        }

        string keyList = string.Empty;

        for (int i = 0; i < numCombos; i++)
        {
            keyList += KeyComboToDisplayString(keyBinding.mcKeyCodes[i]);

            if (i == 0 && numCombos > 1)
            {
                keyList += ", ";
            }
        }

        return keyList;
    }

    public static string KeyComboToDisplayString(KeyCombo combo)
    {
        string keyCombo = string.Empty;
        for (int cindex = 0; cindex < combo.Count; cindex++)
        {
            keyCombo += KeycodeDictionary.GetKeyCodeString(combo[cindex]);
            if (cindex < combo.Count - 1)
            {
                keyCombo += " + ";
            }
        }

        return keyCombo;
    }

    /// <summary>
    /// Uses key IDs, and " + " with spaces, unlike the "+" that InfosToActionKeyBindings writes to
    /// the file.
    /// </summary>
    public static string KeyComboToXMLString(KeyCombo combo)
    {
        string keyCombo = string.Empty;
        for (int cindex = 0; cindex < combo.Count; cindex++)
        {
            keyCombo += KeycodeDictionary.GetKeyCodeID(combo[cindex]);
            if (cindex < combo.Count - 1)
            {
                keyCombo += " + ";
            }
        }

        return keyCombo;
    }

    public static string KeyBindingsToString(List<InfoKeyBinding> bindings)
    {
        List<string> bindingStrings = new List<string>();

        // Each binding's meText goes through TEXT before the names are joined into one list
        // phrase.
        bindings.ForEach(binding => bindingStrings.Add(TEXT(binding.meText)));

        return GuiUtils.buildCommaAndList(bindingStrings);
    }
}
