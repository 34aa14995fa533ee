/*
 * For each ally the caster currently sees, spawns one pooled Bullet2D at the spawn point, aims it
 * at that ally's transform and starts it, then completes. With no allies in sight, nothing is
 * spawned.
 */
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Tasks {
    public class SpawnEffectToAllies : SkillTask {
        [SerializeField]
        private GameObject _bulletPrefab;
        [SerializeField]
        private Transform _spawnPoint;

        public override void Begin() {
            base.Begin();

            foreach (var item in Caster.TargetFinder.InSightAllies) {
                Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _spawnPoint.position, Quaternion.identity);
                bullet.Target = item.CachedTransform;
                bullet.StartBullet();
            }

            IsCompleted = true;
        }
    }
}
