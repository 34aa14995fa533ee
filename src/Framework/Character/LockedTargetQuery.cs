/*
 * Keeps one enemy until it is gone. A new one is chosen only when there is none, or when the
 * current one is inactive or dead. The choice is the first active in-sight enemy within the
 * radius, in list order rather than the nearest.
 */
using System.Collections.Generic;
using TelraNor.Util;
using Framework.Character;
using UnityEngine;

namespace Framework.Character
{
	public class LockedTargetQuery : MonoBehaviour, ITargetQuery 
	{
		[SerializeField]
		[Range (0, 30)]
		private float _radius = 20f;

		private Actor _actor;
		private Actor _currentTarget;

		private bool _change;


		public LockedTargetQuery ()
		{
		}

		#region ITargetQuery implementation

		public void Initialize (Actor actor)
		{
			_actor = actor;
		}

		public Actor GetTarget (List<Actor> targets)
		{
			var hasChangeTarget = _currentTarget == null || (_currentTarget != null && (!_currentTarget.gameObject.activeInHierarchy || _currentTarget.Die));
			if (hasChangeTarget) {
				_currentTarget = QueryInRadius ();
			}
			return _currentTarget;
		}

		private Actor QueryInRadius ()
		{
			var targets = _actor.TargetFinder.InSightEnemy;
			foreach (var target in targets) {				
				if (target != null && target.gameObject.activeInHierarchy) {
					// Compares squared distances to avoid a square root: with radius 20, an enemy
					// at squared distance 400 or less qualifies.
					var sqr = Vector3.SqrMagnitude (target.CachedTransform.position - _actor.CachedTransform.position);
					if (sqr <= _radius * _radius) {
						return target;
					}
				}
			}

			return null;
		}

		public void Tick ()
		{
		}

		public void ForceUpdateTarget ()
		{
			_currentTarget = QueryInRadius ();
		}

		#endregion
	}
}
