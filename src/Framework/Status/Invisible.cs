/*
 * Fades the carrying actor's skeleton while the status runs, and stops the status early when that
 * actor is hit or casts a skill. The listeners on the global messenger are added in Awake and
 * removed in OnDestroy, so they stay registered while the status is idle; each handler's IsRunning
 * check filters out those calls. StartStatus finds the actor, each Execute tick sets the low alpha
 * again, and End restores full opacity.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class Invisible : BaseStatus
    {
        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();

            TelraNor.EventSystem.Messenger.AddListener<Actor, int, int>("hit", OnHit);
            TelraNor.EventSystem.Messenger.AddListener<Actor, Skill.BaseSkill>("cast", OnCastSkill);
        }

        private void OnDestroy()
        {
            TelraNor.EventSystem.Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
            TelraNor.EventSystem.Messenger.RemoveListener<Actor, Skill.BaseSkill>("cast", OnCastSkill);
        }

        private void OnHit(Actor attacker, int id, int skillId)
        {
            // Hit messages name the victim by GameObject instance id, so the actor's id is
            // compared here instead of an Actor reference.
            if (!IsRunning || _actor == null || _actor.gameObject.GetInstanceID() != id)
            {
                return;
            }

            Stop();
        }

        private void OnCastSkill(Actor caster, Skill.BaseSkill skill)
        {
            // Cast messages pass the caster as an Actor, so this check compares references
            // directly.
            if (!IsRunning || _actor == null || _actor != caster)
            {
                return;
            }

            Stop();
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _actor.AnimationEngine.SkeletonAlpha = 0.1f;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.AnimationEngine.SkeletonAlpha = 1f;
            }
        }
    }
}
