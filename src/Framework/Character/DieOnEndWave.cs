/*
 * Sets this object's health to zero on every "endwave" message received while it is enabled; an
 * object without an IHealth component ignores the message.
 */
using UnityEngine;
using TelraNor.EventSystem;
using System.Collections.Generic;

namespace Framework.Character
{
	public class DieOnEndWave : MonoBehaviour
	{
		private IHealth _health;
		private void OnEnable()
		{
			Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
		}

		private void Awake()
		{
			_health = GetComponent <IHealth>();
		}

		private void OnEndWave(List<GameObject> heroes)
		{
			if (_health != null) _health.CurrentHealth = 0f;
		}
	}
}
