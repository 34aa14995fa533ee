/*
 * Base for hit effects. Each holds a 0–1 Chance and an ApplyingOrder that marks which phase of the
 * hit Apply belongs to. It defaults to AFTER, and several subclasses switch it to BEFORE.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
	public abstract class BaseDamageEffect : MonoBehaviour
	{
		[SerializeField] [Range(0f, 1f)] private float _chance = 1f;

		[HideInInspector] public HitApplyingOrder ApplyingOrder = HitApplyingOrder.AFTER;

		public float Chance
		{
			get { return _chance; }
			set { _chance = value; }
		}

		public abstract void Apply(Actor attacker, Actor defender);

		public enum HitApplyingOrder
		{
			BEFORE,
			AFTER
		}
	}
}
