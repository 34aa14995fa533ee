/*
 * Handles an actor's ranged skill followed by a trigger skill that is cast when the ranged bullet
 * reports a hit. The state listens for bullet hit and max-distance messages and accepts only those
 * whose owner object is this component's own game object. A hit casts the trigger skill, while
 * reaching max distance returns the actor to its default state. When the trigger skill exits, the
 * ranged skill's cooldown starts and the machine returns to its default state.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Skill;
using UnityEngine;

namespace Framework.Character
{
    public class ActorRangeComboState : State<Actor>
    {
        [SerializeField]
        private BaseSkill _rangeSkill;
        [SerializeField]
        private BaseSkill _triggerSkill;

        private void OnEnable()
        {
            Messenger.AddListener<GameObject, Vector3>("bhit", OnBulletHit);
            Messenger.AddListener<GameObject, Vector3>("bend", OnBulletMaxDistance);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<GameObject, Vector3>("bhit", OnBulletHit);
            Messenger.RemoveListener<GameObject, Vector3>("bend", OnBulletMaxDistance);
        }

        public override void Initialize()
        {
            base.Initialize();
            _rangeSkill.OnExitEvent.AddListener(OnExitRangeSkill);
            _triggerSkill.OnExitEvent.AddListener(OnExitTriggerSkill);
        }

        private void OnExitRangeSkill()
        {
            // After the ranged skill ends, the actor loops idle while it waits for a hit or
            // max-distance message.
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        private void OnExitTriggerSkill()
        {
            _rangeSkill.StartCooldown();
            machine.BackToDefaultState();
        }

        private void OnBulletHit(GameObject sourceGO, Vector3 position)
        {
            // Ignored while the trigger skill is already executing, so a second hit during its run
            // does not recast it.
            if (sourceGO != this.gameObject || _triggerSkill.IsExecuting) return;

            machine.SkillEngine.CastSkillById(_triggerSkill.Id);
        }

        private void OnBulletMaxDistance(GameObject sourceGO, Vector3 position)
        {
            if (sourceGO != this.gameObject || _triggerSkill.IsExecuting) return;

            machine.BackToDefaultState();
        }
    }
}
