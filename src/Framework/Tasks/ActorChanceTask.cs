using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Inspector;
using TelraNor.Util;

namespace Framework.Tasks
{
	/// <summary>
	/// Task check chance under the Keyword input.
	/// Keyword must exist in attribute dictionary.
	/// </summary>
	public class ActorChanceTask : SkillTask
	{
		[SerializeField]
		private Keyword _attributeName;

		public override void Begin()
		{
			base.Begin();

			float attributeChance = Caster.Attribute.GetAttributeValue(_attributeName);
			if (MathUtils.RandomBoolean(attributeChance))
				CompleteWhenAllChildrenStop = true;
			else
				IsCompleted = true;
		}

		public override void End()
		{
			base.End();
			CompleteWhenAllChildrenStop = false;
		}

	}
}
