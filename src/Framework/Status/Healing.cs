/*
 * Heals the parent Actor in periodic steps. StartStatus raises this object by the Actor's height
 * and fixes the heal amount from flat and max-health percentage values. Execute then broadcasts an
 * "hchange" message with that amount for the parent's instance id every _period seconds.
 */
using UnityEngine;
using TelraNor.EventSystem;

namespace Framework.Status
{
    public class Healing : BaseStatus
    {
        [SerializeField]
        private float _healthFlat;
        [SerializeField, Range(0,1)]
        private float _healthPercentage;
        [SerializeField, Range(0,10)]
        private float _period = 1f;
        
        private float _timer;
        private Character.Actor _actor;
        private float _healthBuff;

        public int TargetId { get; private set; }

        public float HealthPercentage
        {
            get
            {
                return _healthPercentage;
            }
            set
            {
                _healthPercentage = value;
            }
        }

        public float HealthFlat
        {
            get
            {
                return _healthFlat;
            }
            set
            {
                _healthFlat = value;
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                Vector3 localPos = CachedTransform.position;
                localPos.y += _actor.Height;
                CachedTransform.position = localPos;
                // Example: _healthFlat 20, _healthPercentage 0.05 and 1000 max health give 20 + 50
                // = 70 per tick; later max health changes are not reflected.
                _healthBuff = _healthFlat + _healthPercentage * _actor.Health.MaxHealth;
            }

            // Set even without an Actor, so this object must have a parent here.
            TargetId = this.CachedTransform.parent.gameObject.GetInstanceID();
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;
            // The timer starts at zero, so the first heal comes after one full period.
            if (_timer >= _period)
            {
                _timer = 0f;

                Messenger.Broadcast<int, float>("hchange", this.TargetId, _healthBuff);
            }            
        }
    }
}
