/*
 * A do-nothing ITargetFinder shared through the static NullTargetFinder instance. It reports no
 * enemies or allies, no current target and a zero count, and it ignores every setter and call.
 */
using System.Collections.Generic;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Status;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UtilityAI;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
	public class DefaultTargetFinder : ITargetFinder 
	{
		/// <summary>
		/// Both sight lists return this shared empty list, so callers get a non-null list without
		/// allocating. Anything added to it would be seen by every user of this finder.
		/// </summary>
		private static readonly List<Actor> EmptyActorList = new List<Actor>();

		public static readonly ITargetFinder NullTargetFinder = new DefaultTargetFinder ();
	
		public DefaultTargetFinder ()
		{
		}

		#region ITargetFinder implementation

		public bool HasEnemyInSight {
			get {
				return false;
			}
		}

		public bool HasAllyInSight {
			get {
				return false;
			}
		}

		public bool IsUpdatingTargetEnemy {
			get {
				return false;
			}
			set {
			}
		}

		public List<Actor> InSightEnemy {
			get {
				return EmptyActorList;
			}
		}

		public List<Actor> InSightAllies {
			get {
				return EmptyActorList;
			}
		}

		public Actor CurrentTargetEnemy {
			get {
				return null;
			}
			set {
			}
		}

		public int NumberOfEnemyInSight {
			get {
				return 0;
			}
		}

		public void ForceUpdateTarget ()
		{
		}

		public void Initialize (Actor actor)
		{
		}

		public void Reset ()
		{
		}

		public void Tick ()
		{
		}

		public void UpdateTarget ()
		{
		}

		#endregion
	}
}
