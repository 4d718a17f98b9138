/*
 * Render queue values in draw order, from background 1000 to overlay 4000.
 */
using UnityEngine;

using OffworldInterfaces;


enum RenderQueue {
    RQ_Background = 1000,
    RQ_Terrain = 1900,
    RQ_Geometry = 2000,
    RQ_AlphaTest = 2450,
    RQ_Transparent = 3000,
    RQ_Overlay = 4000,
}
