/*
 * Default popup with added warning text and a primary button.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;


public class PopupEditHotkey : PopupDefault
{
    public Text warning;

    public TextButton primaryButton;
}
