/*
 * Holds the two text fields of a single resource row in a yield line.
 */
using UnityEngine;
public class TooltipCostDescriptionYieldResourceLine : MonoBehaviour
{
    public IxretecText amount;
    public IxretecText resourceName;
}
