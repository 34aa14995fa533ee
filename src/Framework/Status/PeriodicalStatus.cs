/*
 * Applies the _status prefab to the carrying actor once every _period seconds. Each application
 * uses this object as its source and this object's instance id as its source id.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class PeriodicalStatus : BaseStatus
    {
        [SerializeField]
        private GameObject _status;

        [SerializeField]
        private float _period;

        private Actor _actor;

        private float _periodTimer;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            // Starting the timer full makes the first Execute tick apply the status at once.
            _periodTimer = _period;
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                _periodTimer += Time.deltaTime;
                if(_periodTimer >= _period)
                {
                    _periodTimer = 0f;
                    // With _period 0, the prefab is added on every tick.
                    _actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, false);
                }
            }
        }
    }
}
