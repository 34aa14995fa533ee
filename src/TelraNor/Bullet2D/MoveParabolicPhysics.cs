/*
 * Launches the bullet with a Rigidbody2D velocity chosen so that, under gravity of 9.81 units/s²
 * downward, it lands on the target point after _movingDuration seconds. The collider is off during
 * flight and is turned back on when the timer expires, so hits register only on landing. Arrival
 * is decided by the timer, not by position. On arrival the body can be frozen, and then
 * _onReachDestinationEvent is raised.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class MoveParabolicPhysics : BaseBulletMovement
    {
        [SerializeField, Range(0f, 10f)]
        private float _movingDuration = 1f;

        [SerializeField] 
        private bool _stopWhenReachDestination = true;

        [SerializeField] 
        private Transform _lookAtGraphic;

        [SerializeField] 
        private UnityEvent _onReachDestinationEvent;
        
        private Rigidbody2D _rigidbody2D;
        private Collider2D _collider;
        private Bullet2D _bullet;

        private Transform _trans;
        private Vector2 _dest;
        private float _timer;
        private bool _reachTarget;

        private void Awake()
        {
            _trans = this.transform;
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _collider = GetComponent<Collider2D>();
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement()
        {
            base.StartMovement();
            // Makes the body dynamic so gravity acts; an earlier flight may have left it
            // kinematic.
            _rigidbody2D.isKinematic = false;
            _reachTarget = false;
            _timer = 0f;
            _dest = _bullet.Target != null ? (Vector2)_bullet.Target.position : (Vector2)_bullet.TargetPosition;

            if (_collider != null)
                _collider.enabled = false;

            float xd = _dest.x - _trans.position.x;
            float yd = _dest.y - _trans.position.y;
            // Launch angle from the projectile equations: horizontal speed xd/T and vertical speed
            // (yd + ½gT²)/T, so tan(alpha) is their ratio. With T = 1, xd = 5 and yd = 0 this
            // gives a velocity of (5, 4.905). The landing point matches only when the body's
            // effective gravity, including its gravity scale, is 9.81 downward.
            float alpha = Mathf.Atan((yd + 0.5f * 9.81f * (_movingDuration * _movingDuration)) / xd);
            float cosAlpha = Mathf.Cos(alpha);
            // x0 reduces to xd / T and y0 to xd·tan(alpha) / T, the two speeds above.
            float v0 = xd / (cosAlpha * _movingDuration);
            float x0 = v0 * cosAlpha;
            float y0 = v0 * Mathf.Sin(alpha);
            _rigidbody2D.velocity = new Vector2(x0, y0);
        }

        private void Update()
        {         
            if (!_reachTarget)
            {
                if (_lookAtGraphic != null)
                {
                    // Rotates the graphic toward the destination, not along the velocity.
                    _lookAtGraphic.LookAt2D(_dest);
                }
                
                _timer += Time.deltaTime;
                if (_timer >= _movingDuration)
                {
                    _reachTarget = true;
                    _timer = 0f;
                    
                    if (_collider != null)
                        _collider.enabled = true;
                    
                    if (_stopWhenReachDestination)
                    {
                        _rigidbody2D.velocity = Vector2.zero;
                        _rigidbody2D.isKinematic = true;
                    }

                    if (_onReachDestinationEvent != null)
                        _onReachDestinationEvent.Invoke();
                }
            }
        }
    }
}
