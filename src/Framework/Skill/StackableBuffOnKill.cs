/*
 * Grants a stacking buff for kills made in quick succession. Casting adds one modifier to the
 * caster. Each kill by the caster, while unlocked and below _maxStack, adds a stack, sets the
 * modifier value to stacks × _buffPercentage and restarts the timer. OnExecuting resets the stacks
 * and the value to zero once _duration passes without a counted kill. OnExit resets everything and
 * removes the modifier.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class StackableBuffOnKill : BaseSkill
    {
        [SerializeField]
        [Range(0, 10)]
        float _duration;

        public float ActiveDuration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        [SerializeField]
        [Range(0, 1)]
        float _buffPercentage;

        [SerializeField]
        [Range(1, 30)]
        int _maxStack = 20;

        [SerializeField]
        ModifierData _buffData;

        int _currentStack;

        bool _active;

        float _timer;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }

        void OnKill(Actor target, Actor attacker, int skillId)
        {
            // At _maxStack, further kills neither add stacks nor restart the timer, so the buff
            // still expires _duration after the last counted kill.
            if (IsLocked || attacker != Caster || _currentStack >= _maxStack)
            {
                return;
            }

            _active = true;
            _timer = 0;
            _currentStack++;
            // The same modifier instance added at cast is changed in place; with _buffPercentage
            // 0.05, three kills set it to 0.15.
            _buffData.Modifier.Value = _currentStack * _buffPercentage;
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.Attribute.AddModifier(_buffData.AttributeName, _buffData.Modifier, null);
            
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_active)
            {
                _timer += Time.deltaTime;
                if(_timer >= _duration)
                {
                    _active = false;
                    _timer = 0;
                    _currentStack = 0;
                    // The modifier stays attached at value zero, ready for the next kill to raise
                    // it again.
                    _buffData.Modifier.Value = 0;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            _active = false;
            _timer = 0;
            _currentStack = 0;
            _buffData.Modifier.Value = 0;
            Caster.Attribute.RemoveModifier(_buffData.AttributeName, _buffData.Modifier);
        }
    }
}
