/*
 * Holds the grid that HUDFlyoutBuild fills with buttons for buildings tied to no resource.
 */
using UnityEngine;

public class HUDSubFlyoutBuild : MonoBehaviour
{
	public GameObject gridButtons;
}
