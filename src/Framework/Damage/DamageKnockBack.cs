/*
 * Pushes the defender a set distance along the attacker's facing direction. Nothing happens if the
 * roll fails, if the defender is tagged Boss or Obstacle, or if its movement is static.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageKnockBack : BaseDamageEffect
	{
		[SerializeField] [Range(0f, 10f)] private float _pushTargetBackDistance;

		public override void Apply(Actor attacker, Actor defender)
		{
			if (MathUtils.RandomBoolean(Chance) && !defender.CompareTag("Boss") && !defender.CompareTag("Obstacle") &&
			    !defender.MovementEngine.Static)
			{
				Vector3 endPos = defender.CachedTransform.position + attacker.MovementEngine.FacingDirection*_pushTargetBackDistance;
				// Tween time is the distance over 20, so a 5-unit push lasts 0.25.
				defender.MovementEngine.ForceMoveTweening(endPos, _pushTargetBackDistance/20f, null, true, false,
					LeanTweenType.linear);
			}
		}
	}
}
