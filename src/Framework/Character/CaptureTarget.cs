/*
 * Holds one Actor captive. Capture disables and hides the actor, pins it at this object's position
 * plus _offset and optionally adds a status to it; Release undoes this and returns the actor to
 * its default state. An "hzero" message carrying this GameObject's own instance ID triggers
 * Release, so the captive is freed when the captor's health hits zero.
 */
using UnityEngine;
using Framework.PathFinding;
using TelraNor.EventSystem;

namespace Framework.Character
{
	public class CaptureTarget : MonoBehaviour
	{
		[SerializeField] private GameObject _status;
		[SerializeField] private Vector3 _offset;
		private Transform _trans;
		private Framework.Status.BaseStatus _statusInstance;
		public Actor Target { get; set; }

		private void OnEnable()
		{
			Messenger.AddListener<int>("hzero", OnHealthZero);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

		private void Awake()
		{
			_trans = transform;
		}

		public void Capture(Actor actor, bool disableGraphic = true)
		{
			// Capturing a different actor frees the previous one first; capturing the same actor
			// again skips Release.
			if (Target != null && Target != actor) Release();
			Target = actor;
			if (_status != null)
			{
				_statusInstance = Target.StatusEngine.AddStatus(gameObject, GetInstanceID(), _status, false);
			}
			if (disableGraphic) actor.SetActiveGraphic(false);
			actor.SetActive(false);
			actor.SetActiveLOS(false);
			Target.CachedTransform.position = _trans.position + _offset;
		}

		public void Release()
		{
			if (Target != null)
			{
				// Clear status
				if (_statusInstance != null) Target.StatusEngine.ClearStatus(_statusInstance, false);
				// Enable actor
				Target.SetActive(true);
				Target.SetActiveGraphic(true);
				Target.SetActiveLOS(true);
				Target.BackToDefaultState();
				Target = null;
				_statusInstance = null;
			}
		}

		private void OnHealthZero(int id)
		{
			if (id != gameObject.GetInstanceID()) return;
			Release();
		}
	}
}
