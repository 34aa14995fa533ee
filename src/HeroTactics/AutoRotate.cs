/*
 * Spins the object at a fixed rate about a world-space axis, reversing the spin whenever it moved
 * toward negative x since the previous frame.
 */
using UnityEngine;

namespace HeroTactics
{
    /// <summary>
    /// Continuously rotates the object around the given axis.
    /// </summary>
    public class AutoRotate : MonoBehaviour
    {
        [SerializeField] private float _speed;
        [SerializeField] private Vector3 _axis = Vector3.up;

        private Vector3 _lastFramePos;
        private Transform _trans;

        private void Awake()
        {
            _trans = transform;
        }

        private void Update()
        {
            var movement = Vector3.Normalize(_trans.position - _lastFramePos);
            _lastFramePos = _trans.position;

            // No movement normalizes to zero, so an object standing still spins in the positive
            // direction.
            var dir = movement.x < 0 ? -1 : 1;

            _trans.Rotate(_axis, dir * _speed * Time.deltaTime, Space.World);
        }
    }
}
