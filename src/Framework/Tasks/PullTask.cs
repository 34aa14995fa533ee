/*
 * Pulls enemies in sight toward _pullPoint when they are within _radius of it and inside the angle
 * window from its facing. With no _animation the pull starts at once; otherwise it waits for the
 * named Spine event during that animation. The task completes when the animation ends.
 */
using Framework.Character;
using TelraNor.Inspector;
using TelraNor.Util;
using System;
using UnityEngine;

namespace Framework.Tasks
{
	public class PullTask : SkillTask
	{
		[SerializeField]
		private string _animation;

		[SerializeField]
		private string _eventName;

		[SerializeField]
		private Transform _pullPoint;

		[SerializeField]
		[Range(0f, 1000f)]
		private float _pullSpeed = 100f;

		[SerializeField]
		private float _radius;

		[SerializeField]
		private int _targetNumber = 10;

		[SerializeField]
		[Header("Angle from -180 to 180 degrees")]
		private float _angleMin;

		[SerializeField]
		private float _angleMax;

		private Spine.EventData _eventData;

		private bool _pull;

		public override void UnityStart()
		{
			base.UnityStart();
			// The event handler is subscribed only when an event name is set.
			if (_eventName.IsNotEmpty())
			{
				_eventData = base.Caster.AnimationEngine.FindEvent(_eventName);
				base.Caster.AnimationEngine.SubcribeEvent((Spine.AnimationState.TrackEntryEventDelegate)OnAttack);
			}
		}

		public override void Begin()
		{
			base.Begin();
			if (_animation.IsNotEmpty())
			{
				_pull = false;
			}
			else
			{
				_pull = true;
			}
		}

		public override void Run()
		{
			base.Run();
			// Setting IsCompleted does not return, so the pull below still runs in this frame.
			if (_animation.IsNotEmpty() && base.Caster.AnimationEngine.EnsureSetAnimation(_animation, false) && base.Caster.AnimationEngine.IsCurrentAnimationComplete)
			{
				base.IsCompleted = true;
			}
			// Once triggered, the pull is reapplied every frame to each enemy that qualifies.
			if (_pull)
			{
				foreach (Actor inSightEnemy in base.Caster.TargetFinder.InSightEnemy)
				{
					if (!(inSightEnemy != null) || !(inSightEnemy != null))
					{
						continue;
					}
					// Squared distance avoids a square root; a radius of 3 is compared as 9.
					float num = Vector3.SqrMagnitude(inSightEnemy.CachedTransform.position - _pullPoint.position);
					if (!(num > _radius * _radius))
					{
						// The facing vector is _pullPoint's right flipped by the caster's
						// direction sign, so the window turns with the caster.
						float num2 = Vector3.Angle(base.Caster.MovementEngine.DirectionSign * _pullPoint.right, inSightEnemy.CachedTransform.position - _pullPoint.position);
						if (_angleMin <= num2 && num2 <= _angleMax)
						{
							inSightEnemy.MovementEngine.MoveTo(_pullPoint.position, _pullSpeed);
						}
					}
				}
			}
		}

		private void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			if (IsRunning && _eventData == e.data && base.Caster.AnimationEngine.IsPlaying(_animation))
			{
				_pull = true;
			}
		}
	}
}
