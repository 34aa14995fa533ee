/*
 * Wanders inside the bullet's MovementBound. It picks a random point in the bound at start and
 * again every _changePositionPeriod seconds, and moves toward the current point at a fixed speed.
 * Every picked point has z set to 0.
 */
using TelraNor.Util;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class MoveRandomInBound : BaseBulletMovement
    {
        [SerializeField, Range(0f, 10f)]
        private float _changePositionPeriod;

        [SerializeField, Range(0f, 100f)]
        private float _speed;

        private Bullet2D _bullet;
        /// <summary>
        /// Not cleared in StartMovement, so on a reused bullet the first new point may come early.
        /// </summary>
        private float _timer;
        private Vector3 _currentPos;

        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement()
        {
            base.StartMovement();

            _currentPos = MathUtils.RandomPointInBound2D(_bullet.MovementBound);
            _currentPos.z = 0f;
        }

        private void Update()
        {
            _timer += Time.deltaTime;

            // With a period of 0, a new point is picked every frame.
            if (_timer >= _changePositionPeriod)
            {
                _timer = 0f;
                _currentPos = MathUtils.RandomPointInBound2D(_bullet.MovementBound);
                _currentPos.z = 0f;
            }

            _bullet.CachedTransform.position = Vector3.MoveTowards(_bullet.CachedTransform.position, _currentPos,
                Time.deltaTime * _speed);
        }
    }
}
