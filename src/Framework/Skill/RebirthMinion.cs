/*
 * Pairs a minion actor with its RebirthMaster; SpawnHeadLegRebirth fills in both fields.
 */
using UnityEngine;

namespace Framework.Skill
{
	public class RebirthMinion : MonoBehaviour
	{
		public RebirthMaster RebirthMaster;
		public Framework.Character.Actor Minion;
	}
}
