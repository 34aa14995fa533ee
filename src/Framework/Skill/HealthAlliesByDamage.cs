/*
 * Each time the caster deals damage ("damresult"), broadcasts a health change equal to that damage
 * for every in-sight ally within _range.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using UnityEngine;
using Framework.Effect;

namespace Framework.Skill
{
    public class HealthAlliesByDamage : BaseSkill
    {
        [SerializeField]
        [RangeAttribute(0f, 10f)]
        private float _range;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }
        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnDealDamage);
        }

        private void OnDealDamage(Actor attacker, Actor defender, float damage, int sourceSkillId)
        {
            if (attacker != Caster)
                return;

            foreach (Actor ally in Caster.TargetFinder.InSightAllies)
            {
                float sqrDist = Vector3.SqrMagnitude(ally.CachedTransform.position - Caster.CachedTransform.position);
                // Squared comparison: a range of 3 accepts squared distances up to 9.
                if (sqrDist <= _range * _range)
                {
                    // The damage amount is sent unchanged as the "hchange" value, keyed by the
                    // ally's GameObject instance ID.
                    Messenger.Broadcast<int, float>("hchange", ally.gameObject.GetInstanceID(), damage);
                }
            }
        }


    }
}
