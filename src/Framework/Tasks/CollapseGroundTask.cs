/*
 * A skill task that runs several rounds. In each round it draws a set of area indices into
 * _result, force-runs the task runner of every drawn area and then waits _period seconds.
 * IsCompleted is set after the last wait, and Interrupt kills the coroutine.
 */
using Framework.Skill;
using TelraNor.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Tasks
{
    public class CollapseGroundTask : SkillTask
    {
        [SerializeField]
        private TelraNor.TaskManagement.TaskRunner[] _areas;
        [SerializeField]
        [Range(1, 10)]
        private int _numberOfAttack;
        [SerializeField]
        [Range(0, 10)]
        private float _period;
        [SerializeField]
        [Range(1, 10)]
        private int _bulletPerAttack;
        [SerializeField]
        private Damage.DamageDealer _damageDealer;

        private TelraNor.Coroutine.CoroutineHandle _corHandler;
        private int[] _domain;
        private int[] _result;

        /// <summary>
        /// _domain holds the indices 0 to n-1 of _areas, and _result, sized by _bulletPerAttack, is
        /// refilled in place with the drawn indices each round.
        /// </summary>
        public override void UnityAwake()
        {
            base.UnityAwake();
            _domain = new int[_areas.Length];
            _result = new int[_bulletPerAttack];

            for (int i = 0; i < _domain.Length; ++i)
            {
                _domain[i] = i;
            }
        }

        public override void Begin()
        {
            base.Begin();
            _corHandler = TelraNor.Coroutine.Timing.RunCoroutine(_Attack());
        }

        public override void Interrupt()
        {
            base.Interrupt();
            TelraNor.Coroutine.Timing.KillCoroutines(_corHandler);
        }

        /// <summary>
        /// A linear scan of the drawn indices; for example, with draws {1, 4}, only areas 1 and 4
        /// run.
        /// </summary>
        private bool IsDangerous(int index)
        {
            for (int i = 0; i < _result.Length; ++i)
            {
                if (index == _result[i])
                {
                    return true;
                }
            }

            return false;
        }

        private IEnumerator<float> _Attack()
        {
            int maxSafeZoneNumber = _bulletPerAttack / 2;
            for (int atkCount = 0; atkCount < _numberOfAttack; ++atkCount)
            {

                MathUtils.RandomDistinctNumberNonAlloc(_domain, _result);

                for (int i = 0; i < _areas.Length; ++i)
                {
                    if (IsDangerous(i))
                    {
                        _areas[i].ForceRunTask();
                    }
                }

                yield return TelraNor.Coroutine.Timing.WaitForSeconds(_period);
            }

            IsCompleted = true;
        }
    }
}
