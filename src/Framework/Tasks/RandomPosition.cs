/*
 * Teleports a transform to a random point within a movement engine's bound, then completes. Each
 * offset component is passed to the random-point helper both as given and negated. The result is
 * assigned directly as the world position.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Character;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class RandomPosition : Task
    {
        [SerializeField] private BaseMovementEngine _movementEngine;
        [SerializeField] private Transform _transform;
        [SerializeField] private Vector2 _offset;

        public override void Begin()
        {
            base.Begin();
            var randomPoint = MathUtils.RandomPointInBound2D(_movementEngine.MovementBound, _offset.x, -_offset.x, _offset.y, -_offset.y);
            _transform.position = randomPoint;
            IsCompleted = true;
        }
    }
}
