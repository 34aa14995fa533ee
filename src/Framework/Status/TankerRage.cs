/*
 * The tanker's rage: while the status runs the parent Actor's attack rises by PercentAttackAdd
 * (0.05 = +5%) for every tenth of its maximum health it has lost, recomputed each frame. End
 * removes the bonus.
 */
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class TankerRage : BaseStatus
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _percentAttackAdd = 0.01f;

        private Actor _actor;
        private AttributeModifier _attackMod;

        public float PercentAttackAdd
        {
            get { return _percentAttackAdd; }
            set { _percentAttackAdd = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            _attackMod = new AttributeModifier(0f, AttributeModType.PercentAdd, this);
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null && _actor.Attribute != null)
            {
                _attackMod.Value = Bonus();
                _actor.Attribute.AddModifier("attack", _attackMod, this);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null && _actor.Attribute != null)
            {
                float bonus = Bonus();
                if (!Mathf.Approximately(bonus, _attackMod.Value))
                {
                    // Re-adding makes the attribute recompute its value with the new amount.
                    _actor.Attribute.RemoveModifier("attack", _attackMod);
                    _attackMod.Value = bonus;
                    _actor.Attribute.AddModifier("attack", _attackMod, this);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null && _actor.Attribute != null)
            {
                _actor.Attribute.RemoveModifier("attack", _attackMod);
            }
        }

        private float Bonus()
        {
            if (_actor.Health == null)
            {
                return 0f;
            }
            float lost = 1f - Mathf.Clamp01(_actor.Health.CurrentHealthPercentage);
            return _percentAttackAdd * Mathf.FloorToInt(lost * 10f);
        }
    }
}
