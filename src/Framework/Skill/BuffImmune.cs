/*
 * Skill that gives one visible ally, other than the caster, an immunity status against physical or
 * magical damage, choosing whichever immunity the ally lacks. Only one ally is held, in
 * _currentAlly, and while it is set casting ends at once. The "hzero" message empties that slot
 * when the ally dies, and strips this caster's statuses from the ally when the caster dies.
 */
using UnityEngine;
using TelraNor.Inspector;
using Framework.Status;
using TelraNor.Util;
using Framework.Character;
using TelraNor.AI;
using TelraNor.EventSystem;

namespace Framework.Skill
{
	public class BuffImmune : BaseSkill
	{
		[SerializeField] private GameObject _immunePhysicsDamage;
		[SerializeField] private GameObject _immuneMagicDamage;
		private Actor _currentAlly;

		public override void UnityEnable()
		{
			base.UnityEnable();
			Messenger.AddListener<int>("hzero", OnHealthZero);
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			Caster.MovementEngine.BlockMovement = true;
			// Casting ends at once when an ally is already buffed or none qualifies; otherwise
			// OnExecuting plays the cast animation to its end.
			if (_currentAlly == null)
			{
				Actor ally = FoundBuffableAlly();
				if (ally != null) _currentAlly = ally;
				else IsExecuting = false;
			}
			else IsExecuting = false;
		}

		protected override void OnExit()
		{
			base.OnExit();
			Caster.MovementEngine.BlockMovement = false;
			Caster.BackToDefaultState();
		}

		protected override void OnExecuting()
		{
			base.OnExecuting();
			if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false))
			{
				if (Caster.AnimationEngine.IsCurrentAnimationComplete) IsExecuting = false;
			}
		}

		/// <summary>
		/// Returns the first in-sight ally missing at least one immunity, with the buff already
		/// applied; allies holding both are skipped, and an ally holding neither gets one of the
		/// two with even odds.
		/// </summary>
		private Actor FoundBuffableAlly()
		{
			foreach (Actor actor in Caster.TargetFinder.InSightAllies)
			{
				if (actor != Caster)
				{
					bool hasImmunePhysicsDamage = actor.StatusEngine.HasStatus <ImmunePhysicalDamage>();
					bool hasImmuneMagicDamage = actor.StatusEngine.HasStatus <ImmuneMagicalDamage>();
					if (hasImmunePhysicsDamage && hasImmuneMagicDamage) continue;
					if (hasImmunePhysicsDamage && !hasImmuneMagicDamage)
					{
						// The status is keyed by the caster's GameObject instance ID, so
						// OnHealthZero can clear it with ClearStatuses when the caster dies.
						actor.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _immuneMagicDamage, false);
					}
					else if (!hasImmunePhysicsDamage && hasImmuneMagicDamage)
					{
						actor.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _immunePhysicsDamage, false);
					}
					else
					{
						actor.StatusEngine.AddStatus
							(Caster.gameObject, Caster.gameObject.GetInstanceID(),
							MathUtils.RandomBoolean(0.5f) ? _immunePhysicsDamage : _immuneMagicDamage, false);
					}
					return actor;
				}
			}
			return null;
		}

		private void OnHealthZero(int id)
		{
			if (_currentAlly == null) return;
			if (id == _currentAlly.gameObject.GetInstanceID()) _currentAlly = null;
			else if (id == Caster.gameObject.GetInstanceID()) _currentAlly.StatusEngine.ClearStatuses(Caster.gameObject.GetInstanceID(), false);
		}
	}
}
