/*
 * A status whose attribute modifier grows with each hit the owning actor lands with one skill.
 * StartStatus finds the parent actor and adds the modifier. Each matching "hit" message raises the
 * stack, sets the value to stack times the per-stack percentage, and restarts the duration. End
 * zeroes both and removes the modifier.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
	public class StackableBuffOnHitTarget : BaseStatus
	{
		[SerializeField] private int _skillId;

		[SerializeField] [Range(0f, 1f)] private float _buffPercentage;

		[SerializeField] [Range(1f, 30f)] private int _maxBuffStack = 20;

		[SerializeField] private ModifierData _buffData;

		private Actor _actor;

		private int _currentStack;

		protected override void Awake()
		{
			base.Awake();
			// The listener lives from Awake to OnDestroy, so the IsRunning check ignores hits
			// outside the status's active span.
			Messenger.AddListener<Actor, int, int>("hit", OnHit);
		}

		private void OnDestroy()
		{
			Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
		}

		private void OnHit(Actor attacker, int id, int skillId)
		{
			// Stacking stops at the cap; for example, 0.05 per stack capped at 20 gives at most 1.
			if (!IsRunning || _currentStack >= _maxBuffStack || attacker == null || attacker != _actor || skillId != _skillId)
			{
				return;
			}
			_currentStack++;
			_buffData.Modifier.Value = _currentStack * _buffPercentage;
			ResetDuration();
		}

		public override void StartStatus()
		{
			base.StartStatus();
			// The actor is looked up here, so hits before StartStatus match nothing unless the
			// attacker is null.
			_actor = GetComponentInParent<Actor>();
			if (_actor != null)
			{
				_actor.Attribute.AddModifier(_buffData.AttributeName, _buffData.Modifier);
			}
		}

		public override void Execute()
		{
			base.Execute();
		}

		protected override void End()
		{
			base.End();
			_currentStack = 0;
			_buffData.Modifier.Value = 0f;
			if (_actor != null)
			{
				_actor.Attribute.RemoveModifier(_buffData.AttributeName, _buffData.Modifier);
			}
		}
	}
}
