/*
 * Totem attack state that fires a volley right on entry and then every _firePeriod seconds,
 * alternating between the right and left side of the totem. Each volley picks a random point in
 * _targetBound around the totem and moves the aim marker there. It then launches one bullet per
 * child of the marker, each aimed at that child. The marker is shown and hidden again a second
 * later.
 */
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
    public class PeachTotemAttackState : State<Actor>
    {
        [SerializeField]
        [Range(0f, 10f)]
        float _firePeriod = 5f;
        [SerializeField]
        GameObject _bullet;
        [SerializeField]
        Transform _firePoint;
        [SerializeField]
        Transform _aimTrans;
        [SerializeField]
        Bound2D _targetBound;
        [SerializeField]
        Damage.DamageDealer _damageDealer;

        [SerializeField]
        string _animation = "idle";

        float _fireSide;
        float _fireTimer;
        int _tweenId;

        private void OnDisable()
        {
            LeanTween.cancel(_tweenId);
        }
        public override void Enter()
        {
            base.Enter();
            machine.AnimationEngine.ChangeAnimation("idle", true);
            _damageDealer.Owner = machine;
            _fireTimer = 0f;
            _aimTrans.gameObject.SetActive(false);
            // Only the sign matters: above zero fires to the right, otherwise to the left. Execute
            // flips the sign each period.
            _fireSide = MathUtils.RandomSign(0.5f);
            Fire();
            machine.AnimationEngine.ChangeAnimation(_animation, true);
        }

        public override void Execute()
        {
            base.Execute();
            _fireTimer += Time.deltaTime;
            if (_fireTimer >= _firePeriod)
            {
                _fireTimer = 0f;
                _fireSide *= -1f;
                Fire();
            }
        }

        private void Fire()
        {
            Vector3 targetPos = machine.CachedTransform.position;
            targetPos.y += UnityEngine.Random.Range(_targetBound.YLow, _targetBound.YHigh);
            if (_fireSide > 0f)
            {
                // Right side picks x between the totem's x and x + XHigh; for example, x 10 and
                // XHigh 3 gives 10 to 13. The left side uses x + XLow up to x.
                targetPos.x = UnityEngine.Random.Range(targetPos.x, targetPos.x + _targetBound.XHigh);
            }
            else
            {
                targetPos.x = UnityEngine.Random.Range(targetPos.x + _targetBound.XLow, targetPos.x);
            }
            _aimTrans.position = targetPos;
            // Points the fire point's right axis at the marker.
            _firePoint.right = Vector3.Normalize(_aimTrans.position - _firePoint.position);

            if (_aimTrans != null)
            {
                _aimTrans.gameObject.SetActive(true);
                // The marker's children set the volley size and each bullet's target.
                for (int i = 0; i < _aimTrans.childCount; i++)
                {
                    Bullet2D bullet = PoolFactory.Spawn<Bullet2D>(_bullet, _firePoint.position, Quaternion.identity);
                    bullet.EnemyLayer = machine.EnemyLayerMask;
                    bullet.Owner = machine;
                    bullet.Target = _aimTrans.GetChild(i);
                    bullet.TargetPosition = _aimTrans.GetChild(i).position;

                    if (_damageDealer != null)
                    {
                        // Each bullet takes a copy of this state's damage settings.
                        bullet.DamageDealer.CopyData(_damageDealer);
                    }
                    bullet.StartBullet();
                }
                // The id is kept so OnDisable can cancel the hide call; only the latest volley's
                // id is held.
                _tweenId = LeanTween.delayedCall(1f, () => _aimTrans.gameObject.SetActive(false)).id;
            }
        }
    }
}
