/*
 * Scores one aspect of a context (an enemy in sight, the health left, ...). Subclasses return the
 * raw score; Score scales it by the scorer's weight. A brain option scores the sum of its scorers.
 */
using UnityEngine;

namespace UtilityAI
{
    public abstract class ContextualScorer : ScriptableObject
    {
        [SerializeField]
        private float _weight = 1f;

        public float Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public float Score(IContext context)
        {
            return RawScore(context) * _weight;
        }

        protected abstract float RawScore(IContext context);
    }
}
