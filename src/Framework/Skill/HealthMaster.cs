/*
 * When cast, broadcasts a health change for the minion's master equal to _percentage of the
 * master's max health, then ends execution at once.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Skill
{
    public class HealthMaster : BaseSkill
    {
        [SerializeField]
        [RangeAttribute(0f, 1f)]
        private float _percentage;

        

        private Minion _minion;

        public override void UnityAwake()
        {
            base.UnityAwake();

            // Searches this GameObject and its parents; OnCasting needs a Minion to have been
            // found here.
            _minion = GetComponentInParent<Minion>();
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            Actor master = _minion.Master;
            if (master != null)
                Messenger.Broadcast<int, float>("hchange", master.gameObject.GetInstanceID(), _percentage * master.Health.MaxHealth);

            IsExecuting = false;
        }
    }
}
