/*
 * Scores a skill's favour by the average health fraction of the in-sight allies of a serialized
 * TargetFinder. It returns Score when that average is at or below the threshold.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class LowHealthTeamate : BaseSkillScore
    {
        [SerializeField]
        private TargetFinder _targetFinder;
        [SerializeField, Range(0, 1)]
        private float _healthThreshold;

        public override float GetScore()
        {
            float total = 0;

            foreach (var actor in _targetFinder.InSightAllies)
            {
                if (actor != null)
                {
                    if (actor.Health != null)
                    {
                        total += actor.Health.CurrentHealthPercentage;
                    }
                }
            }

            // Allies at 0.2 and 0.6 average 0.4, so a threshold of 0.5 returns Score.
            total /= _targetFinder.InSightAllies.Count;

            if (total <= _healthThreshold)
            {
                return Score;
            }

            return 0;
        }
    }
}
