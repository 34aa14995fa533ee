/*
 * Item action that attaches each configured damage effect to the damage dealer of one of the
 * actor's skills.
 */
using UnityEngine;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;

namespace Framework.Item
{
    public class ApplyDamageEffectAction : BaseItemAction
    {
        [SerializeField]
        private int _skillId;
        [SerializeField]
        private BaseDamageEffect[] _damageEffects;

        public override void Apply(Actor actor)
        {
            // The skill is found by _skillId, and GetComponentInChildren returns the first
            // DamageDealer on that skill's object or its children.
            DamageDealer dd = actor.SkillEngine.GetSkillById(_skillId).GetComponentInChildren<DamageDealer>();
            foreach(BaseDamageEffect dmgEffect in _damageEffects)
            {
                dd.AddEffect(dmgEffect);
            }
        }
    }
}
