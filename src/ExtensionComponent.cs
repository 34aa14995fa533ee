/*
 * Builds layer bitmasks: 1 << layer selects only that layer (layer 3 gives 8), and its complement
 * selects every other layer.
 */
using UnityEngine;

public static class ExtensionComponent
{
    public static int LayerMaskOnly(this Component component, int layer)
    {
        return 1 << layer;
    }
    public static int LayerMaskIgnoreOnly(this Component component, int layer)
    {
        return ~(1 << layer);
    }

}
