/*
 * Flickers the defender on a hit by tweening its skeleton alpha from the current value to the set
 * opacity, repeated the set number of times, then sets alpha back to 1 when the tween completes.
 */
using System;
using Framework.Character;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageFlickeringHurt : BaseDamageEffect
	{
		[SerializeField] private float _flickerDuration;

		[SerializeField] [Range(0f, 100f)] private int _amount;

		[SerializeField] [Range(0f, 1f)]
		[HideConditional("_active", true)]
		private float _opacity;

		private int _id;

		private bool _lock;

		public override void Apply(Actor attacker, Actor defender)
		{
			// The lock ignores hits while a flicker is running, so two tweens never drive the same
			// alpha.
			if (_lock)
			{
				return;
			}
			_lock = true;
			float alpha = defender.AnimationEngine.SkeletonAlpha;
			_id =
				LeanTween.value(gameObject, alpha, _opacity, _flickerDuration)
					.setOnUpdate(delegate(float value) { defender.AnimationEngine.SkeletonAlpha = value; })
					.setOnComplete(delegate
					{
						_lock = false;
						if (defender != null)
						{
							defender.AnimationEngine.SkeletonAlpha = 1f;
						}
					})
					.setRepeat(_amount).id;
		}
	}
}
