/*
 * Adds Score to a skill's favour while this object stands inside a negative area reported by
 * AreaManager, and 0 otherwise.
 */
using Framework.PathFinding;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class InsideNegativeArea : BaseSkillScore
    {
        private Transform _trans;

        /// <summary>
        /// Caches the transform for GetScore.
        /// </summary>
        void Awake()
        {
            _trans = transform;
        }

        public override float GetScore()
        {
            if (AreaManager.Instance.InsideNegativeArea(_trans.position))
                return Score;

            return 0;
        }
    }
}
