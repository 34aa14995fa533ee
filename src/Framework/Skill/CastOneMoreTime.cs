/*
 * Delays a skill's cooldown until a set time after its first cast exits, leaving a window to cast
 * it again. OnCast marks the first cast and sets CastNoCooldown, and OnExit opens the window.
 * Update starts the cooldown when the window ends.
 */
using UnityEngine;
namespace Framework.Skill
{
    public class CastOneMoreTime : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _skill;
        [SerializeField]
        [Range(0, 10)]
        private float _duration;

        private bool _wait;
        private bool _firstCast;
        private float _timer;

        private void Awake()
        {
            _skill.OnCastingEvent.AddListener(OnCast);
            _skill.OnExitEvent.AddListener(OnExit);
        }

        private void OnDestroy()
        {
            _skill.OnCastingEvent.RemoveListener(OnCast);
            _skill.OnExitEvent.RemoveListener(OnExit);
        }

        private void OnCast()
        {
            // Casts during the window do not restart it.
            if(!_wait)
            {
                _skill.CastNoCooldown = true;
                _firstCast = true;
            }
        }

        private void OnExit()
        {
            if(_firstCast)
            {
                _wait = true;
                _firstCast = false;
            }
        }

        private void Update()
        {
            if(_wait)
            {
                _timer += Time.deltaTime;
                // With a duration of 3, the cooldown starts three seconds after the first cast
                // exits.
                if(_timer >= _duration)
                {
                    _timer = 0;
                    _skill.StartCooldown();
                    _wait = false;
                }
            }
        }
    }
}
