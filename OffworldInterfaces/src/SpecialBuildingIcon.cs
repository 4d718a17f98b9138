/*
 * One special building's icon and count text in a player row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialBuildingIcon : MonoBehaviour
{
    public IxretecText textNumBuildings;
    public Image imageIcon;
}
