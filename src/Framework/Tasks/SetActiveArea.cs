/*
 * Shows or hides a BaseArea according to _active, after giving it the caster's team id and the
 * caster's transform as owner, and completes at once. Interrupt applies the same active state.
 */
using Framework.PathFinding;
using UnityEngine;

namespace Framework.Tasks {
    public class SetActiveArea : SkillTask {
        [SerializeField]
        private BaseArea _area;
        [SerializeField]
        private bool _active;

        public override void Begin() {
            base.Begin();
            _area.GroupId = Caster.TeamId;
            _area.gameObject.SetActive(_active);
            _area.OwnerTransform = Caster.CachedTransform;
            IsCompleted = true;
        }

        public override void Interrupt() {
            base.Interrupt();
            _area.gameObject.SetActive(_active);
        }
    }
}
