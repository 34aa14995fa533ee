/*
 * Bone-chain skill that hits enemies in front of the caster, chains the ones that survive and
 * pulls them in. UnityStart finds the Spine "attack" and "attack2" events and subscribes both
 * handlers. Each handler filters by event data, by IsExecuting and by the casting animation still
 * playing. "attack" applies the buff, damages up to _maxTargetNumber enemies within _distance of
 * the pull point and raises OnHitTarget for each hit. It also spawns chains to the survivors, and
 * "attack2" pulls those survivors to the pull point. OnExit unblocks movement, disconnects the
 * chains and clears both lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

using Framework.Character;
using Framework.Damage;

namespace Framework.Skill
{
	public class BoneChain: BaseSkill
	{
		[SerializeField]
		private GameObject _buff;

		[SerializeField]
		private GameObject _startEffect;

		[SerializeField]
		private GameObject _chainEffect;

		[SerializeField]
		private GameObject _impactEffect;

		[SerializeField, Range(1, 10)]
		private int _maxTargetNumber;

		[SerializeField, Range(0f, 10f)]
		private float _distance;

		[SerializeField]
		private Transform _pullPoint;

		[SerializeField]
		private Transform _effectPoint;

		[SerializeField]
		private DamageDealer _damageDealer;

		/// <summary>
		/// These lists are sized to the target cap. They are filled on the "attack" event and
		/// emptied in OnExit.
		/// </summary>
		private List<Actor> _targets;
		private List<Chains> _chains;
		private EventData _attackEventData;
		private EventData _endEventData;

		public delegate void HitTarget();

		/// <summary>
		/// Raised once for every enemy hit, including enemies the hit kills. IronWill subscribes to
		/// it.
		/// </summary>
		public event HitTarget OnHitTarget;

		public override void UnityAwake()
		{
			base.UnityAwake();
			_targets = new List<Actor>(_maxTargetNumber);
			_chains = new List<Chains>(_maxTargetNumber);
		}

		public override void UnityStart()
		{
			base.UnityStart();
			_attackEventData = Caster.AnimationEngine.FindEvent("attack");
		_endEventData = Caster.AnimationEngine.FindEvent("attack2");

			if (_attackEventData != null)
			{
				Caster.AnimationEngine.SubcribeEvent(OnStartAttack);
			}

			if (_endEventData != null)
		{
			Caster.AnimationEngine.SubcribeEvent(OnEndAttack);
		}
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			Caster.MovementEngine.BlockMovement = true;
		}

		/// <summary>
		/// Chains are disconnected before the list is cleared, so no chain visual stays connected
		/// after the skill ends.
		/// </summary>
		protected override void OnExit()
		{
			base.OnExit();
			Caster.MovementEngine.BlockMovement = false;
			_startEffect.SetActive(false);
			Caster.AnimationEngine.ChangeAnimation("idle", true);
			_targets.Clear();
			for (int i = 0; i < _chains.Count; i++)
			{
				Chains chain = _chains[i];
				if(chain != null)
					chain.Disconnect();
		}
			_chains.Clear();
	}

	/// <summary>
	/// Execution ends once EnsureSetAnimation returns true for the casting animation and that
	/// animation has completed.
	/// </summary>
	protected override void OnExecuting()
	{
		base.OnExecuting();
		if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
		{
			IsExecuting = false;
		}
	}

	private	void OnStartAttack(TrackEntry trackEntry, Spine.Event e)
	{
		if (!IsExecuting)
			return;

		if (_attackEventData != e.data)
			return;

		if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
			return;

			if (_buff != null)
				Caster.StatusEngine.AddStatus(Caster.gameObject, gameObject.GetInstanceID(), _buff, true);

		_startEffect.SetActive(true);
			int count = 0;
			List<Actor> enemies = Caster.TargetFinder.InSightEnemy;
			for (int i = 0; i < enemies.Count; i++)
		{
				Actor target = enemies[i];
				if (target != null)
			{
					if (Caster.IsInAngle(target, -90f, 90f))
					{
						
						// Squared distances are compared to avoid a square root: a _distance of 3
						// accepts targets up to a squared distance of 9.
						float distance = Vector3.SqrMagnitude(target.CachedTransform.position - _pullPoint.position);
						if (distance <= _distance * _distance)
					{
							count++;
							bool isDead = false;
							_damageDealer.DealDamage(Caster, target, Id, out isDead);
							PoolFactory.Spawn(_impactEffect, target.CenterPosition, Quaternion.identity);
							if (OnHitTarget != null)
								OnHitTarget();
							// Only survivors get a chain and are added to the pull list, so killed
							// targets are never moved.
							if (!isDead)
						{
								_targets.Add(target);
								Chains chain = PoolFactory.Spawn<Chains>(_chainEffect, Vector3.zero, Quaternion.identity);
								chain.Connect(_effectPoint, target.CenterTransform);
						_chains.Add(chain);
					}
				}
					}
				}
				// The count includes kills, so with a cap of 3 the loop stops after three hits
				// even if some of those targets died.
				if (count == _maxTargetNumber)
					break;
			}
		}

		private	void OnEndAttack(TrackEntry trackEntry, Spine.Event e)
	{
		if (!IsExecuting)
			return;

		if (_endEventData != e.data)
			return;

		if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
			return;

		for (int i = 0; i < _targets.Count; i++)
		{
				Actor target = _targets[i];
				if (target != null)
			{
					// Each chained target is tweened to the pull point over 0.1 seconds.
					target.MovementEngine.ForceMoveTweening(_pullPoint.position, 0.1f, null, true, true);
			}
		}
	}
}
}
