/*
 * Turns the basic attack into a source of bleeding. Once the skill starts and is unlocked, it sets
 * the bleed prefab's duration and attaches a chance-based status effect to the damage dealer of
 * skill -1.
 */
using UnityEngine;

namespace Framework.Skill
{
    using Character;
    using Damage;
    using Status;

    public class BleedingStrike : BaseSkill
    {
        [SerializeField]
        private GameObject _bleedingPrefab;

        [SerializeField]
        [Range( 0f, 1f)]
        private float _chance;

        [SerializeField]
        [Range( 0f, 10f)]
        private float _bleedingDuration = 4;

        public float BleedingDuration
        {
            get
            {
                return _bleedingDuration;
            }
            set
            {
                _bleedingDuration = value;
            }
        }


        public override void UnityStart()
        {
            base.UnityStart();

            if( !IsLocked)
            {
                // The duration is copied only at this point. A later change to BleedingDuration
                // reaches the prefab only if UnityStart runs again.
                _bleedingPrefab.GetComponent<BaseStatus>().Duration = _bleedingDuration;

                //link to damage dealer
                DamageDealer damageDealer = Caster.SkillEngine
                    .GetSkillById( -1).GetComponentInChildren<DamageDealer>();

                // A new effect component is added to the dealer's object, loaded with the prefab
                // and _chance, and registered with the dealer.
                StatusDamageEffect bleedingEffect = damageDealer.gameObject.AddComponent<StatusDamageEffect>();
                bleedingEffect.StatusPrefab = _bleedingPrefab;
                bleedingEffect.Chance = _chance;

                damageDealer.AddEffect( bleedingEffect);
            }

        }
    }
}
