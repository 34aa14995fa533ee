/*
 * Homes in on the bullet's Target at a fixed speed, using the target captured when movement
 * starts. It raises one of two events once per flight: _onReachTarget when within _minDistance, or
 * _onLostTarget if the target is missing or destroyed first.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveFollowTarget : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;
        [SerializeField]
        private float _minDistance;

        [SerializeField] 
        private UnityEvent _onReachTarget;
        
        [SerializeField] 
        private UnityEvent _onLostTarget;

        private Transform _trans;
        private Bullet2D _bullet;
        private Transform _target;
        /// <summary>
        /// Shared latch for both events, so at most one of them fires per StartMovement.
        /// </summary>
        private bool _end;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = this.transform;
        }

        public override void StartMovement()
        {
            base.StartMovement();
            _target = _bullet.Target;
            _end = false;
        }

        private void Update()
        {
            if (_target != null)
            {
                _trans.position = Vector3.MoveTowards(_trans.position, _target.position,
                    Time.deltaTime * _speed);

                // Squared distance is checked against squared _minDistance, so 0.5 gives a
                // threshold of 0.25. The bullet keeps following after the event fires.
                float sqrMagDistance = Vector3.SqrMagnitude(_trans.position - _target.position);
                if (!_end && sqrMagDistance <= _minDistance * _minDistance)
                {
                    _end = true;
                    _onReachTarget.Invoke();
                }
            }
            else if (!_end)
            {
                // A destroyed Unity object compares equal to null, so this also covers a target
                // destroyed mid-flight. A target lost after it was reached fires nothing.
                _end = true;
                _onLostTarget.Invoke();
            }
        }
    }
}
