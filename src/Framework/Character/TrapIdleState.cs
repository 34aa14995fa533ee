/*
 * Idle state of a LifeTimeActor trap. Entering loops the starting animation. An enemy-layer Actor
 * within _diffY vertically becomes the target finder's current target, and the machine switches to
 * TrapTriggerState.
 */
namespace Framework.Character
{
	using UnityEngine;
	using TelraNor.StateMachine;
	using Framework.Character;
	
	public class TrapIdleState : State<LifeTimeActor>
	{
		[SerializeField] private string _startingAnimation = "start";
		[SerializeField][Range(0f, 1f)] private float _diffY = 0.1f;

		public override void Enter ()
		{
			base.Enter ();
			machine.AnimationEngine.ChangeAnimation(_startingAnimation, true);
		}
		void OnTriggerStay2D (Collider2D collider)
		{
			// Colliders outside the machine's enemy layer mask are ignored.
			if(!machine.EnemyLayerMask.Contains(collider.gameObject))
				return;
			
			Actor e = collider.GetComponent<Actor>();
			if(e != null)
			{
				float targetDis = Mathf.Abs(e.CachedTransform.position.y - transform.position.y);
				// The bound is inclusive, so with the default 0.1 a gap of exactly 0.1 triggers.
				if(targetDis <= _diffY)
				{
					machine.TargetFinder.CurrentTargetEnemy = e;
					machine.ChangeState<TrapTriggerState>();
				}
			}
		}
	}
}
