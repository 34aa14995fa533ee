/*
 * Makes the caster stand still for a duration. Begin stops and blocks movement and puts the caster
 * in its empty state. Run keeps the standing animation looping and advances the timer only once
 * the animation is set and reports its current loop complete. End unblocks movement unless a
 * blocking status remains, then returns the caster to its default state.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Inspector;
using Framework.Character;
using Framework.Status;

namespace Framework.Tasks
{
	public class ActorStandingTask : SkillTask
	{
		[SerializeField]
		[Range(0, 10)]
		private float _duration;
		[SerializeField]
		private string _animation = "idle";

		private float _timer;

		public override void Begin()
		{
			base.Begin();

			_timer = 0f;

			Caster.MovementEngine.IsMoving = false;
			Caster.MovementEngine.BlockMovement = true;

			Caster.ChangeToEmptyState();
		}

		public override void End()
		{
			base.End();

			if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
			{
				Caster.MovementEngine.BlockMovement = false;
			}

			Caster.BackToDefaultState();
		}

		public override void Run()
		{
			base.Run();
			if (Caster.AnimationEngine.EnsureSetAnimation(_animation, true) && Caster.AnimationEngine.IsCurrentAnimationComplete)
			{
				// Time only accrues on frames where both checks pass; with _duration 2 and 0.5s
				// frames, four such frames finish the task, and _duration 0 finishes on the first.
				_timer += Time.deltaTime;					
				if (_timer >= _duration)
				{
					_timer = 0f;
					IsCompleted = true;
				}					
			}
		}
	}
}
