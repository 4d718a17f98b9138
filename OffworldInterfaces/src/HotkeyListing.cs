/*
 * Holds the button and action-label references for one hotkey row.
 */
using UnityEngine;

public class HotkeyListing : MonoBehaviour
{
    public TextButton buttonListing;
    public IxretecText textActionLabel;
}
