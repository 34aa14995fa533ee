/*
 * A skill task that fires bullets across the arena between paired fire points on the left and
 * right. A coroutine runs _numberOfAttack rounds. Each round fires _bulletPerAttack bullets in the
 * same frame, then waits _period seconds. Each bullet picks a random side and index and flies from
 * that fire point toward the point with the same index on the opposite side. IsCompleted is set
 * only after the last wait, and Interrupt kills the coroutine.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Skill;
using TelraNor.Bullet2D;
using TelraNor.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Tasks
{
    public class BothSideBulletTask : SkillTask
    {
        /// <summary>
        /// The two arrays are paired by index: the random index drawn from the source side is
        /// reused on the other side, so the opposite array must be at least as long.
        /// </summary>
        [SerializeField]
        private Transform[] _leftFP;
        [SerializeField]
        private Transform[] _rightFP;
        [SerializeField]
        private GameObject _bulletPrefab;
        [SerializeField]
        [Range(1, 10)]
        private int _bulletPerAttack;
        [SerializeField]
        [Range(1, 10)]
        private int _numberOfAttack;
        [SerializeField]
        [Range(0, 10)]
        private float _period;
        [SerializeField]
        private Damage.DamageDealer _damageDealer;

        private TelraNor.Coroutine.CoroutineHandle _corHandler;

        public override void Begin()
        {
            base.Begin();
            _corHandler = TelraNor.Coroutine.Timing.RunCoroutine(_Attack());
        }

        public override void Interrupt()
        {
            base.Interrupt();
            TelraNor.Coroutine.Timing.KillCoroutines(_corHandler);
        }

        private IEnumerator<float> _Attack()
        {
            for (int attackIndex = 0; attackIndex < _numberOfAttack; ++attackIndex)
            {
                for (int a = 0; a < _bulletPerAttack; ++a)
                {
                    // The camera shakes with preset 1 once for every bullet, not once per round.
                    ShakePreset shakePreset = ProCamera2DShake.Instance.ShakePresets[1];
                    ProCamera2DShake.Instance.Shake(shakePreset);

                    bool leftSpawned = MathUtils.RandomBoolean();
                    Transform[] spawnSources = leftSpawned ? _leftFP : _rightFP;
                    Transform[] spawnTargets = leftSpawned ? _rightFP : _leftFP;
                    int randomIndex = Random.Range(0, spawnSources.Length);

                    Transform source = spawnSources[randomIndex];
                    Transform target = spawnTargets[randomIndex];
                    Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(_bulletPrefab,
                        source.position, source.rotation);
                    Transform sprite = bullet.transform.GetChild(0);
                    // For bullets leaving from the left, the first child sprite is turned 180
                    // degrees around Y so it faces right; otherwise the rotation is cleared,
                    // because pooled bullets may keep an earlier rotation.
                    if (leftSpawned)
                    {
                        sprite.localRotation = Quaternion.Euler(0, 180, 0);
                    }
                    else
                    {
                        sprite.localRotation = Quaternion.identity;
                    }

                    bullet.EnemyLayer = Caster.EnemyLayerMask;
                    bullet.Owner = Caster;
                    bullet.Target = target;
                    bullet.TargetPosition = target.position;
                    bullet.SourceSkillId = Skill.Id;

                    // Damage data is copied only when both this task and the bullet have a damage
                    // dealer.
                    if (_damageDealer != null && bullet.DamageDealer != null)
                    {
                        bullet.DamageDealer.CopyData(_damageDealer);
                    }
                    bullet.StartBullet();
                }
                // For example, 3 attacks with a 1 second period give three volleys, with
                // completion about 3 seconds after Begin, since the last wait also comes before
                // completion.
                yield return TelraNor.Coroutine.Timing.WaitForSeconds(_period);
            }

            IsCompleted = true;
        }
    }
}
