/*
 * Static grid layout values, filled by SetData from a measured item size plus fixed spacing.
 */
using UnityEngine;

public static class DeliveryShipData
{
  public static Vector3 size;
  public static Vector3 offset;
  public static Vector3i dimensions;
  public static Vector3 spacing;

  static DeliveryShipData()
  {
    size = Vector3.zero;
    offset = Vector3.zero;
    dimensions = new Vector3i();
    spacing = Vector3.zero;
  }

  public static void SetData(Vector3 sSize)
  {
    dimensions = new Vector3i(1, 1, 10);
    spacing = new Vector3(0.02f, 0.01f, 0.02f);
    size = sSize + spacing;
    offset = Vector3.zero;
    // Unary minus binds first and >> rounds down: x gives (-1+1)>>1 = 0, and z gives -9>>1 = -5,
    // so offset.z is -5 × size.z.
    offset.x = size.x * (-dimensions.x + 1 >> 1);
    offset.z = size.z * (-dimensions.z + 1 >> 1);
  }
}
