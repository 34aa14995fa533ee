/*
 * Stun state: on entry it interrupts every skill, then replays its animation until _duration
 * seconds have passed, and then switches to ActorCastSkillState. Exit clears the boss's Vulnerable
 * flag, whichever state comes next.
 */
namespace Framework.Character
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Spine.Unity;
    using UnityEngine;

    public class BazusVulnerableState : State<Actor>
    {
        [SerializeField, SpineAnimation]
        private string _animation;
        [SerializeField, Range(0.0f, 20.0f)]
        private float _duration;
        private float _timer;

        public BazusVulnerableState()
        {
        }

        public override void Enter()
        {
            base.Enter();
            this._timer = 0.0f;

            // Cancels whatever skill was running, so the vulnerable window is not overlapped by an
            // attack.
            this.machine.SkillEngine.InterrupAllSkills();
        }

        public override void Execute()
        {
            base.Execute();
            // Requested every frame rather than once in Enter.
            this.machine.AnimationEngine.ChangeAnimation(this._animation);
            this._timer += Time.deltaTime;

            // For example, with _duration 5 the state is left on the first frame after the timer
            // reaches 5 seconds; a duration of 0 leaves on the first Execute.
            if (this._timer >= this._duration)
            {
                this.machine.ChangeState<ActorCastSkillState>();
            }
        }

        public override void Exit()
        {
            base.Exit();

            // Assumes the machine is a BazusActor; clearing Vulnerable here stops
            // IsBazusVulnerable from sending it straight back into this state.
            var bazus = this.machine as BazusActor;
            bazus.Vulnerable = false;
        }
    }
}
