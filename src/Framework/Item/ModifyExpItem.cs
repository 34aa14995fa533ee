/*
 * Grants bonus experience while enabled: each "gexp" message for this item's actor adds exp times
 * _buffPercentage to that hero's stored total.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Item
{
	public class ModifyExpItem : BaseItem
	{
		[SerializeField, Range(0f, 10f)]
		private float _buffPercentage;

		private void OnEnable()
		{
			Messenger.AddListener<int, int>("gexp", OnGainExp);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<int, int>("gexp", OnGainExp);
		}

		private void OnGainExp(int id, int exp)
		{
            if (Actor == null || Actor.gameObject.GetInstanceID() != id)
                return;

            // Example: 40 exp with a buff of 0.25 adds 10 to the hero's total.
            float buff = exp * _buffPercentage;
            GameManager.expHero[Actor.Id] += (ObscuredInt)buff;
		}

		public override void Begin()
		{
		}

		public override void End()
		{
		}

		public override void Execute()
		{
		}
	}
}
