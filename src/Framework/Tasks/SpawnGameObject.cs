/*
 * Spawns Amount copies of a prefab from the pool at the spawn point (this object when none is set)
 * and raises OnSpawn for each one, so other tasks can register what was spawned. Completes at
 * once.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SpawnGameObject : Task
    {
        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        private Transform _spawnPoint;

        [SerializeField]
        [Range(1, 20)]
        private int _amount = 1;

        public event Action<GameObject> OnSpawn;

        public override void Begin()
        {
            base.Begin();
            if (_prefab != null)
            {
                Transform point = _spawnPoint != null ? _spawnPoint : transform;
                for (int i = 0; i < _amount; i++)
                {
                    GameObject go = PoolFactory.Spawn(_prefab, point.position, point.rotation);
                    if (go != null && OnSpawn != null)
                    {
                        OnSpawn(go);
                    }
                }
            }
            IsCompleted = true;
        }
    }
}
