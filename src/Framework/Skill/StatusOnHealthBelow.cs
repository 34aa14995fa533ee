/*
 * Polls the parent actor's health each frame. The first time it reaches the threshold fraction or
 * below, it adds the configured statuses once.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
	public class StatusOnHealthBelow : MonoBehaviour
	{
		[SerializeField] [Range(0f, 1f)] private float _threshold;

		[SerializeField] private GameObject[] _statuses;

		private Actor _actor;

		private bool _active;

		private void Awake()
		{
			_actor = GetComponentInParent<Actor>();
		}

		private void OnEnable()
		{
			// Enabling again clears the flag, so the statuses can be added once more.
			_active = false;
		}

		private void Update()
		{
			if (!_active && _actor.Health.CurrentHealthPercentage <= _threshold)
			{
				_active = true;
				_actor.StatusEngine.AddStatuses(gameObject, gameObject.GetInstanceID(), _statuses);
			}
		}
	}
}
