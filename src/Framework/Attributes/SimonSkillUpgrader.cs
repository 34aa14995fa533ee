/*
 * Sets the level of one of six Simon skills by writing level-table entries into serialized damage
 * dealers, statuses and attribute modifiers. None of the six tables has a default, so their
 * contents and lengths come from the inspector, and level must index inside each of them.
 * OnSetUpgrade switches on skillId. Percent tables are divided by 100, while the bone-armor
 * durations are copied as they are.
 */
using UnityEngine;
using Framework.Status;
using Framework.Damage;
using Framework.Skill;
using Framework.Character;
using Framework.Util;
using Framework.Tasks;

namespace Framework.Attributes
{
	public class SimonSkillUpgrader: BaseLevelUpgrader
	{
		[SerializeField]
		private DamageDealer _boneChainDamageDealer;

        [SerializeField]
        private BaseStatus[] _boneArmorStatus;

        [SerializeField]
        private DamageDealer[] _soulControlDamageDealer;

        [SerializeField]
        private PassiveAttribute _maxHPStatus;

        [SerializeField]
        private IronWill _ironWill;

        [SerializeField]
        private AttributeStatus _ironWillBuff;

        [SerializeField]
        private AttributeStatus _magicResistBuff;


        [SerializeField]
        private float[] BoneChainDamages;

        [SerializeField]
        private float[] BoneArmorDurations;

        [SerializeField]
        private float[] SoulControlDamages;

        [SerializeField]
        private float[] MaxHPPercentages;

        [SerializeField]
        private float[] ArmorPercentages;

        [SerializeField]
        private float[] MagicResistPercentages;


		public override void OnSetUpgrade(int skillId, int level)
		{
            switch (skillId)
            {
                case 0:
                    _boneChainDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(BoneChainDamages[level] / 100f));
                    break;
                case 1:
                    // These are status components held directly, not prefabs, and each one
                    // receives the same duration.
                    foreach(BaseStatus status in _boneArmorStatus)
                    {
                        status.Duration = BoneArmorDurations[level];
                    }
                    break;
                case 2:
                    foreach (DamageDealer damageDeal in _soulControlDamageDealer)
                    {
                        damageDeal.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(SoulControlDamages[level] / 100f));
                    }
                    break;
                case 3:
                    // Only the first modifier of the passive attribute is changed, set to a
                    // fraction such as 20 / 100 = 0.2.
                    _maxHPStatus.Mods[0].Value = MaxHPPercentages[level] / 100f;
                    break;
                case 4:
                    // Skill id 0 is looked up on the actor and handed to IronWill, which listens
                    // for BoneChain hits. If skill 0 is not a BoneChain, the `as` cast yields
                    // null.
                    _ironWill.BoneChain = Actor.SkillEngine.GetSkillById(0) as BoneChain;
                    _ironWillBuff.Mod.Value = ArmorPercentages[level] / 100f;
                    break;
                case 5:
                    _magicResistBuff.Mod.Value = MagicResistPercentages[level] / 100f;
                    break;
            }
		}
	}
}
