/*
 * An item action that, once applied, applies its nested actions to the same actor again every
 * _period seconds of frame time.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Item
{
	public class PeriodicalMultiActionItem : BaseItemAction
	{
        [SerializeField]
        private float _period;
        [SerializeField]
		private BaseItemAction[] _actions;

        private float _timer;
        private Actor _actor;

        public override void Apply(Actor actor)
        {
            _actor = actor;
            // Applying again restarts the countdown, so the first nested run comes a full period
            // later.
            _timer = 0;
        }

        private void Update()
        {
            if (_actor != null)
            {
                _timer += Time.deltaTime;
                if (_timer >= _period)
                {
                    // The timer is set back to zero rather than reduced by the period, so time
                    // left over in that frame is dropped.
                    _timer = 0f;
                    for (int i = 0; i < _actions.Length; i++)
                    {
                        BaseItemAction action = _actions[i];
                        action.Apply(_actor);
                    }
                }
            }
        }
    }
}
