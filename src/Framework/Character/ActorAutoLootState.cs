/*
 * Behaves exactly like ActorLootState and adds nothing of its own.
 */
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Inspector;

namespace Framework.Character
{
	public class ActorAutoLootState : ActorLootState 
	{
        
	}
}
