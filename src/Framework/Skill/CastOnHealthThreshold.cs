/*
 * Force-casts a skill each frame while the parent actor's health fraction is at or below a
 * threshold. The skill must be idle, off cooldown and unlocked, and casts stop at an optional use
 * limit that OnEnable clears.
 */
using UnityEngine;
using UnityEngine.Events;
using Framework.Character;
namespace Framework.Skill
{
    public class CastOnHealthThreshold : MonoBehaviour
    {
        [SerializeField]
        [Range(0, 1)]
        private float _percentage;
        /// <summary>
        /// Zero means unlimited.
        /// </summary>
        [SerializeField]
        [Range(0, 100)]
        private int _limitUse = 1;
        [SerializeField]
        private bool _stopWhenOverThreshold;
        [SerializeField]
        private bool _resetWhenAboveThreshold = true;
        [SerializeField]
        private UnityEvent _onCasting;
        [SerializeField]
        private UnityEvent _onStop;

        [SerializeField]
        private BaseSkill _skill;
        private Actor _actor;
        private int _useCount;

        private void OnEnable()
        {
            _useCount = 0;
        }

        private void Awake()
        {
            _actor = GetComponentInParent<Actor>();
            // Falls back to a sibling skill component when none is assigned.
            if (_skill == null) _skill = GetComponent<BaseSkill>();
            _skill.AutoCast = true;
        }

        private void Update()
        {
            // With a threshold of 0.3 and a limit of 1, one cast happens at 25% health. Rising
            // above 30% resets the count when reset is on, so the next drop allows another cast.
            if (_actor.Health.CurrentHealthPercentage <= _percentage)
            {
                if(!_skill.IsExecuting && !_skill.IsCooldowning && !_skill.IsLocked)
                {
                    if (_limitUse > 0)
                    {
                        if (_useCount >= _limitUse) return;
                        // The event fires before the cast is requested.
                        _onCasting.Invoke();
                        _useCount++;
                        _actor.SkillEngine.ForceCastSkillById(_skill.Id);
                    }
                    else
                    {
                        _onCasting.Invoke();
                        _actor.SkillEngine.ForceCastSkillById(_skill.Id);
                    }
                }
            }
            else if (_resetWhenAboveThreshold)
            {
                _useCount = 0;
            }
        }        
    }
}
