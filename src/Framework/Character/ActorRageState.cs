/*
 * Attacks relentlessly while enraged. Enter interrupts skills, attaches a cooldown modifier to
 * skill id -1 and caches its squared casting range. Execute tries to cast that skill every frame.
 * While the skill engine is idle, it chases the current enemy when out of range, or idles after a
 * short delay when in range. Exit detaches the same modifier.
 */
using UnityEngine;
using TelraNor.StateMachine;
using Framework.Status;
using Framework.Skill;
using TelraNor.Attributes;

namespace Framework.Character {
    public class ActorRageState : State<Actor> {
		private float _delayIdle = 0.1f;
		private float _delayTimer;
        private float _sqrRange;
        private AttributeModifier _cooldownMod;

        protected override void Awake() {
            base.Awake();
            // One instance is created and reused so RemoveCooldownModifier in Exit removes exactly
            // what Enter added.
            _cooldownMod = new AttributeModifier(-0.5f, AttributeModType.PercentAdd);
        }

        public override void Enter() {
            base.Enter();
            machine.SkillEngine.InterrupAllSkills();
            machine.SkillEngine.GetSkillById(-1).AddCooldownModifier(_cooldownMod);
            // Squared so Execute can compare squared distances; a casting range of 3 gives 9.
            _sqrRange = machine.SkillEngine.GetSkillById(-1).CastingRange * machine.SkillEngine.GetSkillById(-1).CastingRange;
        }

        public override void Exit() {
            base.Exit();
            machine.SkillEngine.GetSkillById(-1).RemoveCooldownModifier(_cooldownMod);
        }

        public override void Execute() {
            base.Execute();
            machine.SkillEngine.CastSkillById(-1);
            if(!machine.SkillEngine.IsBusy) {
                Actor actor = machine.TargetFinder.CurrentTargetEnemy;
                if(actor != null) {
                    float sqrDist = Vector3.SqrMagnitude(actor.CachedTransform.position - machine.CachedTransform.position);
                    // An enemy 4 units away (16) is beyond a range of 3 (9), so the actor runs
                    // toward it and the idle delay restarts.
                    if(sqrDist > _sqrRange) {
                        machine.AnimationEngine.ChangeAnimation("run", true);
                        machine.MovementEngine.MoveTo(actor.CachedTransform.position);
                        _delayTimer = 0.0f;
                    } else {
                        _delayTimer += Time.deltaTime;
                        // Idle is played only after _delayIdle seconds in range, so brief range
                        // changes don't flip the animation between run and idle every frame.
                        if(_delayTimer >= _delayIdle) {
                            machine.AnimationEngine.ChangeAnimation("idle", true);
                        }
                    }
                }
            }
        }
    }
}
