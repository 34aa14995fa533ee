/*
 * Gives an actor its enemy and ally lists from the global finder. Each tick, while AI is on and
 * updating is enabled, it asks its ITargetQuery component to pick the current enemy from the
 * enemies in sight. Initialize must run first, since it stores the actor and finds the query.
 * Without a query, the target stays null.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Status;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UtilityAI;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
	public class TargetFinder : MonoBehaviour, ITargetFinder 
	{
		[SerializeField]
		[Range (0, 5)]
		private float _scanEnemyInRangePeriod = 0.2f;

		private Actor _actor;
		private ITargetQuery _targetQuery;

		private float _scanEnemyInRangeTimer = 0f;

		private Actor _currentTargetEnemy;
		private bool _isUpdatingTargetEnemy = true;
	
		public TargetFinder ()
		{
		}

		#region ITargetFinder implementation

		public bool HasEnemyInSight {
			get {
				if (InSightEnemy == null) {
					return false;
				}
                return InSightEnemy.Count > 0;
			}
		}

		public bool HasAllyInSight {
			get {
				return InSightAllies.Count > 0;
			}
		}

		public bool IsUpdatingTargetEnemy {
			get {
				return _isUpdatingTargetEnemy;
			}
			set {
				_isUpdatingTargetEnemy = value;
			}
		}

		public List<Actor> InSightEnemy {
			get {
				// Two-team rule: team 0 reads team 1 and team 1 reads team 0.
				return GlobalTargetFinder.Instance.GetTeamActors (1 - _actor.TeamId);
			}
		}

		public List<Actor> InSightAllies {
			get {
				return GlobalTargetFinder.Instance.GetTeamActors (_actor.TeamId);
			}
		}

		public Actor CurrentTargetEnemy {
			get {
				return _currentTargetEnemy;
			}
			set {
				_currentTargetEnemy = value;
			}
		}

		public int NumberOfEnemyInSight {
			get {
				return InSightEnemy.Count;
			}
		}

		public void Initialize (Actor actor)
		{
			_actor = actor;
			_targetQuery = GetComponent<ITargetQuery> ();
			if (_targetQuery != null) {
				_targetQuery.Initialize (actor);
			}
		}

		public void Tick ()
		{
			if (_actor.EnableAI && IsUpdatingTargetEnemy) {
				if (_targetQuery != null) {
					// The query ticks before UpdateTarget, so cooldowns that finish this frame
					// already affect the pick.
					_targetQuery.Tick ();
				}

				_scanEnemyInRangeTimer += Time.deltaTime;

				UpdateTarget ();

	            if (_scanEnemyInRangeTimer >= _scanEnemyInRangePeriod)
	            {
					_scanEnemyInRangeTimer = 0f;
	            }

				// A dead target makes the query choose again; the new choice is read by
				// UpdateTarget on the next tick.
				if (_currentTargetEnemy != null && _currentTargetEnemy.Die && _targetQuery != null) {
					_targetQuery.ForceUpdateTarget ();
				}
			}
		}

		public void UpdateTarget ()
		{
			if (HasEnemyInSight && _targetQuery != null) {
				_currentTargetEnemy = _targetQuery.GetTarget (InSightEnemy);
			} else {
				// With no enemies in sight or no query, the target is cleared rather than kept.
				_currentTargetEnemy = null;
			}
		}

		public void ForceUpdateTarget ()
		{
			if (_targetQuery != null) {
				_targetQuery.ForceUpdateTarget ();
			}
		}

		public void Reset ()
		{
			_currentTargetEnemy = null;
		}

		#endregion

	}
}
