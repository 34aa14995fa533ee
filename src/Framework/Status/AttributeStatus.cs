/*
 * Applies one configured attribute modifier to the parent Actor while the status lasts and tints
 * that actor. StartStatus adds the modifier and picks cyan for slow or attack speed debuff tags,
 * otherwise white. Execute applies that tint. End removes every modifier sourced from this status
 * and resets the tint to white.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Status
{
    public class AttributeStatus : BaseStatus
    {
        #region INSPECTOR_VARIABLE

        [SerializeField] private ModifierData _mod;

        #endregion

        public float Value => _mod.Value;

        public AttributeModType ModType => _mod.ModType;

        public ModifierData Mod => _mod;

        private Actor _actor;
        
        private Color _color;

        protected override void Awake()
        {
            base.Awake();
            // Marking this status as the modifier's source is what lets End remove it with
            // RemoveModifiersFromSource.
            _mod.Modifier.Source = this;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.Attribute.AddModifier(_mod.AttributeName, _mod.Modifier, this);
               
                _color = ColorValue.WHITE;
                if (HasTag(StatusTag.SLOW_MS) || HasTag(StatusTag.DEBUFF_ATKSPEED))
                {
                    _color = ColorValue.CYAN;
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.Attribute.RemoveModifiersFromSource(this);
                
                // The tint is reset to white even if another status is still tinting the actor.
                _actor.AnimationEngine.SetTintColor(ColorValue.WHITE);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _actor.AnimationEngine.SetTintColor(_color);
            }
        }
    }
}
