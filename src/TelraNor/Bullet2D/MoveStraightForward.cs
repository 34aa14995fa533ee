/*
 * Moves the bullet every frame along its current right axis in world space at a fixed speed, so
 * rotating the object steers it.
 */
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class MoveStraightForward : BaseBulletMovement
    {
        [SerializeField]
        private float _speed;

        private Transform _trans;

        private void Awake()
        {
            _trans = this.transform;
        }        

        private void Update()
        {
            _trans.Translate(_trans.right * Time.deltaTime * _speed, Space.World);
        }
    }
}
