/*
 * Item action that adds one PercentAdd modifier, built from _percentage, to the actor's "healing
 * mul" attribute.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.Attributes;
using Framework.Attributes;

namespace Framework.Item
{
    public class IncreaseBuffHealthEfficiency : BaseItemAction
    {
        [SerializeField]
        private float _percentage;
        private Actor _actor;
        private AttributeModifier _mod;

        /// <summary>
        /// The modifier is built once here, so a change to _percentage after Awake does not reach
        /// it.
        /// </summary>
        private void Awake()
        {
            _mod = new AttributeModifier(_percentage, AttributeModType.PercentAdd);
        }

        public override void Apply(Actor actor)
        {
            _actor = actor;
            _actor.Attribute.AddModifier("healing mul", _mod, null);
        }
    }
}
