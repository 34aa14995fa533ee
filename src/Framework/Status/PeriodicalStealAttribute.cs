/*
 * Once per period, calls the StealthAttributeEffect's Apply with the owner and the carrying actor,
 * and resets the effect at End. The owner is set only through the public Owner property;
 * StartStatus does not assign it.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Damage;
    using Framework.Character;

    /// <summary>
    /// RequireComponent makes Unity add the effect component alongside this one. The serialized
    /// field must still reference it.
    /// </summary>
    [RequireComponent(typeof(StealthAttributeEffect))]
    public class PeriodicalStealAttribute : BaseStatus
    {
        [SerializeField]
        private StealthAttributeEffect _stealthAttribute;

        [SerializeField]
        [Range(0f, 10f)]
        private float _period = 1f;

        private float _timer;
        private Actor _actor;
        private Actor _owner;

        public StealthAttributeEffect StealEffect
        {
            get
            {
                return _stealthAttribute;
            }
        }

        public Actor Owner
        {
            get
            {
                return _owner;
            }

            set
            {
                _owner = value;
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // Starting the timer full makes the first tick apply at once. If no actor is
                // found, the timer keeps its previous value.
                _timer = _period;
            }
        }

        protected override void End()
        {
            base.End();
            _stealthAttribute.Reset();
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;

            if (_timer >= _period)
            {
                _timer = 0f;
                _stealthAttribute.Apply(_owner, _actor);
            }
        }
    }
}
