/*
 * Pushes the defender directly away from the attacker's position by a set distance, with an
 * ease-out tween. The roll, the Boss and Obstacle tags, and static movement all block the push.
 * The push can be limited to the horizontal axis.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageKnockBackDirection : BaseDamageEffect
	{
		[SerializeField] [Range(0f, 10f)] private float _pushTargetBackDistance;

		[SerializeField] private bool _horizontalOnly;

		public override void Apply(Actor attacker, Actor defender)
		{
			if (!MathUtils.RandomBoolean(Chance) || defender.CompareTag("Boss") || defender.CompareTag("Obstacle") ||
				defender.MovementEngine.Static)
			{
				return;
			}
			Vector3 position = defender.CachedTransform.position;
			Vector3 position2 = attacker.CachedTransform.position;
			// Normalizing happens before z is zeroed, so any depth difference shortens the push.
			// With _horizontalOnly only x remains, so a defender straight above the attacker, or
			// at the same spot, moves nowhere.
			Vector3 normalized = (position - position2).normalized;
			normalized.z = 0f;
			if (_horizontalOnly)
			{
				normalized.y = 0f;
			}
			Vector3 endPos = position + normalized*_pushTargetBackDistance;
			defender.MovementEngine.ForceMoveTweening(endPos, _pushTargetBackDistance/20f, null, true, false,
				LeanTweenType.easeOutQuart);
		}
	}
}
