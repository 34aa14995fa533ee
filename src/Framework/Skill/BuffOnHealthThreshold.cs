/*
 * Applies a separate attribute modifier for each health threshold that the caster is at or below,
 * checked on every tick while executing. Each BuffThreshold carries its own Active flag. Its
 * modifier is added once when health drops to the threshold and removed once when health rises
 * back above it. OnExit removes every modifier with this skill as source and clears all flags.
 */
using Framework.Attributes;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnHealthThreshold : BaseSkill
    {
        [SerializeField]
        private BuffThreshold[] _buffThresholds;

        public BuffThreshold[] BuffThresholds
        {
            get
            {
                return _buffThresholds;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            for (int i = 0; i < _buffThresholds.Length; i++)
            {
                var t = _buffThresholds[i];
                // Thresholds 0.5 and 0.25: at health 0.3 only the first is active, at 0.2 both
                // are, and healing to 0.4 removes the second.
                if (Caster.Health.CurrentHealthPercentage <= t.HealthThreshold && !t.Active)
                {
                    t.Active = true;
                    Caster.Attribute.AddModifier(t.ModData.AttributeName, t.ModData.Modifier, this);
                }

                if (Caster.Health.CurrentHealthPercentage > t.HealthThreshold && t.Active)
                {
                    t.Active = false;
                    Caster.Attribute.RemoveModifier(t.ModData.AttributeName, t.ModData.Modifier);
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.Attribute.RemoveModifiersFromSource(this);
            for (int i = 0; i < _buffThresholds.Length; i++)
                _buffThresholds[i].Active = false;
        }

        [System.Serializable]
        public class BuffThreshold
        {
            [SerializeField, Range(0, 1)]
            private float _healthThreshold;
            [SerializeField]
            private ModifierData _modData;

            /// <summary>
            /// Runtime state only; Unity does not serialize an auto-property.
            /// </summary>
            public bool Active { get; set; }
            public float HealthThreshold
            {
                get
                {
                    return _healthThreshold;
                }
            }
            public ModifierData ModData
            {
                get
                {
                    return _modData;
                }
            }
        }
    }
}
