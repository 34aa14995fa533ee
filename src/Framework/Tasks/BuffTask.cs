/*
 * Applies a set of statuses either to the caster or to nearby in-sight enemies or allies. Targets
 * can be limited by radius and optionally by tag, and the task completes within Begin. Buffed
 * targets are remembered so that when the caster's health reaches zero, the statuses this task
 * added are cleared from them. That clearing is driven by the "hzero" message, subscribed in
 * UnityAwake and removed in OnDestroy.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.Util;
using Framework.Character;
using Framework.Status;

namespace Framework.Tasks
{
	public class BuffTask : SkillTask, IBuffDuration
	{
		[SerializeField]
		private GameObject _effect;
		[SerializeField]
		private bool _selfBuff;
		[SerializeField]
		[HideConditional("_selfBuff", false)]
		private bool _targetEnemy;
		[SerializeField]
		private float _radius;
		[SerializeField]
		private bool _usingTagFilter;
		[SerializeField]
		[Tag]
		private string _tag;
		[SerializeField]
		private GameObject[] _statuses;
		[SerializeField]
		[HideConditional("_selfBuff", false)]
		private int _targetNumber = 1;

		/// <summary>
		/// Created only when not self-buffing; OnHealthZero returns before reading it in self-buff
		/// mode.
		/// </summary>
		private List<Actor> _buffedTargets;

		public GameObject[] Statuses { get { return _statuses; } }

		public override void UnityAwake()
		{
			base.UnityAwake();
			Messenger.AddListener<int>("hzero", OnHealthZero);

			if (!_selfBuff)
			{
				_buffedTargets = new List<Actor>(_targetNumber);
			}
		}

		public override void Begin()
		{
			base.Begin();

			if (_effect != null)
			{
				PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
			}

			if (_selfBuff)
			{
				Caster.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
			}
			else
			{
				//	Remove last time buffed status
				_buffedTargets.Clear();

				//	Finding and buffing targets
				List<Actor> targets = _targetEnemy ? Caster.TargetFinder.InSightEnemy : Caster.TargetFinder.InSightAllies;

				for (int i = targets.Count - 1; i >= 0; i--)
				{
					Actor target = targets[i];
					if (target != null)
					{
						float sqrDistance = Vector3.SqrMagnitude(Caster.CachedTransform.position - target.CachedTransform.position);
						// Compared squared: radius 3 admits targets up to squared distance 9.
						if (sqrDistance > _radius * _radius)
						{
							continue;
						}

						if (_usingTagFilter)
						{
							if (target.CompareTag(_tag))
							{
								// The task's instance id is passed as the status source, which
								// ClearStatuses later matches.
								target.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
								_buffedTargets.Add(target);
							}
						}
						else
						{
							target.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
							_buffedTargets.Add(target);
						}
					}
				}
			}	

			IsCompleted = true;
		}

		/// <summary>
		/// Scales the Duration of the BaseStatus on each status object; percentage 0.5 turns 4 into
		/// 6, and a second call turns it into 9.
		/// </summary>
		public void BuffDuration(float percentage)
		{
			for (int i = 0; i < _statuses.Length; ++i)
			{
				BaseStatus status = _statuses[i].GetComponent<BaseStatus>();
				status.Duration += status.Duration * percentage;
			}
		}

		private void OnHealthZero(int id)
		{
			// Reacts only to the caster's own health reaching zero.
			if (Caster == null || id != Caster.gameObject.GetInstanceID() || _selfBuff)
			{
				return;
			}

			for (int i = 0; i < _buffedTargets.Count; i++)
			{
				Actor target = _buffedTargets[i];
				if (target != null)
				{
					target.StatusEngine.ClearStatuses(gameObject.GetInstanceID());
				}
			}
		}

		private void OnDestroy()
		{
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

	}
}
