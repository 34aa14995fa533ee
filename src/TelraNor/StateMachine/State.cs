/*
 * Typed state base: exposes the inherited machine cast to M and, on Awake, registers its own
 * concrete type with the M component on the same GameObject.
 */
using UnityEngine;

namespace TelraNor.StateMachine
{
    public abstract class State<M> : State where M : MonoBehaviour, MachineInterface
    {
        public M machine
        {
            get
            {
                return (M) base.machine;
            }
        }
        protected virtual void Awake()
        {
            GetComponent<M>().AddState(GetType());
        }

    }
}
