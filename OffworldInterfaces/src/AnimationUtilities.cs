/*
 * Returns no animation names: GetAllAnimationNames yields null for any asset.
 */
using UnityEngine;

public class AnimationUtilities
{
    public static string[] GetAllAnimationNames(GameObject asset)
    {
        return null;
    }
}
