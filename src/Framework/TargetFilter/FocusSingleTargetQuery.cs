/*
 * Always returns the serialized or assigned target and ignores the candidate list, so the target
 * need not be in sight, alive or on any team; all other calls do nothing.
 */
using System.Collections.Generic;
using Framework.Character;
using UnityEngine;

namespace Framework.TargetFilter 
{
	public class FocusSingleTargetQuery : MonoBehaviour, ITargetQuery 
	{
		[SerializeField]
		private Actor _target;
	
		public FocusSingleTargetQuery ()
		{
		}

		#region ITargetQuery implementation

		public Actor Target {
			get {
				return _target;
			}
			set {
				_target = value;
			}
		}

		public void ForceUpdateTarget ()
		{
		}

		public Actor GetTarget (List<Actor> targets)
		{
			return _target;
		}

		public void Initialize (Actor actor)
		{
		}

		public void Tick ()
		{
		}

		#endregion
	}
}
