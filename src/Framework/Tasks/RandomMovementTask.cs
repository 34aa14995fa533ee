/*
 * Walks the caster to a random destination, taken from the whole movement bound or from
 * _localBound around the caster, then idles there for _standingDuration before completing. Begin
 * picks and checks the destination, and Run switches between moving and standing. End and
 * Interrupt both restore the looping idle animation.
 */
using Framework.Character;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks
{
	public class RandomMovementTask : SkillTask
	{
		[SerializeField]
		private Bound2D _localBound;

		[SerializeField]
		private string _runAnimation = "run";

		[SerializeField]
		private string _idleAnimation = "idle";

		[SerializeField]
		private bool _global = true;

		[SerializeField]
		private float _standingDuration = 1f;

		private Vector3 _destination = Vector3.zero;

		private bool _reachTarget;

		private float _standingTimer;

		public override void Begin()
		{
			base.Begin();
			Vector3 vector = Vector3.zero;
			if (_global)
			{
				vector = MathUtils.RandomPointInBound2D(base.Caster.MovementEngine.MovementBound);
			}
			else
			{
				// Local points are offsets from the caster, so its position is added before the
				// point is clamped.
				vector = MathUtils.RandomPointInBound2D(_localBound) + base.Caster.CachedTransform.position;
			}
			_destination = MathUtils.Bound2D(vector, base.Caster.MovementEngine.MovementBound, 1f, -1f, 1f, -1f);
			// When the movement engine rejects the destination, the caster keeps its position and
			// the task completes at once.
			if (!base.Caster.MovementEngine.CheckingPositionAvailable(_destination))
			{
				_destination = base.Caster.CachedTransform.position;
				base.IsCompleted = true;
			}
			_destination.z = 0f;
			_reachTarget = false;
			_standingTimer = 0f;
		}

		public override void End()
		{
			base.End();
			base.Caster.AnimationEngine.EnsureSetAnimation(_idleAnimation, loop: true);
		}

		public override void Interrupt()
		{
			base.Interrupt();
			base.Caster.AnimationEngine.EnsureSetAnimation(_idleAnimation, loop: true);
		}

		public override void Run()
		{
			base.Run();
			if (!_reachTarget)
			{
				base.Caster.AnimationEngine.EnsureSetAnimation(_runAnimation, loop: true);
				base.Caster.MovementEngine.MoveTo(_destination);
				// Arrival uses a 0.0001 tolerance rather than exact equality, then switches to
				// idle and starts the standing timer.
				if (base.Caster.CachedTransform.position.Compare(_destination, 0.0001))
				{
					base.Caster.AnimationEngine.EnsureSetAnimation(_idleAnimation, loop: true);
					_reachTarget = true;
				}
			}
			else
			{
				_standingTimer += Time.deltaTime;
				// For example, a 1 second duration at 60 frames per second completes about 60
				// frames after arrival.
				if (_standingTimer >= _standingDuration)
				{
					_standingTimer = 0f;
					_reachTarget = false;
					base.IsCompleted = true;
				}
			}
		}
	}
}
