/*
 * Actor state that runs the actor toward RebirthPosition, which RebirthMaster sets before
 * switching to this state. Once within _minDist of it, the state makes the actor invincible and
 * inert and loops the ritual animation. RebirthMaster polls ReachTarget, and Exit restores the
 * collider, health bar, status engine and state transitions.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
	public class ActorRebirthState : State<Actor>
	{
		[SerializeField] private float _minDist;
		[HideInInspector] public Vector3 RebirthPosition;
		[HideInInspector] public bool ReachTarget;
		[SerializeField] private string _movingAnimation = "run";
		[SerializeField] private string _ritualAnimation = "victory";

		public override void Enter()
		{
			base.Enter();
			ReachTarget = false;
		}

		public override void Exit()
		{
			base.Exit();
			machine.Health.Invincible = false;
			machine.SetActiveHealthBar(true);
			machine.StatusEngine.IsLocked = false;
			machine.LockStateTransitions = false;
			machine.SetActiveCollider(true);
		}
		
		public override void Execute()
		{
			base.Execute();
			if (!ReachTarget)
			{
				machine.AnimationEngine.ChangeAnimation(_movingAnimation, true);
				machine.MovementEngine.MoveTo(RebirthPosition);
				float sqrMagnitude = Vector3.SqrMagnitude(machine.CachedTransform.position - RebirthPosition);
				// Squared distances are compared so no square root is needed; for example, a
				// _minDist of 0.5 counts as arrived once the squared distance is 0.25 or less.
				if (sqrMagnitude <= _minDist * _minDist)
				{
					machine.SetActiveCollider(false);
					machine.Health.Invincible = true;
					machine.SetActiveHealthBar(false);
					machine.StatusEngine.ClearAllStatus(false);
					machine.StatusEngine.IsLocked = true;
					ReachTarget = true;
				}
			}
			else
			{
				machine.AnimationEngine.ChangeAnimation(_ritualAnimation, true);
			}
		}
	}
}
