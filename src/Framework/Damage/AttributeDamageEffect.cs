/*
 * Gives the defender an attribute modifier only for the span of one damage calculation. While
 * enabled it listens for the "begincal" and "damresult" messages. When the attacker and skill id
 * match Attacker and SkillId, it adds the modifier at the first message and removes it at the
 * second, so the two must arrive in pairs for the modifier not to linger.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Damage
{
	public class AttributeDamageEffect : BaseDamageEffect
	{
		[SerializeField] private ModifierData _defenderModData;

		public Actor Attacker { get; set; }

		public int SkillId { get; set; }

		public ModifierData ModData
		{
			get { return _defenderModData; }
		}

		private void OnEnable()
		{
			Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal",
				OnBeforeDamageCalculation);
			Messenger.AddListener<Actor, Actor, float, int>("damresult",
				OnAfterDamageCalculation);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal",
				OnBeforeDamageCalculation);
			Messenger.RemoveListener<Actor, Actor, float, int>("damresult",
				OnAfterDamageCalculation);
		}

		private void Awake()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply(Actor attacker, Actor defender)
		{
		}

		private void OnBeforeDamageCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
		{
			// Every enabled instance receives these messages, so this filter keeps hits from other
			// attackers or skills from touching the defender.
			if (Attacker != attacker || SkillId != skillId)
			{
				return;
			}
			defender.Attribute.AddModifier(_defenderModData.AttributeName, _defenderModData.Modifier);
		}

		private void OnAfterDamageCalculation(Actor attacker, Actor defender, float damage, int skillId)
		{
			if (Attacker != attacker || SkillId != skillId)
			{
				return;
			}
			defender.Attribute.RemoveModifier(_defenderModData.AttributeName, _defenderModData.Modifier);
		}
	}
}
