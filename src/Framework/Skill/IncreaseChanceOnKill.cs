/*
 * Raises a CastOnHit trigger chance each time the watched skill's caster gets a kill with that
 * skill. The chance drops back to its starting value whenever the triggered skill is cast. Kills
 * arrive through the global "killby" message and casts through the triggered skill's casting
 * event, and both are hooked only while the component is enabled.
 */
using UnityEngine;
using TelraNor.EventSystem;
using Framework.Character;

namespace Framework.Skill
{
    public class IncreaseChanceOnKill : MonoBehaviour
    {
        [SerializeField] private BaseSkill _skill;
        [SerializeField] private CastOnHit _castOnHit;
        /// <summary>
        /// This amount is added for each qualifying kill. With a base chance of 0.2 and 0.15 per
        /// kill, three kills give 0.65, and the total stops at 1.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float _increaseChancePerKill;

        /// <summary>
        /// _chance is the bonus built up since the last cast; _baseChance is the CastOnHit chance
        /// read once in Start.
        /// </summary>
        private float _chance, _baseChance;
        private bool _casted;

        private void OnEnable()
        {
            Messenger.AddListener<Actor, Actor, int>("killby", OnKillBy);
            _castOnHit.Skill.OnCastingEvent.AddListener(OnCasting);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKillBy);
            _castOnHit.Skill.OnCastingEvent.RemoveListener(OnCasting);
        }   

        private void Start()
        {
            // Captured once; every reset in OnCasting returns to this value.
            _baseChance = _castOnHit.Chance;
        }

        private void OnKillBy(Actor target, Actor attacker, int skillId)
        {
            // A kill counts only when the skill is usable, the killer is this skill's caster and
            // the reported skill id matches.
            if(this._skill.IsLocked || this._skill.Ignore || attacker == null || attacker != _skill.Caster || this._skill.Id != skillId)
                return;

            _chance += _increaseChancePerKill;
            float chance = Mathf.Clamp(_baseChance + _chance, 0f, 1f);

            _castOnHit.Chance = chance;
        }

        private void OnCasting()
        {
            // A locked or ignored skill keeps the built-up bonus in place.
            if (this._skill.IsLocked || this._skill.Ignore)
            {
                return;
            }

            _castOnHit.Chance = _baseChance;
            _chance = 0f;
        }
    }
}
