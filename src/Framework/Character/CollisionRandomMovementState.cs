/*
 * Random movement state that reacts to a 2D trigger whose layer is in _targetMask, and whose tag
 * matches _tag when _usingTag is set. It deals damage to that collider's Actor and then makes the
 * machine faint.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Inspector;
using Framework.Damage;

namespace Framework.Character
{
	public class CollisionRandomMovementState : ActorRandomMovement
	{
		[SerializeField] private LayerMask _targetMask;
		[SerializeField] private bool _usingTag;
		[SerializeField] private DamageDealer _damageDealer;
		[SerializeField, HideConditional("_usingTag", true)] private string _tag;

		public override void TriggerEnterEvent2D (Collider2D collider)
		{
			base.TriggerEnterEvent2D(collider);
			if (!_targetMask.Contains(collider.gameObject)) return;
			if (_usingTag && !collider.CompareTag (_tag)) return;
			if (_damageDealer != null)
			{
				Actor actor = collider.GetComponent <Actor>();
				if (actor != null) _damageDealer.DealDamage(machine, actor, -999);
			}
			// The machine faints even when no damage is dealt, for example when there is no
			// DamageDealer or the collider has no Actor.
			machine.ChangeState<ActorFaintState>();
		}
	}
}
