/*
 * Plain struct grouping three integer coordinates, set by its constructor.
 */
using UnityEngine;

public struct Vector3i 
{
    // Members
    public int x;
    public int y;
    public int z;

    public Vector3i(int ix, int iy, int iz) 
    {
        x = ix;
        y = iy;
        z = iz;
    }
}
