/*
 * Steals a fraction of one attribute from each defender that is hit and gives it to the attacker
 * as a flat bonus. The steal stacks per defender up to a limit and is returned when it expires or
 * when someone dies. Apply creates or updates a StealInstance keyed by the defender's GameObject
 * instance ID, and ApplySteal rewrites both modifiers from the current stack count. Update
 * advances each instance's timer and returns the expired ones, while OnHealthZero returns steals
 * when a tracked defender or the stored attacker reaches zero health. Awake must run before Apply,
 * Update or OnDisable, because it creates the dictionary and the timeout list.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;
using System.Collections.Generic;

namespace Framework.Damage
{
    public class StealthAttributeEffect : BaseDamageEffect
    {
        /// <summary>
        /// One defender's steal. DefModifier lowers the defender's attribute by a percentage, and
        /// AtkModifier adds a flat amount to the attacker. GainPerStack is fixed when the instance
        /// is created.
        /// </summary>
        public class StealInstance
        {
            public AttributeModifier DefModifier;
            public AttributeModifier AtkModifier;
            public AttributeGroup Target;
            public float AttackerOriginalValue;
            public float GainPerStack;
            public int StackCount;
            /// <summary>
            /// Seconds since the last stack or refresh; Update returns the steal once this reaches
            /// _duration.
            /// </summary>
            public float Timer;
            public bool OutOfTime;
        }

        [SerializeField]
        private Keyword _attributeName;
        /// <summary>
        /// When this is 1, a hit at the limit restarts the timer only if _refreshDuration is set;
        /// with a higher limit, hits at the limit do nothing.
        /// </summary>
        [SerializeField]
        [RangeAttribute(1f, 20f)]
        private int _maxStack = 1;
        /// <summary>
        /// Above zero, this clamps the attacker's flat gain from one defender; zero or less means
        /// no cap.
        /// </summary>
        [SerializeField]
        private float _totalGainCap;
        [SerializeField]
        [HideConditional("_maxStack", 1, 1)]
        private bool _refreshDuration;
        /// <summary>
        /// Fraction stolen per stack. For example, 0.1 with 3 stacks gives the defender a
        /// PercentAdd of -0.3.
        /// </summary>
        [SerializeField]
        [RangeAttribute(0f, 1f)]
        private float _percentageGainPerStack;
        [SerializeField]
        [RangeAttribute(0f, 30f)]
        private float _duration;
        [SerializeField]
        [RangeAttribute(0f, 10f)]
        private float _returnStatDelay;


        /// <summary>
        /// Keyed by defender GameObject instance ID, the same kind of id that OnHealthZero receives
        /// and compares against the attacker's.
        /// </summary>
        private Dictionary<int, StealInstance> _instanceDict;
        /// <summary>
        /// Reused buffer for expired ids, because removing from _instanceDict while enumerating its
        /// keys would throw.
        /// </summary>
        private List<int> _timeOutInstances;
        /// <summary>
        /// Set on the first hit that passes the chance and null checks, and never replaced. All
        /// later gains go to this actor even if a different attacker triggers Apply.
        /// </summary>
        private Actor _attacker;

        public float TotalGainCap { get { return _totalGainCap; } set { _totalGainCap = value; } }
        public float Duration { get { return _duration; } set { _duration = value; } }
        public float PercentageGainPerStack { get { return _percentageGainPerStack; } set { _percentageGainPerStack = value; } }
        /// <summary>
        /// Sums each instance's clamped flat gain. The cap applies per instance, so with several
        /// defenders the total can exceed _totalGainCap.
        /// </summary>
        public float TotalGain
        {
            get
            {
                float total = 0f;
                foreach (StealInstance instance in _instanceDict.Values)
                {
                    total += instance.AtkModifier.Value;
                }
                return total;
            }
        }

        public StealInstance GetStealInstance(int id)
        {
            if (_instanceDict.ContainsKey(id))
                return _instanceDict[id];
            return null;
        }

        /// <summary>
        /// A failed chance roll or a defender without attributes returns before anything changes,
        /// including existing timers.
        /// </summary>
        public override void Apply(Actor attacker, Actor defender)
        {

            if (!MathUtils.RandomBoolean(Chance))
                return;
            if (defender.Attribute == null)
                return;
            if (_attacker == null)
            {
                _attacker = attacker;
            }
            int id = defender.gameObject.GetInstanceID();
            if (_instanceDict.ContainsKey(id))
            {
                StealInstance instance = _instanceDict[id];
                // At the stack limit: only the single-stack case with _refreshDuration restarts
                // the timer; otherwise the hit is ignored and the timer keeps running.
                if (instance.StackCount >= _maxStack)
                {
                    if (_maxStack == 1)
                    {
                        if (_refreshDuration)
                        {
                            instance.Timer = 0f;
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                // Below the limit, each hit adds one stack, and ApplySteal also resets the timer.
                instance.StackCount++;

                ApplySteal(_attacker, defender, instance);
            }
            else
            {
                StealInstance instance = new StealInstance();

                //put to defender
                instance.DefModifier = new AttributeModifier(-_percentageGainPerStack, AttributeModType.PercentAdd);
                // Registered with this component as the source. The value given here equals what
                // ApplySteal sets for one stack.
                defender.Attribute.AddModifier(_attributeName, instance.DefModifier, this);

                //put to dealer
                float gainValue = defender.Attribute.GetAttributeBaseValue(_attributeName) * _percentageGainPerStack;
                // Based on the defender's base value, not its modified value. For example, base
                // 200 and 0.1 give 20 per stack, and this stays fixed for the instance's lifetime.
                instance.AtkModifier = new AttributeModifier(gainValue, AttributeModType.Flat);
                _attacker.Attribute.AddModifier(_attributeName, instance.AtkModifier, this);
                instance.GainPerStack = gainValue;
                instance.Target = defender.Attribute;
                instance.StackCount = 1;
                // Read from the attacker parameter rather than the stored _attacker.
                instance.AttackerOriginalValue = attacker.Attribute.GetAttributeBaseValue(_attributeName);
                _instanceDict.Add(id, instance);

                ApplySteal(_attacker, defender, instance);


            }
        }

        /// <summary>
        /// Recomputes both values from StackCount, so it serves the first stack and later ones
        /// alike. Example: GainPerStack 20, 3 stacks and cap 50 give 60, clamped to 50, while the
        /// defender still loses 3 × the percentage; the cap limits only the attacker's side.
        /// </summary>
        private void ApplySteal(Actor attacker, Actor defender, StealInstance stealInstance)
        {
            stealInstance.Timer = 0f;
            stealInstance.DefModifier.Value = stealInstance.StackCount * -_percentageGainPerStack;
            float gainValue = stealInstance.GainPerStack * stealInstance.StackCount;
            stealInstance.AtkModifier.Value = _totalGainCap > 0f ? Mathf.Clamp(gainValue, 0f, _totalGainCap) : gainValue;
        }

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        /// <summary>
        /// Returns every steal and empties the dictionary, so disabling the component undoes all of
        /// its modifiers.
        /// </summary>
        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
            foreach (int id in _instanceDict.Keys)
            {
                StealInstance instance = _instanceDict[id];
                ReturnStealedAttribute(instance);
            }
            _instanceDict.Clear();
        }



        private void Awake()
        {
            _instanceDict = new Dictionary<int, StealInstance>();
            _timeOutInstances = new List<int>(5);
        }

        /// <summary>
        /// A tracked defender's steal is returned, either at once or after _returnStatDelay. An
        /// untracked id that matches the stored attacker returns every steal.
        /// </summary>
        private void OnHealthZero(int id)
        {
            if (_instanceDict.ContainsKey(id))
            {
                if (_returnStatDelay > 0f)
                {
                    // The instance keeps ticking in Update during the delay and may expire or be
                    // reset first, so the callback checks again.
                    LeanTween.delayedCall(_returnStatDelay, () =>
                    {
                        if (_instanceDict.ContainsKey(id))
                        {
                            ReturnStealedAttribute(_instanceDict[id]);
                            _instanceDict.Remove(id);
                        }
                    });
                }
                else
                {
                    ReturnStealedAttribute(_instanceDict[id]);
                    _instanceDict.Remove(id);
                }


            }
            else if (_attacker != null)
            {
                if (id == _attacker.gameObject.GetInstanceID())
                {
                    //if attacker dead, return all steals
                    foreach (StealInstance steal in _instanceDict.Values)
                    {
                        ReturnStealedAttribute(steal);
                    }
                    _instanceDict.Clear();
                }
            }
        }


        public void Reset()
        {
            foreach (StealInstance instance in _instanceDict.Values)
            {
                ReturnStealedAttribute(instance);
            }
            _instanceDict.Clear();
        }

        /// <summary>
        /// The defender-side modifier is removed only while the target's GameObject is active in
        /// the hierarchy; otherwise it is left in place. The attacker side is removed whenever
        /// _attacker is set.
        /// </summary>
        private void ReturnStealedAttribute(StealInstance stealInstance)
        {
            if (stealInstance.Target != null && stealInstance.Target.gameObject.activeInHierarchy)
                stealInstance.Target.RemoveModifier(_attributeName, stealInstance.DefModifier);

            if (_attacker != null)
                _attacker.Attribute.RemoveModifier(_attributeName, stealInstance.AtkModifier);
        }

        /// <summary>
        /// With _duration 0, every instance expires on its first Update after Apply.
        /// </summary>
        private void Update()
        {
            foreach (int id in _instanceDict.Keys)
            {
                StealInstance instance = _instanceDict[id];
                instance.Timer += Time.deltaTime;
                if (instance.Timer >= _duration)
                {
                    instance.Timer = 0f;
                    _timeOutInstances.Add(id);
                }
            }
            // Expired ids are processed after enumeration ends, which keeps the dictionary
            // unchanged during the first loop.
            foreach (int id in _timeOutInstances)
            {
                if (_instanceDict.ContainsKey(id))
                {
                    ReturnStealedAttribute(_instanceDict[id]);
                    _instanceDict.Remove(id);
                }
            }


            if (_timeOutInstances.Count > 0)
            {
                _timeOutInstances.Clear();
            }
        }

    }
}
