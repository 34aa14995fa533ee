/*
 * True once the actor's animation engine reports the current animation complete; it only reads
 * that flag.
 */
namespace Framework.AI
{
	using Framework.Character;
	using TelraNor.AI;
	using TelraNor.StateMachine;
	using UnityEngine;
	
	[CreateAssetMenu(fileName = "AI_CompleteAnimation", menuName = "Actor/AI/CompleteAnimation")]
	public class AICompleteAnimation : BrainDecision
	{
		public override bool Decide (MachineInterface machine)
		{
			// The machine must be an Actor, because the as cast gives null for any other machine.
			Actor actor = machine as Actor;
			return actor.AnimationEngine.IsCurrentAnimationComplete;
		}
	}
}
