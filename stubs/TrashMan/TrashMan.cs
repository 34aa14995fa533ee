// Stand-in for TrashMan (prime31 object pooling): only the recycle-bin lookup the game reads to list a prefab's
// pooled objects. The game pools through its own PoolManager, so the bins hold nothing unless filled here.
using System.Collections.Generic;
using UnityEngine;

public static class TrashMan
{
    private static readonly Dictionary<GameObject, TrashManRecycleBin> bins = new Dictionary<GameObject, TrashManRecycleBin>();

    // The bin of the prefab (an empty one is made the first time it is asked for).
    public static TrashManRecycleBin recycleBinForGameObject(GameObject go)
    {
        TrashManRecycleBin bin;
        if (go == null) return new TrashManRecycleBin();
        if (!bins.TryGetValue(go, out bin))
        {
            bin = new TrashManRecycleBin { prefab = go };
            bins[go] = bin;
        }
        return bin;
    }
}

public class TrashManRecycleBin
{
    public GameObject prefab;

    private readonly Stack<GameObject> objectPool = new Stack<GameObject>();

    // The despawned instances waiting for reuse.
    public IEnumerable<GameObject> PrefabPool
    {
        get { return objectPool; }
    }
}
