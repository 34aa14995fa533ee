/*
 * Moves the bullet along an arc from its start point to a target point captured at StartMovement.
 * x advances at constant speed, and y follows the straight line between the endpoints plus a
 * parabolic bump that peaks at arcHeight halfway across. When the 2D position equals the target,
 * updates stop and _onReachTarget fires once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class MoveParabolic : BaseBulletMovement
    {
        [Tooltip("Horizontal speed, in units/sec")]
        public float speed = 10;

        [Tooltip("How high the arc should be, in units")]
        public float arcHeight = 1;

        [SerializeField] 
        private UnityEvent _onReachTarget;

        private Transform _trans;

        private Vector3 _startPos;
        private Vector3 _targetPos;
        private Bullet2D _bullet;
        private bool _reachTarget;

        private void Awake()
        {
            _trans = this.transform;
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement()
        {
            base.StartMovement();
            _reachTarget = false;
            _startPos = transform.position;
            if (_bullet.Target != null)
            {
                _targetPos = _bullet.Target.position;
            }
            else
            {
                _targetPos = _bullet.TargetPosition;
            }
        }

        private void Update()
        {
            if (!_reachTarget)
            {
                var x0 = _startPos.x;
                var x1 = _targetPos.x;
                var dist = x1 - x0;

                // The horizontal step is clamped so x never overshoots x1.
                var nextX = Mathf.MoveTowards(_trans.position.x, x1, speed * Time.deltaTime);
                // Baseline height interpolated by horizontal progress. With no horizontal distance
                // the progress is taken as 1, so y jumps to the target height.
                var baseY = Mathf.Lerp(_startPos.y, _targetPos.y, dist == 0 ? 1f : (nextX - x0) / dist);
                // (nextX - x0)(nextX - x1) is zero at both ends and -(dist/2)² at the midpoint, so
                // dividing by -0.25·dist² scales it to 1 there. For x0 = 0, x1 = 4 and nextX = 2
                // this gives (2)(-2) / (-4) = 1, times arcHeight.
                var arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
                var newPos = new Vector3(nextX, baseY + arc, _trans.position.z);

                _trans.position = newPos;

                // Compared as Vector2 so differences in z are ignored; Unity's Vector2 equality is
                // approximate.
                if ((Vector2)newPos == (Vector2)_targetPos)
                    Arrived();
            }
            
        }

        private void Arrived()
        {
            _reachTarget = true;
            _onReachTarget.Invoke();
        }

        /// <summary>
        /// Rotation about z that points the local x axis along forward.
        /// </summary>
        static Quaternion LookAt2D(Vector2 forward)
        {
            return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
        }
    }
}
