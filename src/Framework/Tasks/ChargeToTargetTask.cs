/*
 * Charges the caster along a direction fixed at Begin, toward the aim point if one is set, else
 * toward the current enemy, with z zeroed. With no enemy it completes at once. Otherwise it
 * completes on reaching the movement bound. With obstacle checking on, a failed obstacle check
 * stops the charge and plays the hit animation once, finishing when that animation completes.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Character;

namespace Framework.Tasks
{
	public class ChargeToTargetTask : SkillTask
	{
		[SerializeField]
		private Transform _aimPoint;
		[SerializeField]
		private float _speed;
		[SerializeField]
		private bool _checkingObstacle;
		[SerializeField]
		[HideConditional("_checkingObstacle", true)]
		private string _hitAnimation = "hit1";

		private Vector3 _chargeDir;
		private bool _blockByObstacle;

		public override void Begin()
		{
			base.Begin();
            _blockByObstacle = false;

			if (Caster.TargetFinder.CurrentTargetEnemy == null)
            {
                IsCompleted = true;
            }
			else
            {
                if (_aimPoint != null)
				{
                    // The aim point is used only when a current enemy exists, since that check
                    // comes first.
                    _chargeDir = _aimPoint.position - Caster.CachedTransform.position;
                }
                else
                {
                    _chargeDir = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position - Caster.CachedTransform.position;
                }
            }

            _chargeDir.z = 0;
		}

		public override void Run()
		{
			base.Run();

			if (_checkingObstacle)
			{
				if (_blockByObstacle)
				{
					if (Caster.AnimationEngine.EnsureSetAnimation(_hitAnimation, false) &&
						Caster.AnimationEngine.IsCurrentAnimationComplete)
					{
						IsCompleted = true;
					}
				}
				else
				{
					// Moves before checking, so a frame can both move and detect the block.
					Caster.MovementEngine.MoveDirection(_chargeDir, _speed);

					//	Check whether Actor is Blocked by Obstacles
					if (!Caster.MovementEngine.CheckingObstacleAhead())
					{
						// Once set, later frames only play the hit animation and no longer move.
						_blockByObstacle = true;
					}

					if (Caster.MovementEngine.ReachBound)
					{
						IsCompleted = true;
					}
				}
			}
			else
			{
				Caster.MovementEngine.MoveDirection(_chargeDir, _speed);

				if (Caster.MovementEngine.ReachBound)
				{
					IsCompleted = true;
				}
			}
		}
	}
}
