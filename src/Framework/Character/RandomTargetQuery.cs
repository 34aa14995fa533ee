/*
 * Picks a random enemy and keeps it until the change cooldown elapses. It can also switch to
 * whoever hits this object, at most once per hit cooldown. Tick drives both timers, so changes
 * happen only if it is called each frame.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Character
{
	public class RandomTargetQuery : MonoBehaviour, ITargetQuery 
	{
		[SerializeField]
		[Range (0, 20)]
		private float _changeTargetCooldown;

		[SerializeField]
		[Range (0, 20)]
		private float _changeOnHitCooldown = 3f;

		private Actor _currentTarget;
		private float _timer;
		private float _hitTimer;

		private bool _change;
		private bool _canChangeOnHit;

		public RandomTargetQuery ()
		{
		}

		#region ITargetQuery implementation

		public void Initialize (Actor actor)
		{
			Messenger.AddListener<Actor, int, int> ("hit", OnHit);
		}

		private void OnDestroy ()
		{
			Messenger.RemoveListener<Actor, int, int> ("hit", OnHit);
		}

		private void Start ()
		{
			_change = true;
			_canChangeOnHit = true;
		}

		private void OnHit (Actor attacker, int targetId, int skillId)
		{
			// Only hits whose target ID matches this game object are taken.
			if (targetId != gameObject.GetInstanceID () || !_canChangeOnHit) {
				return;
			}

			_currentTarget = attacker;
			_canChangeOnHit = false;
		}

		public Actor GetTarget (List<Actor> targets)
		{
			if (targets.Count == 0) {
				return null;
			}

			if (!_change) {
				return _currentTarget;
			}

			_change = false;
			// Random.Range with integer bounds excludes the maximum, so with 3 targets the index
			// is 0, 1 or 2.
			_currentTarget = targets [Random.Range (0, targets.Count)];
			return _currentTarget;
		}

		public void Tick ()
		{
			_timer += Time.deltaTime;

			if (_timer >= _changeTargetCooldown) {
				_timer = 0f;
				_change = true;
			}

			if (!_canChangeOnHit) {
				_hitTimer += Time.deltaTime;
				if (_hitTimer >= _changeOnHitCooldown) {
					_hitTimer = 0f;
					_canChangeOnHit = true;
				}
			}
		}

		public void ForceUpdateTarget ()
		{
			_timer = 0f;
			_hitTimer = 0f;
			_change = true;
			// A forced update allows a new random pick at once but blocks switching on hit until
			// the hit cooldown runs out again.
			_canChangeOnHit = false;
			_currentTarget = null;
		}

		#endregion
	}
}
