/*
 * The state machine component. States are components beside it that register themselves through
 * AddState (State<M> does so on Awake); GetState, HasState and ChangeState also find a state whose
 * Awake has not run yet. Start initializes every state once and enters the default state (the one
 * chosen in the inspector, else the first registered state); a state registered later is
 * initialized when it registers. ChangeState leaves the current state (Exit) and enters the new one
 * (Enter); changing to the current state does nothing. Each frame Update first lets the brain pick
 * a state, unless LockStateTransitions is set: its core transitions always, then the transitions
 * listed for the current state, then, only while EnableAI is set, its global transitions. The first
 * transition whose decision leads to a state of this machine decides the frame. Then the current
 * state executes. Code may still change states while transitions are locked. The 2D trigger
 * messages go to the current state. OnDisable and Reset leave the current state (Reset also resets
 * every state), and the next Update enters the default state again. The empty state (added beside
 * the machine when first needed) runs no logic at all.
 */
using System;
using System.Collections.Generic;
using TelraNor.AI;
using UnityEngine;

namespace TelraNor.StateMachine
{
    public class MachineBehaviour : MonoBehaviour, MachineInterface
    {
        [SerializeField, TypeReferences.ClassExtends(typeof(State))]
        private TypeReferences.ClassTypeReference _defaultState;

        [SerializeField]
        private MachineBrain _brain;

        [SerializeField]
        private bool _enableAI = true;

        private Dictionary<Type, State> _states;
        private List<State> _stateList;
        private HashSet<State> _initializedStates;
        private State _currentState;
        private EmptyState _emptyState;
        private bool _initialized;

        #region Properties
        public bool EnableAI { get { return _enableAI; } set { _enableAI = value; } }

        public bool LockStateTransitions { get; set; }
        #endregion

        #region Unity's Method
        protected virtual void Awake()
        {
            EnsureCollections();
        }

        protected virtual void Start()
        {
            Initialize();
            if (_currentState == null)
            {
                BackToDefaultState();
            }
        }

        protected virtual void Update()
        {
            if (!_initialized)
            {
                Initialize();
            }

            if (_currentState == null)
            {
                BackToDefaultState();
            }

            if (!LockStateTransitions)
            {
                CheckTransitions();
            }

            if (_currentState != null)
            {
                _currentState.Execute();
            }
        }

        protected virtual void LateUpdate()
        {
        }

