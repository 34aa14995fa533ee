/*
 * Translates the bullet in a fixed world direction until Bullet2D reports it has reached its
 * maximum distance.
 */
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class MoveStraightDirection : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        [SerializeField] 
        private Vector3 _direction;

        private Transform _trans;
        private Bullet2D _bullet;
        
        private void Awake()
        {
            _bullet = GetComponent<Bullet2D>();
            _trans = this.transform;
        }

        private void Update()
        {
            if (!_bullet.ReachMaxDistance)
            {
                // _direction is not normalized, so its length scales the speed.
                _trans.Translate(_direction * Time.deltaTime * _speed, Space.World);
            }
        }
    }
}
