/*
 * Holds the reset buttons, column headings and row container for a hotkey tab.
 */
using UnityEngine;

public class HotkeyTabController : MonoBehaviour
{
    public TextButton buttonRestorePrevious;
    public TextButton buttonResetToDefaults;
    public IxretecText textActionColumnHeading;
    public IxretecText textHotkeyColumnHeading;
    public GameObject stackHotkeys;
}