        protected virtual void OnDisable()
        {
            LeaveCurrentState();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_currentState != null)
            {
                _currentState.TriggerEnterEvent2D(other);
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (_currentState != null)
            {
                _currentState.TriggerStayEvent2D(other);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (_currentState != null)
            {
                _currentState.TriggerExitEvent2D(other);
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Initializes every registered state that has not been initialized yet. Start calls it; a
        /// state change before Start calls it first.
        /// </summary>
        public virtual void Initialize()
        {
            EnsureCollections();
            _initialized = true;
            // A copy, since a state's Initialize may register further states.
            State[] states = _stateList.ToArray();
            for (int i = 0; i < states.Length; i++)
            {
                InitializeState(states[i]);
            }
        }

        /// <summary>
        /// Leaves the current state and resets every state. The default state is entered by the
        /// next Update, so whatever the caller unlocks after this call is unlocked by then.
        /// </summary>
        public virtual void Reset()
        {
            EnsureCollections();
            LeaveCurrentState();
            State[] states = _stateList.ToArray();
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != null)
                {
                    states[i].Reset();
                }
            }
        }

        public void AddState(Type stateType)
        {
            if (stateType == null || !typeof(State).IsAssignableFrom(stateType))
            {
                return;
            }

            State state = GetComponent(stateType) as State;
            if (state != null)
            {
                Register(state);
            }
        }

        public bool HasState<T>() where T : State
        {
            return FindState(typeof(T)) != null;
        }

        public T GetState<T>() where T : State
        {
            return FindState(typeof(T)) as T;
        }

        public void ChangeState<T>() where T : State
        {
            ChangeState(typeof(T));
        }

        public void ChangeState(Type stateType)
        {
            if (stateType == null)
            {
                return;
            }

            State state = FindState(stateType);
            if (state == null)
            {
                Debug.Log(name + ": no state " + stateType.Name + " on this machine");
                return;
            }

            SwitchTo(state);
        }

        public void ChangeState(TypeReferences.ClassTypeReference stateType)
        {
            if (stateType != null)
            {
                ChangeState(stateType.Type);
            }
        }

        public void BackToDefaultState()
        {
            State state = GetDefaultState();
            if (state != null)
            {
                SwitchTo(state);
            }
        }

        public void ChangeToEmptyState()
        {
            SwitchTo(GetEmptyState());
        }

        public bool IsCurrentState<T>() where T : State
        {
            return _currentState is T;
        }

        public bool IsCurrentState(Type stateType)
        {
            return _currentState != null && stateType != null && stateType.IsInstanceOfType(_currentState);
        }

        public bool IsCurrentState(TypeReferences.ClassTypeReference stateType)
        {
            return stateType != null && IsCurrentState(stateType.Type);
        }

        public bool IsCurrentState(State state)
        {
            return _currentState != null && _currentState == state;
        }

        public bool IsInEmptyState()
        {
            return _currentState != null && _currentState is EmptyState;
        }

        public bool IsCurrentDefaultState()
        {
            return _currentState != null && _currentState == GetDefaultState();
        }
        #endregion

        #region States
        private void EnsureCollections()
        {
            if (_states == null)
            {
                _states = new Dictionary<Type, State>();
                _stateList = new List<State>();
                _initializedStates = new HashSet<State>();
            }
        }

        private void Register(State state)
        {
            EnsureCollections();
            state.machine = this;
            _states[state.GetType()] = state;
            if (!_stateList.Contains(state))
            {
                _stateList.Add(state);
            }

            if (_initialized)
            {
                InitializeState(state);
            }
        }

        private void InitializeState(State state)
        {
            if (state != null && _initializedStates.Add(state))
            {
                state.Initialize();
            }
        }

        private State FindState(Type stateType)
        {
            EnsureCollections();
            State state;
            if (_states.TryGetValue(stateType, out state) && state != null)
            {
                return state;
            }

            // A state of a subclass answers for its base class.
            for (int i = 0; i < _stateList.Count; i++)
            {
                if (_stateList[i] != null && stateType.IsInstanceOfType(_stateList[i]))
                {
                    return _stateList[i];
                }
            }

            // A state whose own Awake has not run yet has not registered.
            if (typeof(State).IsAssignableFrom(stateType))
            {
                state = GetComponent(stateType) as State;
                if (state != null)
                {
                    Register(state);
                    return state;
                }
            }

            // Every machine has an empty state, made when first asked for.
            if (stateType == typeof(EmptyState))
            {
                return GetEmptyState();
            }

            return null;
        }

        private State GetDefaultState()
        {
            EnsureCollections();
            if (_defaultState != null && _defaultState.Type != null)
            {
                State state = FindState(_defaultState.Type);
                if (state != null)
                {
                    return state;
                }
            }

            for (int i = 0; i < _stateList.Count; i++)
            {
                if (_stateList[i] != null && !(_stateList[i] is EmptyState))
                {
                    return _stateList[i];
                }
            }

            return null;
        }

        private EmptyState GetEmptyState()
        {
            if (_emptyState == null)
            {
                _emptyState = GetComponent<EmptyState>();
                if (_emptyState == null)
                {
                    _emptyState = gameObject.AddComponent<EmptyState>();
                }

                Register(_emptyState);
            }

            return _emptyState;
        }

        private void LeaveCurrentState()
        {
            State current = _currentState;
            _currentState = null;
            if (current != null)
            {
                current.isActive = false;
                current.Exit();
            }
        }

        private void SwitchTo(State next)
        {
            if (next == null || next == _currentState)
            {
                return;
            }

            if (!_initialized)
            {
                Initialize();
            }

            State previous = _currentState;
            _currentState = next;
            if (previous != null)
            {
                previous.isActive = false;
                previous.Exit();
            }

            // Exit may itself have changed the state; then that change stands.
            if (_currentState == next)
            {
                next.isActive = true;
                next.Enter();
            }
        }
        #endregion

        #region Brain
        private void CheckTransitions()
        {
            if (_brain == null)
            {
                return;
            }

            if (Evaluate(_brain.CoreTransitions))
            {
                return;
            }

            MachineNeuron[] neurons = _brain.LocalTransitions;
            if (neurons != null && _currentState != null)
            {
                for (int i = 0; i < neurons.Length; i++)
                {
                    MachineNeuron neuron = neurons[i];
                    if (neuron != null && IsCurrentState(neuron.StateType) && Evaluate(neuron.Transitions))
                    {
                        return;
                    }
                }
            }

            if (_enableAI)
            {
                Evaluate(_brain.GlobalTransitions);
            }
        }

        /// <summary>
        /// Runs the transitions in order until one leads to a state this machine holds, and moves
        /// there (staying put when it is the current state). True when one did.
        /// </summary>
        private bool Evaluate(BrainTransition[] transitions)
        {
            if (transitions == null)
            {
                return false;
            }

            for (int i = 0; i < transitions.Length; i++)
            {
                BrainTransition transition = transitions[i];
                if (transition == null || transition.Decision == null)
                {
                    continue;
                }

                Type target = transition.Decision.Decide(this) ? transition.TrueState : transition.FalseState;
                if (target == null)
                {
                    continue;
                }

                State state = FindState(target);
                if (state == null)
                {
                    continue;
                }

                SwitchTo(state);
                return true;
            }

            return false;
        }
        #endregion
    }
}
