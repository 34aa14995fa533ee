/*
 * Per-actor hit counter used by SnowManAttack; it resets to zero on every "endwave" message and
 * whenever the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.EventSystem;

namespace Framework.Tasks
{
	public class AttackCounter : MonoBehaviour
	{
		public int Count { get; set; }

		private void OnEnable()
		{
			Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
		}

		private void OnDisable()
		{
			Reset();
			Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
		}

		public void IncreaseCount()
		{
			Count += 1;
		}

		public void Reset()
		{
			Count = 0;
		}

		private void OnEndWave(List<GameObject> heroes)
		{
			Reset();
		}
	}
}
