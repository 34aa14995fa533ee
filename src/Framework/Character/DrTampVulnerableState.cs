/*
 * Keeps Dr Tamp helpless for _duration seconds. Entering interrupts every skill, each frame loops
 * the configured animation, and when time runs out the machine moves to ActorCastSkillState.
 * Leaving clears Vulnerable and resets the mechanic's counters, so casting restarts from the first
 * step.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class DrTampVulnerableState : State<Actor>
    {
        [SerializeField]
        [Spine.Unity.SpineAnimation]
        string _animation;
        [SerializeField]
        [Range(0f, 20f)]
        float _duration;
        float _timer;
        public override void Enter()
        {
            base.Enter();
            _timer = 0f;
            machine.SkillEngine.InterrupAllSkills();
        }

        public override void Execute()
        {
            base.Execute();
            machine.AnimationEngine.ChangeAnimation(_animation,true);
            _timer += Time.deltaTime;
            if (_timer >= _duration)
            {
                machine.ChangeState<ActorCastSkillState>();
            }
        }

        public override void Exit()
        {
            base.Exit();
            DrTampActor actor = machine as DrTampActor;
            actor.Vulnerable = false;
            actor.ResetMechanic();
        }
    }
}
