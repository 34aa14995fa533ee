/*
 * Each time the watched skill raises its casting event, rolls the chance and on success resets
 * another skill's cooldown.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
	public class ResetCooldownOnCast : MonoBehaviour
	{
		[SerializeField] private BaseSkill _castSkill;

		[SerializeField] private BaseSkill _resetSkill;

		[SerializeField] [Range(0f, 1f)] private float _chance;

		private void Awake()
		{
			// Subscribed from Awake until OnDestroy, so it keeps reacting while this component is
			// disabled.
			_castSkill.OnCastingEvent.AddListener(OnCast);
		}

		private void OnDestroy()
		{
			_castSkill.OnCastingEvent.RemoveListener(OnCast);
		}

		private void OnCast()
		{
			if (MathUtils.RandomBoolean(_chance))
			{
				_resetSkill.ResetCooldown();
			}
		}
	}
}
