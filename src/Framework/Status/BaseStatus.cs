/*
 * Base of every status (buffs, debuffs, crowd control). A status is a prefab: the status engine of
 * an actor spawns it as a child of the actor, sets who caused it (SourceGameObject, SourceId) and
 * calls StartStatus. Each frame the engine calls Execute while the status runs; the status ends by
 * itself once it has run for Duration seconds (unless IgnoreDuration is set), or when Stop is
 * called, or when the engine clears it. Ending calls End, after which the engine despawns it.
 * Applying the same status again is limited by MaxStack (per source) and MaxGlobalStack (over all
 * sources, 0 = no limit): past the limit the running one is refreshed (its timer restarts), or, if
 * Override is set, started over.
 */
using UnityEngine;

namespace Framework.Status
{
    public abstract class BaseStatus : MonoBehaviour
    {
        [SerializeField]
        [Range(0f, 100f)]
        private float _duration = 1f;

        [SerializeField]
        private bool _ignoreDuration;

        [SerializeField]
        [Range(1, 20)]
        private int _maxStack = 1;

        [SerializeField]
        [Range(0, 20)]
        private int _maxGlobalStack;

        [SerializeField]
        private bool _isNegative;

        [SerializeField]
        private bool _override;

        [SerializeField]
        private StatusTag[] _tags;

        private float _timer;
        private float _durationMul = 1f;
        private bool _isRunning;
        private StatusEngine _engine;

        /// <summary>
        /// Seconds the status runs. Statuses may set it in StartStatus (a knock down lasts as long
        /// as its animation).
        /// </summary>
        public float Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        /// <summary>
        /// While set the status never times out; it runs until stopped or cleared.
        /// </summary>
        public bool IgnoreDuration
        {
            get { return _ignoreDuration; }
            set { _ignoreDuration = value; }
        }

        public int MaxStack
        {
            get { return _maxStack; }
            set { _maxStack = value; }
        }

        public int MaxGlobalStack
        {
            get { return _maxGlobalStack; }
            set { _maxGlobalStack = value; }
        }

        public bool IsNegative
        {
            get { return _isNegative; }
        }

        public bool Override
        {
            get { return _override; }
            set { _override = value; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
        }

        /// <summary>
        /// What caused the status (an actor, a skill, a trap ...), and the id the engine groups it
        /// by, so one source can clear what it applied.
        /// </summary>
        public GameObject SourceGameObject { get; set; }

        public int SourceId { get; set; }

        public Transform CachedTransform { get; private set; }

        internal StatusEngine Engine
        {
            get { return _engine; }
            set { _engine = value; }
        }

        /// <summary>
        /// The engine scales the duration of negative statuses (status resistance).
        /// </summary>
        internal float DurationMultiplier
        {
            get { return _durationMul; }
            set { _durationMul = value; }
        }

        protected virtual void Awake()
        {
            CachedTransform = transform;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public bool HasTag(StatusTag tag)
        {
            if (_tags == null)
            {
                return false;
            }
            for (int i = 0; i < _tags.Length; i++)
            {
                if (_tags[i] == tag)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the status: the timer restarts and a placement component, if any, moves it into
        /// place on the actor (over the head, at the center).
        /// </summary>
        public virtual void StartStatus()
        {
            if (CachedTransform == null)
            {
                CachedTransform = transform;
            }
            _timer = 0f;
            _isRunning = true;
            BaseStatusPlacement placement = GetComponent<BaseStatusPlacement>();
            if (placement != null)
            {
                placement.Place();
            }
        }

        /// <summary>
        /// Runs once per frame while the status runs.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// Undoes the status' effect; runs once when the status ends.
        /// </summary>
        protected virtual void End()
        {
        }

        public virtual void IncreaseDuration(float amount)
        {
            _duration += amount;
        }

        /// <summary>
        /// Restarts the timer without starting the status again.
        /// </summary>
        public void ResetDuration()
        {
            _timer = 0f;
        }

        public virtual void SetActiveRenderer(bool active)
        {
        }

        /// <summary>
        /// Ends the status now. The engine that runs it removes it and despawns it.
        /// </summary>
        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }
            if (_engine != null)
            {
                _engine.RemoveStatus(this, false);
            }
            else
            {
                Finish(false);
            }
        }

        /// <summary>
        /// Advances the timer and runs Execute; true once the duration is over.
        /// </summary>
        internal bool Tick(float deltaTime)
        {
            if (!_isRunning)
            {
                return true;
            }
            Execute();
            if (!_isRunning)
            {
                return true;
            }
            _timer += deltaTime;
            return !_ignoreDuration && _timer >= _duration * _durationMul;
        }

        /// <summary>
        /// Marks the status stopped and, unless skipped, runs End. Returns false when it had
        /// already ended.
        /// </summary>
        internal bool Finish(bool skipEnd)
        {
            if (!_isRunning)
            {
                return false;
            }
            _isRunning = false;
            if (!skipEnd)
            {
                End();
            }
            return true;
        }

        /// <summary>
        /// Starts the status over (Override): its effect ends and begins again.
        /// </summary>
        internal void Restart()
        {
            Finish(false);
            StartStatus();
        }
    }
}
