/*
 * Pushes enemies in sight away from _pushPoint, along the line from the point to each enemy, when
 * they fall inside the angle window from its facing and within _radius. The push starts at once
 * when there is no _animation, and otherwise at the named Spine event during that animation. The
 * task completes when that animation finishes, and until then enemies are pushed every frame.
 */
using Framework.Character;
using TelraNor.Inspector;
using TelraNor.Util;
using System;
using UnityEngine;

namespace Framework.Tasks
{
	public class PushBack : SkillTask
	{
		[SerializeField]
		private string _animation;

		[SerializeField]
		private string _eventName;

		[SerializeField]
		private Transform _pushPoint;

		[SerializeField]
		[Range(0f, 1000f)]
		private float _pushSpeed = 100f;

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

		private bool _push;

		public override void UnityStart()
		{
			base.UnityStart();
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
				_push = false;
			}
			else
			{
				_push = true;
			}
		}

		public override void Run()
		{
			base.Run();
			IAnimationEngine animationEngine = base.Caster.AnimationEngine;
			if (_animation.IsNotEmpty() && animationEngine.EnsureSetAnimation(_animation, loop: false) && animationEngine.IsCurrentAnimationComplete)
			{
				base.IsCompleted = true;
			}
			if (_push)
			{
				foreach (Actor inSightEnemy in base.Caster.TargetFinder.InSightEnemy)
				{
					float num = Vector3.Angle(base.Caster.MovementEngine.DirectionSign * _pushPoint.right, inSightEnemy.CachedTransform.position - _pushPoint.position);
					// A _radius of zero or less removes the distance limit, so only the angle
					// decides.
					if (_angleMin <= num && num <= _angleMax && (_radius <= 0f || Vector3.Distance(inSightEnemy.CachedTransform.position, _pushPoint.position) <= _radius))
					{
						Vector3 direction = inSightEnemy.CachedTransform.position - _pushPoint.position;
						// Movement blocking is cleared first so the push can move the enemy.
						inSightEnemy.MovementEngine.BlockMovement = false;
						inSightEnemy.MovementEngine.MoveDirection(direction, _pushSpeed);
					}
				}
			}
		}

		private void OnAttack(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			// Arms the push only for this task's event while its animation plays; from then on Run
			// pushes every frame.
			if (IsRunning && _eventData == e.data && base.Caster.AnimationEngine.IsPlaying(_animation))
			{
				_push = true;
			}
		}
	}
}
