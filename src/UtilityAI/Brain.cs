/*
 * A utility AI's options: each pairs an action with the scorers that rate it. Select scores every
 * option against the context (the sum of its scorers) and returns the action of the best one; the
 * first option wins a tie, and options scoring under the threshold are never chosen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityAI
{
    public class Brain : ScriptableObject
    {
        [System.Serializable]
        public class Option
        {
            [SerializeField]
            private Action _action;

            [SerializeField]
            private ContextualScorer[] _scorers;

            public Option()
            {
            }

            public Option(Action action, params ContextualScorer[] scorers)
            {
                _action = action;
                _scorers = scorers;
            }

            public Action Action
            {
                get { return _action; }
            }

            public float Score(IContext context)
            {
                float score = 0f;
                if (_scorers != null)
                {
                    for (int i = 0; i < _scorers.Length; i++)
                    {
                        if (_scorers[i] != null)
                        {
                            score += _scorers[i].Score(context);
                        }
                    }
                }
                return score;
            }
        }

        [SerializeField]
        private List<Option> _options = new List<Option>();

        [SerializeField]
        private float _threshold;

        public List<Option> Options
        {
            get
            {
                if (_options == null)
                {
                    _options = new List<Option>();
                }
                return _options;
            }
        }

        public Action Select(IContext context)
        {
            Action best = null;
            float bestScore = float.MinValue;
            List<Option> options = Options;
            for (int i = 0; i < options.Count; i++)
            {
                Option option = options[i];
                if (option == null || option.Action == null)
                {
                    continue;
                }
                float score = option.Score(context);
                if (score >= _threshold && score > bestScore)
                {
                    bestScore = score;
                    best = option.Action;
                }
            }
            return best;
        }
    }
}
