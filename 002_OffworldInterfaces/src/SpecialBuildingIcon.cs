using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One special-building slot in a player row.
/// </summary>
public class SpecialBuildingIcon : MonoBehaviour
{
    public MohawkText textNumBuildings;
    public Image imageIcon;
}
