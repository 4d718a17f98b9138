/*
 * Holds the Unity UI references for one bought-player listing row: an HQ icon, HQ level and player
 * name texts, and two buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDBoughtPlayerListing : MonoBehaviour 
{
    public Image iconHQ;
    public IxretecText textHQLevel, textPlayerName;
    public TextButton buttonHq;
    public TextButton buttonHqUpgrade;
}
