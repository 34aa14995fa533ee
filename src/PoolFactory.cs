/*
 * Static front for the pool manager. Spawn overloads take an object from the pool and place it in
 * world or local space, and the generic ones return a component of it. Despawn overloads release
 * objects at once or after a LeanTween delay. ContinuousSpawn spawns one prefab repeatedly at a
 * fixed period.
 */
using System;
using TelraNor.Pooling;
using UnityEngine;
using TelraNor.Coroutine;
using System.Collections;
using System.Collections.Generic;

public class PoolFactory
{

    #region WarmPool

    public static void WarmPool(GameObject prefab, int size) => PoolManager.WarmPool(prefab, size);
    public static void WarmPool(GameObject prefab, int size, Func<GameObject> warmFunc) => PoolManager.WarmPool(prefab, size, warmFunc);
    public static void ResetPool() => PoolManager.ResetPool();
    #endregion

    #region Spawn GameObject
    public static GameObject Spawn(GameObject prefab)
        => PoolManager.SpawnObject(prefab);

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        => PoolManager.SpawnObject(prefab, position, rotation);

    /// <summary>
    /// Spawns at the world position, then parents through Transform.parent, which keeps that world
    /// position.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, GameObject parent, Vector3 position)
    {
        var go = Spawn(prefab, position, Quaternion.identity);
        go.transform.parent = parent.transform;
        return go;
    }
    
    /// <summary>
    /// Spawns at the origin first. Local position and rotation are set after parenting, so the
    /// object sits at localPosition relative to parent.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion rotation)
    {
        var go = Spawn(prefab, Vector3.zero, rotation);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = rotation;
        return go;
    }

    /// <summary>
    /// SetParent uses its default worldPositionStays, then local position and rotation are zeroed,
    /// so the object lands exactly on the parent.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        var go = Spawn(prefab);
        Transform goTransform = go.transform;
        goTransform.SetParent(parent);
        goTransform.localPosition = Vector3.zero;
        goTransform.localRotation = Quaternion.identity;
        return go;
    }

    #endregion

    #region Spawn Component

    /// <summary>
    /// GetComponent returns null when the spawned object lacks T, and the object stays spawned
    /// either way.
    /// </summary>
    public static T Spawn<T>(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion rotation)
    {
        var go = Spawn(prefab, Vector3.zero, rotation);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = rotation;

        return go.GetComponent<T>();
    }

    public static T Spawn<T>(GameObject prefab)
        => Spawn(prefab).GetComponent<T>();

    /// <summary>
    /// The default Quaternion has all components zero and counts as no rotation given, so it is
    /// swapped for identity. After parenting, local position and rotation are reset to zero and
    /// identity.
    /// </summary>
    public static T Spawn<T>(GameObject prefab, GameObject parent, Quaternion rotation = new Quaternion(), bool worldPositionStays = true)
    {
        if (rotation.Equals(new Quaternion())) rotation = Quaternion.identity;
        var go = Spawn(prefab, Vector3.zero, rotation);
        Transform goTransform = go.transform;
        goTransform.SetParent(parent.transform, worldPositionStays);
        goTransform.localPosition = Vector3.zero;
        goTransform.localRotation = Quaternion.identity;
        
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Uses the same default-rotation rule. Parenting through Transform.parent keeps the world pose
    /// from the spawn, so the object stays at the world origin with the given rotation.
    /// </summary>
    public static T Spawn<T>(GameObject prefab, Transform parent, Quaternion rotation = new Quaternion())
    {
        if (rotation.Equals(new Quaternion())) rotation = Quaternion.identity;
        var go = Spawn(prefab, Vector3.zero, rotation);
        go.transform.parent = parent;
        return go.GetComponent<T>();
    }

    #endregion

    #region Despawn

    public static void Despawn(GameObject go)
    {
        if(go != null) PoolManager.ReleaseObject(go);
    }

    public static void Despawn(Transform trans)
    {
        if (trans != null)
            Despawn(trans.gameObject);
    }

    /// <summary>
    /// The null check is repeated inside the delayed call because Unity's overloaded == treats an
    /// object destroyed during the delay as null.
    /// </summary>
    public static void Despawn(GameObject go, float delay)
    {
        if (go != null)
        {
            LeanTween.delayedCall(delay, () => {
                if (go != null)
                    Despawn(go);
            });
        }
    }

    public static void Despawn(Transform trans, float delay)
    {
        if (trans != null)
            Despawn(trans.gameObject, delay);
    }

    /// <summary>
    /// Moves the object to the given position before releasing it.
    /// </summary>
    public static void DespawnMovingAway(GameObject go, Vector3 position)
    {
        if (go != null)
        {
            go.transform.position = position;
            Despawn(go);
        }
    }
    #endregion

    #region Continuous Spawn
    public static void ContinuousSpawn(GameObject prefab, Vector3 position, Quaternion rotation, int amount, float period, 
                                        Action<GameObject, int> spawnedCallback = null, Action endCallback = null)
    {
        Timing.RunCoroutine(_ContinuousSpawn(prefab, position, rotation, amount, period, spawnedCallback, endCallback));
    }

    #endregion

    // This is a hack to display the number of object in the pool
    // because trashman does not implement a good way to get the number
    // of objects in the pooling.
    public static IEnumerable GetPool(GameObject prefab)
    {
        return TrashMan.recycleBinForGameObject(prefab).PrefabPool;
    }

    /// <summary>
    /// This function will spawn the gameobject with a certain amount of times.
    /// The spawned gameobject will spawn one by one with a period.
    /// The spawned callback will be called after a spawned gameobject has 
    /// been spawned, with access to ("gameobject", "count").
    /// </summary>
    private static IEnumerator<float> _ContinuousSpawn(GameObject prefab, Vector3 position, Quaternion rotation, int amount, float period,
                                        Action<GameObject, int> spawnedCallback = null, Action endCallback = null)
    {
        // The first object spawns at once, and the wait follows each spawn but the last. With
        // amount 3 and period 0.5, objects spawn at 0, 0.5 and 1 second, and endCallback runs
        // right after the third.
        int count = 0;
        while (true)
        {
            if (spawnedCallback == null)
            {
                Spawn(prefab, position, rotation);
            }
            else
            {
                var go = Spawn(prefab, position, rotation);
                // The count passed here is zero-based, so the first spawn reports 0.
                spawnedCallback(go, count);
            }

            count++;
            // The loop stops only when count equals amount, so at least one object always spawns
            // and amount must be 1 or more for the loop to end.
            if(count == amount)
            {
                endCallback?.Invoke();
                yield break;
            }

            yield return Timing.WaitForSeconds(period);
        }
    }
}
