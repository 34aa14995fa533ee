/*
 * Sets the carrying actor's hurt flag once per period whenever the flag is not already set, and
 * clears it at End. StartStatus also raises this status object by the actor's height and
 * interrupts the actor's skills.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class PeriodicHurt : BaseStatus
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _period;

        private Actor _actor;
        private float _timer;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                Vector3 p = CachedTransform.position;
                p.y += _actor.Height;
                CachedTransform.position = p;
                // Starting the timer at _period makes the first Execute tick set IsHurt at once.
                _timer = _period;
                _actor.SkillEngine.InterrupAllSkills();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                // The timer only advances while IsHurt is false, so the period is counted from
                // when the flag goes back to false. For example, with _period 2 the flag is set
                // again 2 s after it was cleared.
                if (!_actor.IsHurt)
                {
                    _timer += Time.deltaTime;

                    // With _period 0, the flag is set on every tick where it is false.
                    if (_timer >= _period)
                    {
                        _timer = 0f;
                        _actor.IsHurt = true;
                    }
                }
            }
        }
        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _timer = 0f;
                _actor.IsHurt = false;
            }
        }
    }
}
