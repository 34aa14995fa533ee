/*
 * Adds all configured status prefabs to the owning actor when the item begins, with this item's
 * object and instance id as their source.
 */
using UnityEngine;

namespace Framework.Item
{
	public class StatusItem : BaseItem
	{
		[SerializeField]
		private GameObject[] _statusPrefabs;

		public override void Begin()
		{
			Actor.StatusEngine.AddStatuses(gameObject, gameObject.GetInstanceID(), _statusPrefabs);
		}

		public override void End()
		{
		}

		public override void Execute()
		{
		}
	}
}
