/*
 * Bit operations on a LayerMask, including a test for whether a GameObject's layer bit is set.
 */
using UnityEngine;

public static class ExtensionLayerMask
{

    public static void RemoveLayer(this ref LayerMask layerMask, int layer)
    {
        layerMask = layerMask & ~(1 << layer);
    }

    public static void AddLayer(this ref LayerMask layerMask, int layer)
    {
        layerMask = layerMask | (1 << layer);
    }

    public static bool Contains(this LayerMask mask, GameObject go)
    {
        // OR-ing in the object's bit leaves the value unchanged only if that bit is already set.
        // For example, mask 0b1010 with layer 1 stays 0b1010, so the result is true.
        return (mask.value | (1 << go.layer)) == mask.value;
    }

}
