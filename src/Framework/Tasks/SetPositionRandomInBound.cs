/*
 * Moves the assigned transform to a random point inside the movement engine's 2D bound, with z
 * forced to 0, and completes at once. It derives from Task rather than SkillTask and uses no
 * caster.
 */
using Framework.Character;
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks {
    public class SetPositionRandomInBound : Task {
        [SerializeField]
        private BaseMovementEngine _movementEngine;
        [SerializeField]
        private Transform _transform;

        public override void Begin() {
            base.Begin();
            var position = MathUtils.RandomPointInBound2D(_movementEngine.MovementBound);
            position.z = 0;
            _transform.position = position;
            IsCompleted = true;
        }
    }
}
