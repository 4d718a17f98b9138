/*
 * Shader debug views: NONE, material maps, team mask, world-space normal and tangents, and
 * lighting terms.
 */
using UnityEngine;
using UnityEngine.UI;

using OffworldInterfaces;


public enum ShaderDebugChannel {
    NONE,
    DIFFUSE_MAP,
    SPECULAR_MAP,
    ROUGHNESS_MAP,
    NORMAL_MAP,
    EMISSIVE_MAP,
    AO_MAP,
    TEAM_MASK,
    WORLD_NORMAL,
    WORLD_UTANGENT,
    WORLD_VTANGENT,
    DIFFUSE_LIGHTING,
    SPECULAR_LIGHTING
}
