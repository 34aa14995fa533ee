/*
 * Context handed to utility AI actions and scorers, carrying the controlled actor.
 */
using UnityEngine;
using UtilityAI;
using Framework.Character;

namespace Framework.UAI {
	public class ActorContext : IContext {
        #region Fields

        public Actor Actor;

        #endregion // Fields
	}
}
