/*
 * Picks one prefab by weighted chance and spawns it from the pool at this object's position with
 * no rotation, then completes. _weights is indexed in step with _prefabs.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class RandomSpawnGameObjects : Task
    {
        [SerializeField] private GameObject[] _prefabs;
        [SerializeField] private float[] _weights;

        public override void Begin()
        {
            base.Begin();
            int randomIndex = MathUtils.RandomCollectionIndexByChance(_weights, false);
            PoolFactory.Spawn(_prefabs[randomIndex], transform.position, Quaternion.identity);
            IsCompleted = true;
        }
    }
}
