/*
 * On start, gives the assigned actor each item id in _ids through the item manager singleton, in
 * array order.
 */
using TelraNor.Util;
using Framework.Character;
using UnityEngine;

namespace Framework.Item
{
	public class TestRelic : MonoBehaviour
	{
		[SerializeField]
		private Actor _actor;
		[SerializeField]
		private int[] _ids;

		private void Start()
		{
			for (int i = 0; i < _ids.Length; i++)
			{
				SingletonMonoBehaviour<ItemManager>.Instance.AddItem(_actor, _ids[i]);
			}
		}
	}
}
