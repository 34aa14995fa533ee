/*
 * Curses whoever hits the caster. While the skill is executing and not locked, each global "hit"
 * message aimed at the caster's instance id adds the configured status prefabs to the attacker.
 * Hits can be limited to normal attacks (skill id -1) and to attackers within a radius. The
 * listener is only attached between UnityEnable and UnityDisable.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class StatusShield : BaseSkill
    {
        #region INSPECTOR_VARIABLE

        [SerializeField] private GameObject[] _statuses;

        [SerializeField] private bool _onlyNormalAttack;

        [SerializeField, Range(0, 20), Header("Only set if you want to filter out of range attacker")]
        private float _radius;

        #endregion

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        void OnHit(Actor attacker, int id, int idSkill)
        {
            // A skill id of -1 marks a normal attack, so with the flag set every other skill id is
            // dropped here.
            if (_onlyNormalAttack && idSkill != -1)
            {
                return;
            }

            if (IsLocked || attacker == null || !IsExecuting || id != Caster.gameObject.GetInstanceID())
            {
                return;
            }

            if (_radius > 0)
            {
                // Squared distance is compared to the squared radius to avoid a square root. For
                // example, radius 3 rejects attackers more than 3 units away (squared distance
                // above 9). A radius of 0 turns this filter off.
                var sqrtDistance = Vector3.SqrMagnitude(attacker.CachedTransform.position - Caster.CachedTransform.position);
                if (sqrtDistance > (_radius * _radius))
                {
                    return;
                }
            }

            if (_statuses != null)
            {
                attacker.StatusEngine.AddStatuses(Caster.gameObject, Caster.gameObject.GetInstanceID(), _statuses);
            }
        }
    }
}
