/*
 * Patrols the child transforms of a root object as waypoints. Initialize picks the starting child,
 * randomly or from _startingIndex, and can teleport the actor onto it. Execute alternates between
 * running to the current waypoint and, after arrival, waiting a delay. When the delay ends it
 * advances in order with wrap-around, or to a random child. Reaching a waypoint fires
 * _onReachWaypoint.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Inspector;
using UnityEngine.Events;

namespace Framework.Character {
    public class ActorPatrolWaypoint : State<Actor> {
        public Transform WaypointRoot {
			get { return _waypoints; }
			set { _waypoints = value; }
		}

        /// <summary>
        /// Setting the index does not change the waypoint currently walked to; the next advance
        /// continues from the new index.
        /// </summary>
        public int CurrentWayPointIndex {
			get { return _currentIndex; }
			set { _currentIndex = value; }
		}

        public bool ReachWayPoint {
			get { return _reachWaypoint; }
		}

        [SerializeField]
        private Transform _waypoints;

        [SerializeField]
        private string _idleAnimation = "idle";

        [SerializeField]
        private string _runAnimation = "run";

        [SerializeField]
        private bool _startAtWaypoint = true;
        
        [SerializeField]
        [Range(0,1000)]
        private float _delayNextWaypointTime = 1.0f;

        [SerializeField]
		private bool _randomStartingIndex;
        
		[SerializeField]
		[HideConditional("_randomStartingIndex", false)]
		private int _startingIndex;

		[SerializeField]
		private bool _randomNextWaypoint;
        
        [SerializeField]
		[Range(0, 1000)]
		private float _randomDelay = 0.0f;

        [SerializeField]
        private UnityEvent _onReachWaypoint;

        private Transform _currentWaypoint;
        private int _currentIndex;

        private bool _reachWaypoint;        
        private float _delayTimer;
        private float _currentDelay;

        

        public override void Initialize() {
			base.Initialize();

			if(_randomStartingIndex) {
				// The int overload excludes the upper bound, so the index is always a valid child
				// when the root has children.
				_startingIndex = Random.Range(0, _waypoints.childCount);
			}
			SetCurrentWaypoint(_startingIndex);
        }

        public void SetCurrentWaypoint(int index) {
			_currentIndex = index;
			_currentWaypoint = _waypoints.GetChild(_currentIndex);
			// With _startAtWaypoint the actor is teleported, so it arrives on the first Execute
			// and begins waiting immediately.
			if(_startAtWaypoint) {
				machine.CachedTransform.position = _currentWaypoint.position;
			}			
        }

        public override void Enter() {
			base.Enter();
			_reachWaypoint = false;
			// The current waypoint is kept, so re-entering resumes toward the same waypoint.
			_delayTimer = 0.0f;
        }

        public override void Execute() {
			base.Execute();

			if(_currentWaypoint != null) {
				if(!_reachWaypoint) {
					machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
					machine.MovementEngine.MoveTo(_currentWaypoint.position);
														
					if(ExtensionVector3.Compare(machine.CachedTransform.position, _currentWaypoint.position, 0.0001)) {
						_reachWaypoint = true;
						_onReachWaypoint.Invoke();
                        machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
					}
				} else {
					// _currentDelay is only set in GetNextWaypoint, so the wait after the first
					// arrival uses its initial value of zero.
					_delayTimer += Time.deltaTime;
					if(_delayTimer >= _currentDelay) {
						_delayTimer = 0.0f;
						_currentWaypoint = GetNextWaypoint();
						_reachWaypoint = false;
					}
				}
			}			
        }

        private Transform GetNextWaypoint() {
			// The delay is for the next arrival: base time plus a float in [0, _randomDelay]; with
			// 1 and 2 the wait falls between 1 and 3 seconds.
			_currentDelay = _delayNextWaypointTime + Random.Range(0, _randomDelay);
			if(_randomNextWaypoint) {
				// Random choice can return the current index, in which case the actor waits again
				// where it stands.
				_currentIndex = Random.Range(0, _waypoints.childCount);
			} else {
				// Sequential order wraps: with three children, index 2 goes back to 0.
				if(_currentIndex == _waypoints.childCount - 1) {
					_currentIndex = 0;
				} else {
					_currentIndex++;
				}
			}
			return _waypoints.GetChild(_currentIndex);
        }
    }
}
