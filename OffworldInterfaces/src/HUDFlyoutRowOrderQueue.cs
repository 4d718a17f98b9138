/*
 * Empty component marking the queue object that HUDFlyoutOrderRow clones and positions.
 */
using UnityEngine;

public class HUDFlyoutRowOrderQueue : MonoBehaviour
{
}
