/*
 * Sets a task's Ignore flag while a chosen status type is on one object. While enabled it listens
 * for the "ast" and "rst" messages. It sets Ignore when a matching status is added and clears it
 * when one is removed, matching the listener's instance id and the exact status type.
 */
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
	public class IgnoreTaskOnStatus : MonoBehaviour
	{
		[SerializeField] [ClassExtends(typeof (BaseStatus))]
		private ClassTypeReference _statusType;

		[SerializeField] private Task _task;

		[SerializeField] private GameObject _listener;

		private void OnEnable()
		{
			Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
			Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
			Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
		}

		private void OnAddStatus(GameObject go, BaseStatus status)
		{
			// Exact type equality means subclasses of the chosen status do not count.
			if (go.GetInstanceID() != _listener.GetInstanceID() || status.GetType() != _statusType.Type)
			{
				return;
			}
			_task.Ignore = true;
		}

		private void OnRemoveStatus(GameObject go, BaseStatus status)
		{
			if (go.GetInstanceID() != _listener.GetInstanceID() || status.GetType() != _statusType.Type)
			{
				return;
			}
			_task.Ignore = false;
		}
	}
}
