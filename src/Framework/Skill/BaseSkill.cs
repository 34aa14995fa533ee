/*
 * Base for every skill. It holds the cooldown, the locked and executing state and the Inspector
 * events, and it runs the cast life cycle that subclasses extend through OnCasting, OnExecuting,
 * OnExit and OnCooldownComplete. Cast checks CanCast, may pay the cost and broadcast "cast",
 * starts the cooldown, marks the skill as executing and then calls OnCasting. Tick must be called
 * every frame: it advances the cooldown and, while the skill is executing, calls OnExecuting.
 * Execution ends when IsExecuting is set to false, which calls OnExit once; Stop and Reset both do
 * this. The Unity-named hooks are plain virtual methods, so they run only when called explicitly.
 */
using System;
using TelraNor.EventSystem;
using TelraNor.Attributes;
using Framework.Attributes;
using Framework.Status;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class BaseSkill : MonoBehaviour, ISkill
    {
        #region BaseVariables
        [SerializeField]
        private int _id;
        [SerializeField]
        private bool _isLocked;
        [SerializeField]
        private bool _ignore;
        [SerializeField, Tooltip("Is skill lock the other skill when it cast")]
        bool _lockOtherSkills = true;
        [SerializeField, Tooltip("")]
        private bool _isPassive;
        [SerializeField, Tooltip("Check it to prohibit the interruption of this skill")]
        private bool _interruptible = true;
        [SerializeField]
        private bool _autoCast;

        [SerializeField, Range(0, 100)]
        private int _priority;
        [SerializeField, Range(0, 100)]
        private float _favour;
        [SerializeField]
        private TelraNor.Attributes.Attribute _cooldown;

        [SerializeField]
        private string _castingAnimation;
        [SerializeField]
        private bool _invokeCastingSkillManually;
        [SerializeField]
        private bool _startCooldownManually;
        [SerializeField, Range(0, 20)]
        private float _castingRange;
        [SerializeField]
        private BaseSkillCost _skillCost;

        [SerializeField]
        private SkillTag[] _tags;
        [SerializeField]
        private BaseSkillScore[] _favourScorers;


        [SerializeField]
        private UnityEvent _onCasting;
        [SerializeField]
        private UnityEvent _onExit;
        [SerializeField]
        private UnityEvent _onInterrupt;

        /// <summary>
        /// Resolved in UnityAwake from the parent hierarchy; null until then.
        /// </summary>
        private Character.Actor _caster;
        /// <summary>
        /// Counts up from 0 while cooldowning; the cooldown ends when it reaches the cooldown
        /// attribute's current value.
        /// </summary>
        private float _cooldownTimer;
        private bool _isExecuting;
        private bool _isCooldowning;
        /// <summary>
        /// One-shot flag: while it is true, the next StartCooldown skips the cooldown and then
        /// clears the flag.
        /// </summary>
        private bool _castNoCooldown;
        private float _startingCooldown;
        /// <summary>
        /// When false, Tick stops adding time, which pauses the cooldown without ending it.
        /// </summary>
        private bool _isCooldownTimerRunning = true;

        public bool Interruptible
        {
            get
            {
                return _interruptible;
            }

            set
            {
                _interruptible = value;
            }
        }

        public int Priority
        {
            get
            {
                return _priority;
            }
        }

        /// <summary>
        /// The getter returns the modified attribute value, while the setter changes only the base
        /// value, so modifiers still apply on top of a new base.
        /// </summary>
        public float Cooldown
        {
            get
            {
                return _cooldown.Value;
            }

            set
            {
                _cooldown.BaseValue = value;
            }
        }

        public bool AutoCast
        {
            get
            {
                return _autoCast;
            }

            set
            {
                _autoCast = value;
            }
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }

            set
            {
                _isLocked = value;
            }
        }

        public bool Ignore
        {
            get
            {
                return _ignore;
            }

            set
            {
                _ignore = value;
            }
        }

        public bool IsCooldowning
        {
            get
            {
                return _isCooldowning;
            }
        }

        public string CastingAnimation
        {
            get
            {
                return _castingAnimation;
            }
        }

        public float CastingRange
        {
            get
            {
                return _castingRange;
            }
        }

        public BaseSkillCost SkillCost
        {
            get
            {
                return _skillCost;
            }
        }

        public bool InvokeCastingSkillManually
        {
            get
            {
                return _invokeCastingSkillManually;
            }

            set
            {
                _invokeCastingSkillManually = value;
            }
        }

        public bool StartCooldownManually
        {
            get
            {
                return _startCooldownManually;
            }

            set
            {
                _startCooldownManually = value;
            }
        }

        public bool LockOtherSkill
        {
            get
            {
                return _lockOtherSkills;
            }

            set
            {
                _lockOtherSkills = value;
            }
        }

        public bool IsCooldownTimerRunning
        {
            get
            {
                return _isCooldownTimerRunning;
            }
        }

        public bool IsPassive
        {
            get
            {
                return _isPassive;
            }

            set
            {
                _isPassive = value;
            }
        }

        public UnityEvent OnCastingEvent
        {
            get
            {
                return _onCasting;
            }
        }

        public UnityEvent OnExitEvent
        {
            get
            {
                return _onExit;
            }
        }

        public Character.Actor Caster
        {
            get
            {
                return _caster;
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Example: cooldown 5 and timer 2 leave 3 seconds; the clamp keeps the result between 0
        /// and the cooldown.
        /// </summary>
        public float RemainingCooldownTime
        {
            get
            {
                return Mathf.Clamp(_cooldown.Value - _cooldownTimer, 0, _cooldown.Value);
            }
        }

        /// <summary>
        /// Fraction of the cooldown still to run; 3 of 5 seconds gives 0.6.
        /// </summary>
        public float RemainingCooldownPercentage
        {
            get
            {
                return RemainingCooldownTime / Cooldown;
            }
        }

        /// <summary>
        /// A skill that is already executing cannot be cast again, which blocks re-entry until it
        /// has exited.
        /// </summary>
        public bool CanCast
        {
            get
            {
                if (IsLocked || IsCooldowning || IsExecuting)
                    return false;

                if (_skillCost != null)
                {
                    if (!_skillCost.CanCast())
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Setting it starts a cooldown with that many seconds remaining by moving the timer
        /// forward: cooldown 10 and starting value 3 give timer 7. A value above the cooldown
        /// clamps the timer to 0, which means a full cooldown.
        /// </summary>
        public float StartingCooldown
        {
            get
            {
                return _startingCooldown;
            }

            set
            {
                _startingCooldown = value;
                _isCooldowning = true;
                _cooldownTimer = Mathf.Clamp(Cooldown - _startingCooldown, 0, Cooldown);
            }
        }

        /// <summary>
        /// Base favour plus the score of each scorer; 20 plus scorers returning 10 and 0 gives 30.
        /// </summary>
        public float Favour
        {
            get
            {
                float favour = _favour;
                if (_favourScorers != null)
                {
                    for (int i = 0; i < _favourScorers.Length; i++)
                    {
                        favour += _favourScorers[i].GetScore();
                    }
                }

                return favour;
            }
        }

        public bool CastNoCooldown
        {
            get
            {
                return _castNoCooldown;
            }

            // Setting it true during a cooldown ends that cooldown at once, and it also skips the
            // next one.
            set
            {
                _castNoCooldown = value;

                /// Stop updating skill cool down
                if (IsCooldowning && value)
                {
                    _cooldownTimer = 0;
                    _isCooldowning = false;
                }
            }
        }

        public bool IsExecuting
        {
            get
            {
                return _isExecuting;
            }

            // Only a change from true to false calls OnExit, so setting false twice, or setting
            // false while idle, does not run the exit logic again.
            set
            {
                if (_isExecuting && !value)
                {
                    OnExit();
                }

                _isExecuting = value;
            }
        }
        #endregion

        public virtual void UnityEnable()
        {

        }

        public virtual void UnityDisable()
        {

        }

        /// <summary>
        /// Caster is looked up here; an override must call the base method, or Caster stays null.
        /// </summary>
        public virtual void UnityAwake()
        {
            _caster = GetComponentInParent<Character.Actor>();
        }

        public virtual void UnityStart()
        {
            // Need start to wait charactor enable status properly
            if (_isPassive && !_isLocked)
            {
                Cast();
            }
        }

        public virtual void UnityDestroy()
        {

        }

        public bool HasTag(SkillTag tag)
        {
            if (_tags == null || _tags.Length == 0)
                return false;

            for (int i = 0; i < _tags.Length; i++)
            {
                if (_tags[i] == tag)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Ends any cooldown at once without calling OnCooldownComplete.
        /// </summary>
        public void ResetCooldown()
        {
            _isCooldowning = false;
            _cooldownTimer = 0;
        }

        /// <summary>
        /// Subtract the cooldown. Only go to 0 cooldown
        /// </summary>
        /// <param name="duration"></param>
        public virtual void FasterCooldown(float duration)
        {
            // Adds time to the count-up timer, capped at the cooldown; Tick then ends the cooldown
            // once the timer reaches the cooldown value. Cooldown 8, timer 3, FasterCooldown(2):
            // the timer becomes 5, leaving 3 seconds.
            _cooldownTimer = Mathf.Clamp(_cooldownTimer + duration, 0, Cooldown);
        }

        public virtual void StartCooldown()
        {
            // A pending CastNoCooldown cancels this start, and the flag is consumed either way.
            if (!_castNoCooldown)
            {
                _isCooldowning = true;
                _cooldownTimer = 0;
            }

            _castNoCooldown = false;
        }

        public void Cast()
        {
            if (!CanCast)
                return;

            // With _invokeCastingSkillManually set, cost payment, the "cast" broadcast and the
            // casting event wait until InvokeCastingSkill is called separately. The same applies
            // to the cooldown when _startCooldownManually is set.
            if (!_invokeCastingSkillManually)
            {
                InvokeCastingSkill();
            }

            if (!_startCooldownManually)
            {
                StartCooldown();
            }

            // IsExecuting is set before OnCasting, so a subclass that ends execution inside
            // OnCasting, as Buff does, goes through the setter and gets OnExit; it also makes
            // CanCast false from here on.
            IsExecuting = true;

            OnCasting();
        }

        public void InvokeCastingSkill()
        {
            if (_skillCost != null)
            {
                _skillCost.Consume();
            }

            DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CustomSound", transform);

            // Listeners such as ApplyDamageEffectAfterUsingSkill receive the caster and this
            // skill; when Cast makes this call, the skill is not yet marked as executing.
            Messenger.Broadcast<Character.Actor, BaseSkill>("cast", Caster, this);
            _onCasting.Invoke();
        }

        public void AddCooldownModifier(AttributeModifier mod)
        {
            _cooldown.AddModifier(mod);
        }

        public void RemoveCooldownModifier(AttributeModifier mod)
        {
            _cooldown.RemoveModifier(mod);
        }

        public void RemoveCooldownModifierFromSource(object source)
        {
            _cooldown.RemoveAllModifiersFromSource(source);
        }

        /// <summary>
        /// Ends execution first, so OnExit runs if the skill was executing, and then clears all
        /// cooldown state.
        /// </summary>
        public virtual void Reset()
        {
            IsExecuting = false;
            _cooldownTimer = 0;
            _isCooldowning = false;
            _castNoCooldown = false;
        }

        /// <summary>
        /// Broadcasts "intrr" and fires the interrupt event before ending execution, so interrupt
        /// handlers run before OnExit; Interruptible is not consulted here.
        /// </summary>
        public virtual void Stop()
        {
            Messenger.Broadcast<Character.Actor, BaseSkill>("intrr", Caster, this);
            _onInterrupt.Invoke();
            IsExecuting = false;
        }

        public void Tick()
        {
            if (_isCooldowning)
            {
                // Time accumulates only while the timer is running, but the completion check below
                // runs anyway. A paused cooldown still ends if FasterCooldown or a lowered
                // cooldown value brings the timer to its limit.
                if (_isCooldownTimerRunning)
                    _cooldownTimer += Time.deltaTime;

                // The check compares against the current modified value, so cooldown modifiers
                // take effect in the middle of a cooldown.
                if (_cooldownTimer >= _cooldown.Value)
                {
                    _isCooldowning = false;
                    _cooldownTimer = 0;

                    OnCooldownComplete();
                }
            }

            if (IsExecuting)
            {
                OnExecuting();
            }
        }

        public virtual void SetActiveCooldownTimer(bool active)
        {
            _isCooldownTimerRunning = active;
        }


        protected virtual void OnCooldownComplete()
        {

        }

        protected virtual void OnCasting()
        {

        }

        protected virtual void OnExecuting()
        {

        }

        protected virtual void OnSubcribeAttributeUpdater(AttributeGroup attributeGroup)
        {

        }

        protected virtual void OnUpdateAttributes(AttributeGroup attributeGroup)
        {

        }

        /// <summary>
        /// An override must call the base to keep the exit event firing;
        /// ApplyDamageEffectAfterUsingSkill counts uses through this event.
        /// </summary>
        protected virtual void OnExit()
        {
            _onExit.Invoke();
        }
    }
}
