/*
 * Dice status variant that, on each chain, may also spawn a damaging surface at its own position,
 * up to a cap shared by all instances during one cast. Before spawning, the surface prefab is set
 * to hit the owner's enemy layers and to deal a share of the owner's attack.
 */
using Framework.Character;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Status
{
    public class AwakeRiskyDiceStatus : RiskyDiceStatus
    {
        [SerializeField] private GameObject _surfacePrefab;
        [SerializeField] [Range(0f, 1f)] private float _spawnChance;
        [SerializeField] [Range(0f, 1f)] private float _damagePercentage;
        [SerializeField] [Range(1, 10)] private int _maxSpawnCard;

        /// <summary>
        /// Static and shared by every instance; RiskyDice resets it at the start of each cast.
        /// </summary>
        public static int CardCount;

        protected override void Chain()
        {
            base.Chain();

            // Once the cap is reached no roll happens. With a cap of 2 and a chance of 0.5, chains
            // keep rolling until two surfaces exist.
            if (CardCount >= _maxSpawnCard)
                return;

            if (MathUtils.RandomBoolean(_spawnChance))
            {
                CardCount++;

                // The owner comes from the source GameObject, which must carry an Actor.
                Actor owner = SourceGameObject.GetComponent<Actor>();

                // Mask and damage are written on the prefab's components before spawning, so they
                // apply to this spawn and stay on the prefab for later ones. An attack of 100 with
                // a percentage of 0.3 gives a damage of 30.
                var comp = _surfacePrefab.GetComponent<StatusSurfaceIdleState>();
                comp.UsingCustomMask = true;
                comp.CustomMask = owner.EnemyLayerMask;
                var damageOvertime = comp.StatusPrefab.GetComponent<DamageOvertime>();
                damageOvertime.Damage = owner.Attribute.GetAttributeValue("attack") * _damagePercentage;

                PoolFactory.Spawn(_surfacePrefab, CachedTransform.position, Quaternion.identity);
            }
        }
    }
}
