/*
 * State that TrapIdleState switches to. It holds serialized duration, damage dealer, status and
 * animation settings, and its Enter only runs the base State entry.
 */
namespace Framework.Character
{
	using UnityEngine;
	using TelraNor.StateMachine;
	using TelraNor.AI;
	using Framework.Damage;
	using Framework.Status;
	
	public class TrapTriggerState : State<LifeTimeActor>
	{
		[SerializeField] private float _duration;
		[SerializeField] private DamageDealer _damageDealer;
		[SerializeField] private GameObject _status;
		
		[SerializeField] private string _triggerAnimation = "attack";
		[SerializeField] private string _idleAnimation = "idle";

		public override void Enter ()
		{
			base.Enter ();
		}
	}
}
