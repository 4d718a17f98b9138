/*
 * Keeps a deep-cloned working copy of every key binding, lets the user rebind one combo slot of
 * one binding at a time, and commits the working copy to the key binding manager only when asked.
 * UpdateActiveKeyBinding picks the binding and slot, clones that binding into tempKeyBinding and
 * opens the edit popup. Update then polls the keyboard each frame and writes each newly held key
 * set into the clone, which also checks for conflicts and refreshes the popup text. The popup's
 * OK, Cancel and Clear callbacks either store the clone back into the working list or drop it.
 * SaveKeyBindingChanges pushes the whole working list to the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class HotkeysEditor : TextHelpers
{
    /// <summary>
    /// NONE means nothing is being edited, and Update skips key polling.
    /// </summary>
    private KeyBindingType currentKeyBinding = KeyBindingType.NONE;
    /// <summary>
    /// Slot of the binding's combo list being edited. Update only polls for slots 0 and 1, and an
    /// index past the existing combos appends a new one.
    /// </summary>
    private int currentComboIndex = 0;
    /// <summary>
    /// Key set recorded last, so a combo that is still held is not recorded again each frame. It
    /// goes back to null once all keys are released.
    /// </summary>
    private List<KeyCode> currentKeys = null;
    /// <summary>
    /// Clone of the binding being edited; its changes reach tempKeyBindings only in
    /// ApplyTempKeyBinding.
    /// </summary>
    private InfoKeyBinding tempKeyBinding = null;
    /// <summary>
    /// Working copy indexed by (int)KeyBindingType, so its order must match the enum.
    /// </summary>
    private List<InfoKeyBinding> tempKeyBindings = null;
    /// <summary>
    /// Bindings that share the latest combo; on apply, that combo is removed from each of them.
    /// </summary>
    private List<InfoKeyBinding> currentConflicts = new List<InfoKeyBinding>();
    /// <summary>
    /// Non-null only while the edit popup is open; it gates conflict checks and popup text updates.
    /// </summary>
    private PopupEditHotkey editHotkeyPopup = null;

    /// <summary>
    /// Buttons by binding type, relabelled whenever the working copy changes.
    /// </summary>
    private Dictionary<KeyBindingType, TextButton> hotkeyButtons = new Dictionary<KeyBindingType, TextButton>(EnumComparer<KeyBindingType>.Instance);

    public HotkeysEditor()
        : base()
    {
    }

    public HotkeysEditor(List<InfoKeyBinding> bindings)
        : base()
    {
        // A deep clone, so edits never touch the caller's list until SaveKeyBindingChanges.
        tempKeyBindings = ClassUtilities.DeepClone(bindings);
    }

    public void Update()
    {
        if (tempKeyBindings == null)
        {
            // Lazy fallback for the parameterless constructor: start from the manager's current
            // bindings.
            tempKeyBindings = ClassUtilities.DeepClone(AppMain.gApp.KeyBindingManager.KeyBindings);
        }

        if (currentKeyBinding == KeyBindingType.NONE || currentComboIndex > 1)
        {
            return;
        }

        List<KeyCode> foundKeys = new List<KeyCode>();
        KeyCode[] availableKeys = KeycodeDictionary.keyCodes.Values.ToArray();
        for (int i = 0; i < availableKeys.Length; i++)
        {
            // GetKeyUp also counts, so a key released this very frame still belongs to the combo.
            if (Input.GetKey(availableKeys[i]) || Input.GetKeyUp(availableKeys[i]))
            {
                KeyCode keyCode = availableKeys[i];
                // Right-side modifiers map to the left ones, so RightShift+A and LeftShift+A give
                // the same combo.
                if (keyCode == KeyCode.RightShift)
                {
                    keyCode = KeyCode.LeftShift;
                }
                else if (keyCode == KeyCode.RightControl)
                {
                    keyCode = KeyCode.LeftControl;
                }
                else if (keyCode == KeyCode.RightAlt)
                {
                    keyCode = KeyCode.LeftAlt;
                }
                else if (keyCode == KeyCode.RightCommand)
                {
                    keyCode = KeyCode.LeftCommand;
                }

                // Dedupe after mapping: holding both Shift keys records one LeftShift.
                if (!foundKeys.Contains(keyCode))
                {
                    foundKeys.Add(keyCode);
                }
            }
        }

        // Proceed only if we have new available keys to check
        if (foundKeys.Count > 0)
        {
            // A new combo is taken only when some held key was not in the last set. Pressing Ctrl
            // and then S records {Ctrl}, then {Ctrl,S}. Releasing S leaves {Ctrl}, a subset, so
            // Ctrl+S stays.
            if (currentKeys == null || !foundKeys.TrueForAll(delegate(KeyCode key) { return currentKeys.Contains(key); }))
            {
                KeyCombo combo = new KeyCombo();
                combo.AddRange(foundKeys);
                currentKeys = foundKeys;

                UpdateKeyCombo(tempKeyBinding, combo);
            }
        }
        else
        {
            // If we don't have detected keys, then they've been released
            currentKeys = null;
        }
    }

    private void UpdateKeyCombo(InfoKeyBinding binding, KeyCombo combo)
    {
        // Past the end, the index is clamped to the new slot and the combo is appended. A binding
        // with no combos and index 1 gets the combo at slot 0, and the index becomes 0.
        if (currentComboIndex >= binding.mcKeyCodes.Count)
        {
            currentComboIndex = binding.mcKeyCodes.Count;
            binding.mcKeyCodes.Add(combo);
            // The sorted copy is kept parallel to mcKeyCodes at the same index, so ClearConflicts
            // can compare combos without regard to key order.
            binding.mcKeyCodesSorted.Add(new KeyCombo(combo.OrderBy(delegate(KeyCode key) { return key; })));
        }
        else
        {
            binding.mcKeyCodes[currentComboIndex] = combo;
            binding.mcKeyCodesSorted[currentComboIndex] = new KeyCombo(combo.OrderBy(delegate(KeyCode key) { return key; }));
        }

        // Without an open popup the combo is still stored, but conflicts are not checked and
        // nothing is shown.
        if (editHotkeyPopup == null) 
        {
            return;
        }

        // Check for conflicts, now that we have a new combo
        currentConflicts = MKeyBindingManager.GetKeyBindingConflicts(binding, tempKeyBindings);
        string newCombo = MKeyBindingManager.KeyComboToDisplayString(combo);

        string warningMsg = string.Empty;
        if (currentConflicts.Count > 0)
        {
            warningMsg = TextManager.ConvertMarkupToUnityUI(TEXT("TEXT_OPTIONSSCREEN_HOTKEY_CONFLICT", MKeyBindingManager.KeyBindingsToString(currentConflicts).ToText()));
            warningMsg = GuiUtils.WARNING(warningMsg);
        }

        UpdateHotkeyPopup(newCombo, warningMsg);
    }

    public void SetHotkeyButton(KeyBindingType bindingType, TextButton button)
    {
        hotkeyButtons[bindingType] = button;
        UpdateButtonText(bindingType, button);
    }

    public void ShowEditHotkeyPopup()
    {
        if (editHotkeyPopup != null)
        {
            return;
        }

        // Shows the slot's current combo, or the no-hotkey text when the slot does not exist yet.
        string currentComboText = (currentComboIndex < tempKeyBinding.mcKeyCodes.Count) ? MKeyBindingManager.KeyComboToDisplayString(tempKeyBinding.mcKeyCodes[currentComboIndex]) : TEXT("TEXT_OPTIONSSCREEN_NO_HOTKEY");

        // Labels pair by position with the callbacks below: OK applies, Cancel discards, Clear
        // removes the slot.
        List<String> buttons = new List<string>()
        {
            TEXT("TEXT_OPTIONSSCREEN_EDIT_HOTKEY_OK"),
            TEXT("TEXT_OPTIONSSCREEN_EDIT_HOTKEY_CANCEL"),
            TEXT("TEXT_OPTIONSSCREEN_EDIT_HOTKEY_CLEAR"),
        };

        List<PopupDefault.OnClickCallback> callbacks = new List<PopupDefault.OnClickCallback>()
        {
            this.ApplyTempKeyBinding,
            this.CancelEditHotkey,
            this.ClearHotkey,
        };

        editHotkeyPopup = PopupManager.addPopupEditHotkey(TEXT(tempKeyBinding.meText), currentComboText, buttons, callbacks);
    }

    public void UpdateActiveKeyBinding(KeyBindingType bindingType)
    {
        currentKeyBinding = bindingType;
        currentKeys = null;
        if (currentKeyBinding != KeyBindingType.NONE)
        {
            // The clone comes from the working copy, so cancelling leaves tempKeyBindings
            // unchanged.
            tempKeyBinding = ClassUtilities.DeepClone(tempKeyBindings[(int)currentKeyBinding]);
        }

        ShowEditHotkeyPopup();
    }

    public void UpdateActiveKeyBinding(KeyBindingType bindingType, int comboIndex)
    {
        // Set before delegating, because the popup text reads this slot index.
        currentComboIndex = comboIndex;
        UpdateActiveKeyBinding(bindingType);
    }

    public void SaveKeyBindingChanges()
    {
        // The only place edits reach the key binding manager.
        AppMain.gApp.KeyBindingManager.UpdateCurrentHotkeys(tempKeyBindings);
    }

    public void SetKeyBindings(List<InfoKeyBinding> bindingsList)
    {
        // Drops any in-progress edit before the working copy it referred to is replaced.
        ResetEditData();

        // We have a big list that we want to compare values on.  Instead of building the dictionary with object refs,
        // we'll just clone it... faster than looking up and setting the values all over the place.
        tempKeyBindings = ClassUtilities.DeepClone(bindingsList);
        UpdateKeyBindingButtons();
    }

    public void ResetEditData()
    {
        currentKeyBinding = KeyBindingType.NONE;
        currentComboIndex = 0;
        tempKeyBinding = null;
        // Only drops the reference; it does not close a popup.
        editHotkeyPopup = null;
        currentConflicts.Clear();
    }

    public void RestoreKeyBindings()
    {
        // Discards unsaved edits by reloading the manager's current bindings.
        SetKeyBindings(AppMain.gApp.KeyBindingManager.KeyBindings);
    }

    public void SetKeyBindingsDefault()
    {
        // Loads the default bindings from infos; they still need SaveKeyBindingChanges to take
        // effect.
        SetKeyBindings(AppMain.gApp.infos().keyBindings());
    }

    private void ApplyTempKeyBinding()
    {
        if (currentKeyBinding == KeyBindingType.NONE)
        {
            return;
        }

        // Closes the edit popup, on the basis that it is the top popup.
        PopupManager.getPopupManager().RemoveTopPopup();
        // Must run before ResetEditData, because it reads tempKeyBinding and currentComboIndex.
        ClearConflicts();
        tempKeyBindings[(int)currentKeyBinding] = tempKeyBinding;
        UpdateKeyBindingButtons();

        ResetEditData();
    }

    private void ClearConflicts()
    {
        if (currentConflicts.Count > 0)
        {
            // Sorted combos are compared, so Ctrl+S and S+Ctrl match.
            KeyCombo currentCombo = tempKeyBinding.mcKeyCodesSorted[currentComboIndex];
            foreach (InfoKeyBinding conflictingBinding in currentConflicts)
            {
                for (int i = 0; i < conflictingBinding.mcKeyCodesSorted.Count(); ++i)
                {
                    KeyCombo combo = conflictingBinding.mcKeyCodesSorted[i];
                    if (ListUtilities.Equals<KeyCode>(combo, currentCombo))
                    {
                        // Removes the matching combo slot from the conflicting binding.
                        ClearHotkey(conflictingBinding, i);
                    }
                }
            }
        }
    }

    private void CancelEditHotkey()
    {
        // The clone is discarded, so the working copy keeps its previous value.
        tempKeyBinding = null;
        editHotkeyPopup = null;
        PopupManager.getPopupManager().RemoveTopPopup();
        ResetEditData();
    }

    private void ClearHotkey()
    {
        // Cleared so that ApplyTempKeyBinding does not strip this combo from other bindings.
        currentConflicts.Clear();
        ClearHotkey(tempKeyBinding, currentComboIndex);
        ApplyTempKeyBinding();
    }

    private void ClearHotkey(InfoKeyBinding binding, int comboIndex)
    {
        if (binding == null)
        {
            return;
        }

        // Out-of-range slots are ignored; both parallel lists lose the same index.
        if (comboIndex < binding.mcKeyCodes.Count)
        {
            binding.mcKeyCodes.RemoveAt(comboIndex);
            binding.mcKeyCodesSorted.RemoveAt(comboIndex);
        }
    }

    private void UpdateKeyBindingButtons()
    {
        foreach (KeyValuePair<KeyBindingType, TextButton> pair in hotkeyButtons)
        {
            UpdateButtonText(pair.Key, pair.Value);
        }
    }

    private void UpdateButtonText(KeyBindingType bindingType, TextButton buttonText)
    {
        // A null button falls back to the one registered for that type.
        if (buttonText == null && hotkeyButtons.ContainsKey(bindingType))
        {
            buttonText = hotkeyButtons[bindingType];
        }
        if (buttonText != null)
        {
            // A binding with no combos shows a gray italic placeholder.
            if (tempKeyBindings[(int)bindingType].mcKeyCodes.Count == 0)
            {
                buttonText.label.text = GuiUtils.BuildColorText(GuiUtils.ITALICS(TEXT("TEXT_OPTIONSSCREEN_NO_HOTKEY")), Color.gray);
            }
            else
            {
                buttonText.label.text = MKeyBindingManager.KeyCombosToString(tempKeyBindings[(int)bindingType]);
            }
        }
    }

    private void UpdateHotkeyPopup(string comboText, string warningText)
    {
        // This is a safeguard... in the past we have gotten null references on these popups during navigation.
        // This may happen if the key polling is faster than the navigations.
        if (editHotkeyPopup == null)
        {
            return;
        }

        // Update text displayed
        editHotkeyPopup.description.text = comboText;
        editHotkeyPopup.warning.text = warningText;
    }
}
