/*
 * Runs an inspector-assigned event each time the state machine enters this state, with no
 * per-frame logic.
 */
using TelraNor.StateMachine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Character
{
    public class EventState : State<Actor>
    {
        [SerializeField]
        private UnityEvent _onEnter;

        public override void Enter()
        {
            base.Enter();
            _onEnter.Invoke();
        }
    }
}
