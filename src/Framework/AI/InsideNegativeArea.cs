/*
 * Asks the AreaManager singleton whether the actor's position lies inside a negative area. A dodge
 * state that is cooling down or locked forces false.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Framework.Character;
    using Framework.PathFinding;
    using TelraNor.Util;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_InsideNegativeArea", menuName = "Actor/AI/Inside Negative Area")]
    public class InsideNegativeArea : BrainDecision 
    {
		public override bool Decide(MachineInterface machine)
		{
			Actor actor = machine as Actor;
			ActorDodgeState dodgeState = actor.GetState<ActorDodgeState>();
			if(dodgeState.IsCooldowning || dodgeState.Lock)
							return false;
						
			// 1 - TeamId maps team 0 to 1 and team 1 to 0. The dodge state's DangerousThreshold is
			// passed along unchanged.
			return SingletonMonoBehaviour<AreaManager>.Instance.InsideNegativeArea(actor.CachedTransform.position, 1 - actor.TeamId, dodgeState.DangerousThreshold);
		}
    }
}
