/*
 * Briefly stands this object's skill in for a target skill. When the "cast" message reports this
 * caster casting the target, and neither skill nor skill engine is locked, a chance roll may swap
 * this skill into the target's active place. This skill's exit event swaps them back.
 */
using System;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
	[RequireComponent(typeof (BaseSkill))]
	public class SwapSkillOnCasting : MonoBehaviour
	{
		[SerializeField] private BaseSkill _targetSkill;

		[SerializeField] [Range(0f, 1f)] private float _chance;

		private BaseSkill _skill;

		private bool _swapped;

		public float Chance
		{
			get { return _chance; }
			set { _chance = value; }
		}

		private void Awake()
		{
			_skill = GetComponent<BaseSkill>();
			_skill.OnExitEvent.AddListener(OnExitCasting);
		}

		private void OnEnable()
		{
			Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
		}

		private void OnCastSkill(Actor caster, BaseSkill skill)
		{
			// Casters are compared by instance id, and the target is compared by reference to the
			// reported skill.
			if (caster.GetInstanceID() != _skill.Caster.GetInstanceID() || _skill.IsLocked ||
			    _skill.Caster.SkillEngine.IsLocked || _targetSkill != skill)
			{
				return;
			}
			// The result is stored so the exit handler only swaps back after a real swap.
			_swapped = MathUtils.RandomBoolean(_chance);
			if (_swapped)
			{
				_skill.Caster.SkillEngine.SwapActiveSkillById(skill.Id, _skill.Id);
			}
		}

		private void OnExitCasting()
		{
			if (_swapped)
			{
				_skill.Caster.SkillEngine.SwapActiveSkillById(_skill.Id, _targetSkill.Id);
				_swapped = false;
			}
		}
	}
}
