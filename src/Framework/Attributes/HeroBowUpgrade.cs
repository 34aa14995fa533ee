/*
 * Upgrades one of six bow-hero skills to a chosen level by copying a value from a level-indexed
 * table into a serialized skill component or a prefab that component refers to. OnSetUpgrade picks
 * the skill by skillId and reads each table at index level. The tables that have defaults hold ten
 * entries, so level runs from 0 to 9 for them. CritRateOvertimeBuff and CrysisDamageBuff have no
 * default and rely on inspector data. Any skillId outside 0–5 changes nothing.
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
    public class HeroBowUpgrade : BaseLevelUpgrader
    {
        [SerializeField]
        private RangeTask _shackle;
        [SerializeField]
        private StatusDamageEffect _statusDamage;
        [SerializeField]
        private RangeTask _lightingBombDamage;
        [SerializeField]
        private DamageDealer _balisticShotDamage;
        [SerializeField]
        private IncreaseCritRateOvertime _buffCritOvertime;
        [SerializeField]
        private IncreaseBulletNumberPassive _doubleArrow;
        [SerializeField]
        private BuffOnAttack _crysisDamage;

		/// <summary>
		/// Shackle tables run in parallel with the target-count table: at level 4 the shackle lasts
		/// 4.6 seconds and hits 5 targets.
		/// </summary>
		[SerializeField]
		private float[] ShackleTime = new float[] { 4f, 4.15f, 4.3f, 4.45f, 4.6f, 4.75f, 4.9f, 5.05f, 5.2f, 5.35f };
		[SerializeField]
		private int[] ShackleNumberTarget = new int[] { 4, 4, 4, 4, 5, 5, 5, 6, 6, 6 };
		[SerializeField]
		private float[] LightingBombDamages = new float[] { 155.72f, 161.29f, 172.42f, 183.27f, 195.99f, 210.79f, 222.87f, 235.99f, 258.79f, 275.87f };
		[SerializeField]
		private float[] BalisticShotDamages = new float[] { 121f, 145.2f, 159.72f, 175.69f, 193.26f, 212.58f, 233.84f, 257.23f, 282.95f, 311.24f };
		[SerializeField]
		private float[] CritRateOvertimeBuff;
		[SerializeField]
		private float[] DoubleArrowRate = new float[] { 20f, 25f, 30f, 35f, 40f, 45f, 50f, 55f, 60f, 65f };
		[SerializeField]
		private float[] CrysisDamageBuff;

		public override void OnSetUpgrade(int skillId, int level)
		{
			switch (skillId) 
			{
			// The shackle count goes onto the bullet prefab's child AreaDamageTask, and the
			// duration goes onto the CompositeStatus on the status prefab. The second sub-status
			// is expected to be a DamageOvertime; otherwise the `as` cast yields null.
			case 0:
				AreaDamageTask effect = _shackle.BulletPrefab.GetComponentInChildren<AreaDamageTask>();
				effect.TargetNumber = ShackleNumberTarget[level];
                CompositeStatus compositeStatus = _statusDamage.StatusPrefab.GetComponent<CompositeStatus>();
                compositeStatus.Duration = ShackleTime[level];
                DamageOvertime damageOverTimeTemp = (compositeStatus.SubStatuses[1] as DamageOvertime);
                // The damage-over-time tick is 64.55% of the actor's attack, read at this moment,
                // so it does not follow later attack changes until the next upgrade call.
                damageOverTimeTemp.Damage = Actor.Attribute.GetAttributeValue("attack") * 0.6455f;
				break;
			case 1:
				GameObject prefab = _lightingBombDamage.BulletPrefab;
                // The DamageDealer is taken from the RangeTask's own GameObject, not from the
                // bullet prefab.
                DamageDealer _lightingBombDamageDealerTemp = _lightingBombDamage.GetComponent<DamageDealer>();
				// Table values are percentages, so level 0 passes 155.72 / 100 = 1.5572 into
				// ConvertPercentageToAttributeValue for modifier slot 0.
				_lightingBombDamageDealerTemp.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(LightingBombDamages[level] / 100f));
				// The burn status is reached through a chain: bullet prefab, then its
				// SpawnSurfaceBullet2D child, then the surface prefab, then the
				// StatusSurfaceIdleState, then that state's status prefab.
				DamageOvertime status = prefab.GetComponentInChildren<SpawnSurfaceBullet2D>().SurfacePrefab.GetComponent<StatusSurfaceIdleState>().StatusPrefab.GetComponent<DamageOvertime>();
                status.Damage = Actor.Attribute.GetAttributeValue("attack") * 0.3044f;
				break;
			case 2:
				_balisticShotDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(BalisticShotDamages[level] / 100f));
				break;
            case 3:
				_buffCritOvertime.BuffPercentagePerSec = CritRateOvertimeBuff[level] / 100f;
				break;
			case 4:
				// Percentages become fractions here, so level 0 sets a 20 / 100 = 0.2 chance.
				_doubleArrow.Chance = DoubleArrowRate[level] / 100f;
				break;
			case 5:
				_crysisDamage.BuffData.Value = CrysisDamageBuff[level] / 100f;
				break;
			}
		}
    }
}
