/*
 * Turns a transform to face the caster's current target enemy around the forward axis, if there is
 * one. It completes either way in the same call.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;
using Framework.Character;

namespace Framework.Tasks
{
    public class LookAtTarget2D : SkillTask
    {
        [SerializeField] private Transform _transform;

        public override void Begin()
        {
            base.Begin();

            if (Caster.TargetFinder.CurrentTargetEnemy != null) {
                _transform.LookAt2D(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position, Vector3.forward);
            }

            IsCompleted = true;
        }
    }
}
