/*
 * Collects nearby loot in order of closeness. AddItem queues item transforms with their squared
 * distance at the moment of adding as priority. Enter and each arrival pull the next item,
 * skipping destroyed ones. When the queue runs dry the actor returns to its default state. Exit
 * starts a cooldown counted by Update.
 */
using TelraNor.StateMachine;
using Priority_Queue;
using UnityEngine;

namespace Framework.Character {
    public class ActorLootState : State<Actor> {
		public bool IsLooting;

        [SerializeField]
        [Range(0, 10.0f)]
        private float _cooldown;

        public bool IsCooldowning {
            get { return _isCooldowning; }
        }

        public bool HasLootAround {
            // Counts every queued entry, including destroyed items that NextPoint has not yet
            // pruned.
            get { return _itemQueue.Count > 0; }
        }

        private bool _isCooldowning;
        private float _timer;
        private Vector3 _currentPoint;
        private SimplePriorityQueue<Transform> _itemQueue;

        protected override void Awake() {
            base.Awake();
            _itemQueue = new SimplePriorityQueue<Transform>();
        }

        public void AddItem(Transform itemTrans) {
            // Priority is fixed at enqueue time and not recomputed as the actor moves; items 3 and
            // 1 units away get 9 and 1, so the nearer one is visited first.
            float sqrDist = Vector3.SqrMagnitude(itemTrans.position - machine.CachedTransform.position);
            _itemQueue.Enqueue(itemTrans, sqrDist);
        }

        public override void Enter() {
            base.Enter();
            NextPoint();
        }

        public override void Exit() {
            base.Exit();
            _timer = 0.0f;
			IsLooting = false;
            _isCooldowning = true;
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Execute() {
            base.Execute();
            machine.AnimationEngine.ChangeAnimation("run", true);
            machine.MovementEngine.MoveTo(_currentPoint);
            // Arrival is decided by Compare against the stored point with tolerance 0.0001, after
            // which the next item is chosen.
            if(machine.CachedTransform.position.Compare(_currentPoint, 0.0001)) {
                machine.AnimationEngine.ChangeAnimation("idle", true);
                NextPoint();
            }
        }

        public void NextPoint() {
            Transform next = null;
            // Unity's overloaded null test treats destroyed transforms as null, so items picked up
            // or removed elsewhere are dropped here.
            while( _itemQueue.Count > 0 && (_itemQueue.First == null)) {
                _itemQueue.Dequeue();
            }
            
                if(_itemQueue.Count > 0) {
                    next = _itemQueue.Dequeue();
                }
                                        
            if(next != null) {
                
                // The item's position is copied once, so an item that moves afterward is still
                // sought at its old spot.
                _currentPoint = next.position;
            } else {
                machine.BackToDefaultState();
            }
        }

        /// <summary>
        /// Runs each frame while the component is enabled and clears _isCooldowning once _timer
        /// reaches _cooldown after an Exit.
        /// </summary>
        private void Update() {
            if(_isCooldowning) {
                _timer += Time.deltaTime;
                if(_timer >= _cooldown) {
                    _isCooldowning = false;
                }
            }
        }
    }
}
