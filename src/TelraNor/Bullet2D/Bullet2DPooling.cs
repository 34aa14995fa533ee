/*
 * Resets the Bullet2D on the same object whenever the pool reports this object being spawned, so a
 * reused bullet drops its previous target, hit count and movement state. It listens to the static
 * PoolManager.OnSpawnEvent only while enabled and ignores events for other objects.
 */
using TelraNor.Pooling;
using TelraNor.TaskManagement;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    [DisallowMultipleComponent]
    public class Bullet2DPooling : MonoBehaviour
    {
        private Bullet2D _bullet;
        private TaskRunner _taskRunner;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
        }

        private void OnEnable()
        {
            PoolManager.OnSpawnEvent += OnDespawn;
        }

        private void OnDisable()
        {
            PoolManager.OnSpawnEvent -= OnDespawn;
        }

        private void OnDespawn(GameObject go)
        {
            if (this.gameObject != go)
                return;

            _bullet.Reset();
        }
    }
}
