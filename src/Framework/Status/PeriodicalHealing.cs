/*
 * Every _period seconds, broadcasts an "hchange" message for the carrying actor worth
 * _healingPercentage of its max health.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using TelraNor.EventSystem;

    public class PeriodicalHealing : BaseStatus
    {
        [SerializeField]
        private float _healingPercentage;

        [SerializeField]
        private float _period;

        private Actor _actor;
        private float _periodTimer;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            // Starting the timer full makes the first Execute tick heal at once.
            _periodTimer = _period;
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _periodTimer += Time.deltaTime;

                if (_periodTimer >= _period)
                {
                    _periodTimer = 0f;

                    // For example, 0.05 of 800 max health gives 40 per period.
                    float h = _healingPercentage * _actor.Health.MaxHealth;
                    Messenger.Broadcast("hchange", _actor.gameObject.GetInstanceID(), h);
                }
            }
        }
    }
}
