/*
 * With chance _chance, raises the target skill's bullet count to _bulletNumber when its caster
 * casts. The original count, recorded once in UnityAwake, is restored when the target skill exits
 * or a combo hit ends. Listeners are attached only if the skill is unlocked when enabled.
 */
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{

    public class IncreaseBulletNumberPassive : PassiveSkill
    {
        [SerializeField]
        private BaseSkill _targetSkill;

        [SerializeField]
        [RangeAttribute(1f, 10f)]
        private int _bulletNumber;
        [SerializeField]
        [RangeAttribute(0f, 1f)]
        private float _chance;


        protected IBulletNumberChangable _bulletSkill;
        private int _oldNumber;

        

        public float Chance { get { return _chance; } set { _chance = value; } }

        public override void UnityAwake()
        {
            base.UnityAwake();


            // First IBulletNumberChangable on the target skill or its children. _oldNumber is
            // captured only here, so later changes to the base count are not seen.
            _bulletSkill = _targetSkill.GetComponentInChildren<IBulletNumberChangable>();
            _targetSkill.OnExitEvent.AddListener(OnExitCasting);
            _oldNumber = _bulletSkill.BulletNumber;
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            if (!IsLocked)
            {
                Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
                IComboEvent comboEvent = _targetSkill.GetComponentInChildren<IComboEvent>();
                if (comboEvent != null)
                {
                    // Restoring after each combo hit limits the raised count to one combo hit.
                    comboEvent.EndPerComboHitEvent.AddListener(EndPerComboHit);
                }
            }
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            if (!IsLocked)
            {
                Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
                IComboEvent comboEvent = _targetSkill.GetComponentInChildren<IComboEvent>();
                if (comboEvent != null)
                {
                    comboEvent.EndPerComboHitEvent.RemoveListener(EndPerComboHit);
                }
            }
        }

        private void EndPerComboHit()
        {
            _bulletSkill.BulletNumber = _oldNumber;
        }

        private void OnCastSkill(Actor caster, BaseSkill skill)
        {
            // Filters by caster only, so any skill cast by that actor triggers the roll.
            if (_targetSkill == null || caster != _targetSkill.Caster || !MathUtils.RandomBoolean(_chance))
                return;

            _bulletSkill.BulletNumber = _bulletNumber;


        }

        private void OnExitCasting()
        {
            _bulletSkill.BulletNumber = _oldNumber;
        }
    }
}
