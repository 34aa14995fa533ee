/*
 * While executing, adds a PercentAdd modifier to the caster's "crit" attribute. The modifier grows
 * by _buffPercentagePerSec each full second and drops to zero whenever the caster lands a crit. It
 * is created once in UnityAwake, added in OnCasting and removed in OnExit.
 */
using Framework.Attributes;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class IncreaseCritRateOvertime : BaseSkill
    {
        [SerializeField]
        private float _buffPercentagePerSec;

        private AttributeModifier _mod;

        private float _timer;

        public float BuffPercentagePerSec { get { return _buffPercentagePerSec; } set { _buffPercentagePerSec = value; } }

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            // Starts at one step. The value is not reset between casts, so a new cast continues
            // from where the last one ended.
            _mod = new AttributeModifier(_buffPercentagePerSec, AttributeModType.PercentAdd);
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.Attribute.AddModifier("crit", _mod, this);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            _timer += Time.deltaTime;
            // The timer resets to zero and drops any excess past 1 s. Example: 0.05 per second
            // with no crit reaches 0.2 after 3 s.
            if (_timer >= 1f)
            {
                _mod.Value += _buffPercentagePerSec;
                _timer = 0f;
            }
        }

        private void OnCrit(Actor attacker, Actor defender)
        {
            // Compares GameObject instance IDs and ignores a null attacker. It listens whenever
            // enabled, even outside execution.
            if (attacker == null || attacker.gameObject.GetInstanceID() != Caster.gameObject.GetInstanceID())
                return;
            _mod.Value = 0f;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.Attribute.RemoveModifier("crit", _mod);
        }

    }
}
