/// <summary>
/// static data object that is used to hold on to information about the shipping containers.
/// </summary>
using UnityEngine;

public static class ShippingContainerData {

	public static Vector3 size = Vector3.zero;
	public static Vector3 offset = Vector3.zero;
	public static Vector3i dimensions;
	public static Vector3 spacing = Vector3.zero;

	public static void SetData(Vector3 sSize)
	{
		dimensions = new Vector3i(1, 1, 10);
		spacing = new Vector3(0.02f, 0.01f, 0.02f);

		// Each spacing step includes the gap between containers.
		size = sSize + spacing;
		offset = new Vector3();
		offset.x = size.x * (-dimensions.x + 1 >> 1);
		// Shift applies after the addition: (-10 + 1) >> 1 floors -9 to -5 steps.
		offset.z = size.z * (-dimensions.z + 1 >> 1);
	}
}
