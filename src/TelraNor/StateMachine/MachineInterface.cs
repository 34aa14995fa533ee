/*
 * What states and AI decisions see of a state machine: states register their own type with
 * AddState, and decisions ask which states the machine holds.
 */
using System;

namespace TelraNor.StateMachine
{
    public interface MachineInterface
    {
        void AddState(Type stateType);

        bool HasState<T>() where T : State;

        T GetState<T>() where T : State;
    }
}
