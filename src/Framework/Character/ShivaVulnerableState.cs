/*
 * A timed vulnerable phase for Shiva. Entering interrupts all skills. Each frame loops the
 * configured animation and advances a timer, and once the duration passes the machine moves to the
 * cast-skill state. Leaving clears the vulnerable flag and restarts the attack sequence.
 */
using TelraNor.StateMachine;
using Spine.Unity;
using UnityEngine;

namespace Framework.Character
{
    public class ShivaVulnerableState : State<Actor>
    {
        [SerializeField]
        [SpineAnimation]
        private string _animation;
        [SerializeField]
        [Range(0, 20.0f)]
        private float _duration;

        private float _timer;

        public override void Enter()
        {
            base.Enter();
            _timer = 0;
            machine.SkillEngine.InterrupAllSkills();
        }

        public override void Execute()
        {
            base.Execute();
            machine.AnimationEngine.ChangeAnimation(_animation, true);
            _timer += Time.deltaTime;

            if (_timer >= _duration)
            {
                // With a duration of 0, this switch happens on the first Execute.
                machine.ChangeState<ActorCastSkillState>();
            }
        }

        public override void Exit()
        {
            base.Exit();
            ShivaActor shiva = machine as ShivaActor;
            shiva.Vulnerable = false;
            shiva.ResetMechanic();
        }
    }
}
