/*
 * Fires the bullet in a straight line whose direction is fixed at StartMovement. It aims at the
 * owner's current target enemy from its TargetFinder, or along the owner's facing direction when
 * there is none. Optional random angular noise and facing toward the target point are applied at
 * start; Update only translates.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class MoveStraightToTarget : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        [SerializeField] 
        private bool _lookAt;

        [SerializeField, Range(0f, 180f)]
        private float _noiseAngle;
        
        private Bullet2D _bullet;
        private Transform _trans;
        private Vector3 _dir;
        private Vector3 _targetPos;

        private void Awake()
        {
            _trans = this.transform;    
            _bullet = GetComponent<Bullet2D>();
        }

        public override void StartMovement()
        {
            base.StartMovement();
            // Aims using the owner's TargetFinder rather than Bullet2D.Target, so Owner must be
            // set before StartBullet.
            var targetEnemy = _bullet.Owner.TargetFinder.CurrentTargetEnemy;
            if (targetEnemy != null)
            {
                _dir = Vector3.Normalize(targetEnemy.CachedTransform.position - _trans.position);
                _targetPos = targetEnemy.CachedTransform.position;
            }
            else
            {
                _dir = _bullet.Owner.MovementEngine.FacingDirection;
                _targetPos = _bullet.TargetPosition;
            }

            _dir.z = 0f;
            _targetPos.z = 0f;
            
            if (_noiseAngle > 0f)
            {
                // Rotates the direction about the z axis by a random angle between -_noiseAngle
                // and _noiseAngle.
                _dir = MathUtils.AddNoiseDirectionVector(_dir, Vector3.forward, Random.Range(-_noiseAngle, _noiseAngle));
            }
            
            // Faces the target point, not the noisy direction.
            if (_lookAt)
                _trans.LookAt2D(_targetPos);
        }

        private void Update()
        {
            _trans.Translate(_dir * Time.deltaTime * _speed, Space.World);
        }
    }
}
