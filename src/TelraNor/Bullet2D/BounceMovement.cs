using TelraNor.Inspector;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BounceMovement : BaseBulletMovement
    {

        [SerializeField] private float _minVelocity = 10.0f;
        [SerializeField] private float _maxVelocity = 20.0f;

        /// <summary>
        /// StartMovement overwrites this field, so any inspector value is replaced on each launch.
        /// </summary>
        [SerializeField] private Vector3 _initialVelocity;
        [SerializeField] private bool _facingMovingDirection;
        [SerializeField] [Tag] private string _wallTag;

        [SerializeField] UnityEvent _onBouncing;

        private Transform _trans;
        private Bullet2D _bullet;
        private Vector3 _lastFrameVelocity;
        private Rigidbody2D _rb;

        /// <summary>
        /// Caches its components in Awake, so StartMovement must not run before Awake.
        /// </summary>
        private void Awake() {
            _trans = transform;
            _rb = GetComponent<Rigidbody2D>();
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement() {
            base.StartMovement();

            // The launch direction points from the owner to the bullet. For example, a bullet at
            // (3,4) with its owner at the origin gives (0.6,0.8), and with _minVelocity 10 the
            // velocity is (6,8). The bullet's Owner must be set first.
            var normalVelocity = Vector3.Normalize(transform.position - _bullet.Owner.CachedTransform.position);
            _initialVelocity = normalVelocity * _minVelocity;

            _rb.velocity = _initialVelocity;
        }

        private void Update() {
            if(_facingMovingDirection) {
                // Yaw is 180 while moving right and 0 otherwise, including when x velocity is
                // exactly zero.
                _trans.rotation = Quaternion.Euler(0, _rb.velocity.x > 0 ? 180f : 0f, 0);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision) {
            // Collisions with colliders not carrying the wall tag are ignored, so only wall
            // contacts raise the bounce event.
            if (!collision.collider.CompareTag(_wallTag)) {
                return;
            }

            _onBouncing.Invoke();
        }
    }
}
