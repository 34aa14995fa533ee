/*
 * Passive buff that adds an attribute modifier to the caster while at least _minEnemyNumber
 * in-sight enemies are within _radius, and removes it once fewer are. The check runs from
 * OnExecuting about every 0.1 seconds rather than every frame. _activeBuff keeps the modifier from
 * being added or removed twice.
 */
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffByEnemyNumber : PassiveSkill
    {
        [SerializeField, Range(0, 10)]
        private float _radius;
        [SerializeField, Range(1, 10)]
        private int _minEnemyNumber = 1;
        [SerializeField]
        private ModifierData _buffData;

        private bool _activeBuff;
        private float _timer;

        public ModifierData ModData
        {
            get
            {
                return _buffData;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            _timer += Time.deltaTime;

            // The timer resets to 0 rather than subtracting 0.1, so checks fall at least 0.1
            // seconds apart.
            if (_timer >= 0.1f)
            {
                _timer = 0;
                int enemyNumber = 0;
                foreach (var enemy in Caster.TargetFinder.InSightEnemy)
                {
                    if (enemy != null)
                    {
                        float dis = Vector3.SqrMagnitude(Caster.CachedTransform.position - enemy.CachedTransform.position);

                        if (dis <= _radius * _radius)
                        {
                            enemyNumber++;
                        }

                        // Counting stops at the minimum because more enemies change nothing. With
                        // minimum 2 and radius 3, enemies at squared distances 1, 30 and 4 reach 2
                        // on the third one and turn the buff on.
                        if (enemyNumber == _minEnemyNumber)
                            break;
                    }
                }

                if (_activeBuff)
                {
                    if (enemyNumber < _minEnemyNumber)
                    {
                        _activeBuff = false;

                        Caster.Attribute.RemoveModifier(_buffData.AttributeName, _buffData.Modifier);
                    }
                }
                else
                {
                    if (enemyNumber == _minEnemyNumber)
                    {
                        _activeBuff = true;

                        Caster.Attribute.AddModifier(_buffData.AttributeName, _buffData.Modifier, gameObject);
                    }
                }
            }
        }
    }
}
