/*
 * Base for the scorers whose GetScore results BaseSkill.Favour adds to a skill's base favour; each
 * subclass returns the serialized Score when its condition holds.
 */
using UnityEngine;

namespace Framework.Skill
{
    public abstract class BaseSkillScore : MonoBehaviour
    {
        [SerializeField]
        private float _score;

        protected float Score
        {
            get
            {
                return _score;
            }
        }

        public abstract float GetScore();
    }
}
