/*
 * Adds each object the linked spawner spawns to GameManager.AllEnemies while this component is
 * enabled. Begin itself completes at once.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class AddToEnemyList : Task
    {
        [SerializeField] private SpawnGameObject _spawner;

        public override void UnityEnable()
        {
            base.UnityEnable();
            // The handler is attached on enable and detached on disable. Spawns while disabled are
            // not recorded, and spawns while enabled are recorded even when the task is not
            // running.
            _spawner.OnSpawn += OnSpawn;
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            _spawner.OnSpawn -= OnSpawn;
        }

        public override void Begin()
        {
            base.Begin();
            IsCompleted = true;
        }

        private void OnSpawn(GameObject go)
        {
            GameManager.AllEnemies.Add(go);
        }
    }
}
