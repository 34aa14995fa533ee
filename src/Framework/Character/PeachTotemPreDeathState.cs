/*
 * Final state of a totem. Colliders are switched off on entry and the shaking animation plays.
 * After _shakingDuration seconds the totem's health is set to zero and, if a prefab is set, a bomb
 * bullet is launched from _bombPoint.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Bullet2D;

namespace Framework.Character
{
    public class PeachTotemPreDeathState : State<Actor>
    {
        [SerializeField]
        float _shakingDuration;
        [SerializeField]
        GameObject _bombPeachPrefab;
        [SerializeField]
        Transform _bombPoint;

        [SerializeField]
        string _shakingAnimation = "die";

        float _shakingTimer;

        public override void Enter()
        {
            base.Enter();
            machine.SetActiveCollider(false);
            _shakingTimer = 0f;
        }

        public override void Execute()
        {
            base.Execute();
            // Time only counts once the shaking animation has been set.
            if (machine.AnimationEngine.EnsureSetAnimation(_shakingAnimation, true))
            {
                _shakingTimer += Time.deltaTime;
                if (_shakingTimer >= _shakingDuration)
                {
                    // The timer restarts, so while the state stays active this repeats every
                    // _shakingDuration seconds.
                    _shakingTimer = 0f;
                    machine.Health.CurrentHealth = 0f;
                    if (_bombPeachPrefab != null)
                    {
                        Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(_bombPeachPrefab, _bombPoint.position, Quaternion.identity);
                        bullet.EnemyLayer = machine.EnemyLayerMask;
                        bullet.Owner = machine;
                        bullet.StartBullet();
                    }
                }
            }
        }
    }
}
