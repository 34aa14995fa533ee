/*
 * Non-generic base of every state. A state is a component beside its machine; the machine sets
 * machine when the state registers, calls Initialize once before the state is first used, Enter
 * and Exit around the time the state is current (isActive is true in between), Execute once a
 * frame while it is current, Reset when the machine is reset, and passes on the 2D trigger
 * messages it receives while the state is current. Every step does nothing here.
 */
using UnityEngine;

namespace TelraNor.StateMachine
{
    public abstract class State : MonoBehaviour
    {
        public MachineInterface machine { get; internal set; }

        public bool isActive { get; internal set; }

        internal bool initialized;

        public virtual void Initialize()
        {
        }

        public virtual void Enter()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void TriggerEnterEvent2D(Collider2D collider)
        {
        }

        public virtual void TriggerStayEvent2D(Collider2D other)
        {
        }

        public virtual void TriggerExitEvent2D(Collider2D other)
        {
        }
    }
}
