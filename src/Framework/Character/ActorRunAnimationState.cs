/*
 * Plays one non-looping animation on the actor and, once it finishes, moves the state machine to a
 * configured next state, running inspector-assigned events on enter and exit.
 */
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class ActorRunAnimationState : State<Actor>
    {
        [SerializeField]
        private string _animation;

        [SerializeField, ClassExtends(typeof(State<Actor>))]
        private ClassTypeReference _nextState;

        [SerializeField]
        private UnityEvent _onEnter;

        [SerializeField]
        private UnityEvent _onExit;

        /// <summary>
        /// Set once the animation has finished, so the transition fires only once per visit. Exit
        /// clears it so a later visit plays the animation again.
        /// </summary>
        private bool _complete;

        public override void Enter()
        {
            base.Enter();
            _onEnter.Invoke();
        }

        public override void Exit()
        {
            base.Exit();
            _onExit.Invoke();
            _complete = false;
        }

        public override void Execute()
        {
            base.Execute();
            // EnsureSetAnimation also returns true while the engine is locked or the name is
            // unknown, so completion then depends on the clip already playing.
            if (_complete == false
                && machine.AnimationEngine.EnsureSetAnimation(_animation, false)
                && machine.AnimationEngine.IsCurrentAnimationComplete)
            {
                _complete = true;
                // With no next state set, the actor stays in this state after completion.
                if (_nextState != null)
                {
                    machine.ChangeState(_nextState);
                }
            }
        }
    }
}
