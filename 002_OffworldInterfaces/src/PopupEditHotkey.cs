using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

using KeyCode = OffworldInterfaces.ExposedKeyCode.ExposedKeyCodeEnum;
using GrandMasterScalerInfo = IxretecGameScreen.GrandMasterScalerInfo;
using GuiScale = IxretecGameScreen.GuiScale;
using ArrowKeyDirection = IxretecGameScreen.ArrowKeyDirection;
using HotkeyType = PopupOptions.HotkeyType;

/// <summary>
/// Popup for editing a hotkey, with a warning text and the primary button.
/// </summary>
public class PopupEditHotkey : PopupDefault
{
    public Text warning;

    public TextButton primaryButton;
}
