/*
 * Contract for skill costs: CanCast tests whether the cost can be paid and Consume pays it.
 */
using UnityEngine;

namespace Framework.Skill
{
	public abstract class BaseSkillCost : MonoBehaviour
	{
		public abstract bool CanCast();

		public abstract bool Consume();
	}
}
