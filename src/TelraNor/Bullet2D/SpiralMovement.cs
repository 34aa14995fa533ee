/*
 * Produces a spiral by moving slowly along the bullet's right axis while spinning the object in
 * place, so the heading keeps turning and the path curls. The spin rate ramps from _initRotSpeed
 * toward _targetRotSpeed.
 */
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class SpiralMovement : BaseBulletMovement
    {
        [SerializeField]
        private float _initRotSpeed = 100f;
        [SerializeField]
        private float _targetRotSpeed = 300f;
        [SerializeField]
        private float _lerpRotSpeed = 5f;
        [SerializeField]
        private float _outwardSpeed = 0.1f;

        private Transform _trans;
        private float _rotSpeed;

        private void Awake()
        {
            _trans = this.transform;
        }

        public override void StartMovement()
        {
            base.StartMovement();
            _rotSpeed = _initRotSpeed;
        }

        private void Update()
        {
            // Grows by _lerpRotSpeed per second, clamped between the two speeds: going from 100 to
            // 300 at 5 per second takes 40 seconds.
            _rotSpeed = Mathf.Clamp(_rotSpeed + _lerpRotSpeed * Time.deltaTime,
                Mathf.Min(_initRotSpeed, _targetRotSpeed), Mathf.Max(_initRotSpeed, _targetRotSpeed));

            _trans.Translate(_trans.right * Time.deltaTime * _outwardSpeed, Space.World);

            // Rotating about its own position changes only the orientation, which turns the right
            // axis used by the next step.
            _trans.RotateAround(_trans.position,Vector3.forward, _rotSpeed * Time.deltaTime);
        }
    }
}
