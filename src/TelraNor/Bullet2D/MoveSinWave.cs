/*
 * Moves the bullet along its right axis at constant speed while it oscillates along the up axis
 * captured at StartMovement. A separate carrier position advances in a straight line, and the sine
 * offset is added on top each frame, so the wave does not drift. With _randomInRange, frequency
 * and magnitude are drawn again from their ranges on each start.
 */
using TelraNor.Inspector;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class MoveSinWave : BaseBulletMovement
    {
        [SerializeField]
        private float _speed = 5f;
        [SerializeField]
        private float _frequency = 20f;
        [SerializeField]
        private float _magnitude = 0.5f;
        
        [SerializeField]
        private bool _randomInRange;
        [SerializeField, HideConditional("_randomInRange", true)]
        private Vector2 _frequencyRange;
        [SerializeField, HideConditional("_randomInRange", true)]
        private Vector2 _magnitudeRange;

        private Transform _trans;
        private Vector3 _axis;
        private Vector3 _pos;

        private void Awake()
        {
            _trans = this.transform;
        }

        public override void StartMovement()
        {
            base.StartMovement();
            _pos = _trans.position;
            _axis = _trans.up;

            if (_randomInRange)
            {
                // Overwrites the serialized _frequency and _magnitude, replacing the inspector
                // values for this instance.
                _frequency = Random.Range(_frequencyRange.x, _frequencyRange.y);
                _magnitude = Random.Range(_magnitudeRange.x, _magnitudeRange.y);
            }
        }

        void Update()
        {
            _pos += _trans.right * Time.deltaTime * _speed;
            // Phase comes from Time.time, so bullets fired at different moments start at different
            // points of the wave. The offset stays within ±_magnitude.
            _trans.position = _pos + _axis * Mathf.Sin(Time.time * _frequency) * _magnitude;
        }
    }
}
