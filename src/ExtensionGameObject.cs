/*
 * Declares the GameObject extensions: spawning a prefab from the pool as a component, and setting a layer
 * on a whole hierarchy.
 */
using TelraNor.Pooling;
using UnityEngine;


public static class ExtensionGameObject
{
    public static T Spawn<T>(this GameObject prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        GameObject spawned = PoolManager.SpawnObject(prefab, position, rotation);
        return spawned != null ? spawned.GetComponent<T>() : null;
    }

    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }
}
