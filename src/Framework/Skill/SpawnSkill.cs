/*
 * Possibly spawns one of several prefabs when cast, and always finishes execution in the same
 * call. One ChanceData entry is picked with equal odds and its chance is rolled once. On success,
 * _targetNumber copies are spawned from the pool at random points, inside either the caster's
 * movement bound (_global) or _bound. With _forceHeroPosition, the second copy instead goes to a
 * collider on the enemy layer within 10 units of the caster.
 */
using Framework.Util;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class SpawnSkill : BaseSkill
    {
        [SerializeField]
        ChanceData[] _prefabs;

        [SerializeField]
        bool _forceHeroPosition;

        [SerializeField]
        bool _global;

        [SerializeField]
        Bound2D _bound;

        [SerializeField]
        [Range(0, 20)]
        int _targetNumber = 1;


        protected override void OnCasting()
        {
            base.OnCasting();
            ChanceData data = _prefabs[Random.Range(0, _prefabs.Length)];
            // A single roll decides the whole batch: either every copy spawns or none does.
            bool hasSpawned = MathUtils.RandomBoolean(data.Chance);

            if (hasSpawned)
            {
                for (int i = 0; i < _targetNumber; i++)
                {

                    // Only the second iteration, index 1, takes this path. With _targetNumber 3
                    // the first and third copies land at random points; with _targetNumber 1 this
                    // branch is never reached. If no enemy collider is found, that copy is
                    // skipped.
                    if (_forceHeroPosition && i == 1) // Spawn 1 effect with mercenary position
                    {
                        var col = Physics2D.OverlapCircle(Caster.CachedTransform.position, 10, Caster.EnemyLayerMask);
                        if (col != null)
                        {
                            PoolFactory.Spawn(data.Prefab, col.transform.position, Quaternion.identity);
                        }
                    }
                    else
                    {
                        Vector3 spawnPoint;
                        if (_global)
                        {
                            spawnPoint = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                        }
                        else
                        {
                            spawnPoint = MathUtils.RandomPointInBound2D(_bound);
                        }
                        PoolFactory.Spawn(data.Prefab, spawnPoint, Quaternion.identity);
                    }
                }
            }

            // The skill ends immediately whether or not anything spawned.
            IsExecuting = false;
        }
    }
}
