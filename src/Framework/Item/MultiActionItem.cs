/*
 * Applies each configured item action to the owning actor once, when the item begins; End and
 * Execute do nothing.
 */
using UnityEngine;

namespace Framework.Item
{
	public class MultiActionItem : BaseItem
	{
		[SerializeField]
		private BaseItemAction[] _actions;

		public override void Begin()
		{
			for (int i = 0; i < _actions.Length; i++)
			{
				BaseItemAction action = _actions[i];
				action.Apply(Actor);
			}
		}

		public override void End()
		{
		}

		public override void Execute()
		{
		}
	}
}
