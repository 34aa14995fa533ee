/*
 * For _duration seconds, switches the caster to the "rage" animation set and keeps casting another
 * skill at one tagged enemy, chasing it when it is out of that skill's range. The target is chosen
 * once in OnCasting, and with none found execution ends on the first Executing. On exit, the
 * default animation set is restored unless a Rage status remains, and the attack skill is stopped.
 */
using UnityEngine;
using Framework.Character;
using Framework.Status;
using TelraNor.Inspector;
using DG.Tweening;

namespace Framework.Skill
{
    public class FocusAttack : BaseSkill
    {
        [SerializeField]
        private BaseSkill _attackSkill;
        [SerializeField]
        private float _duration;

        [SerializeField]
        [Tag]
        private string _targetTag;


        private float _durationTimer, _delayTimer;

        /// <summary>
        /// Seconds the caster must stay in range, with the attack skill not executing, before
        /// switching to idle.
        /// </summary>
        private float _delayIdle = 0.1f;

        /// <summary>
        /// Squared range, so distance checks avoid a square root.
        /// </summary>
        private float _sqrRange;

        private Actor _currentTarget;

        protected override void OnCasting()
        {
            base.OnCasting();

            Caster.AnimationEngine.ChangeAnimationSet("rage");
            _durationTimer = 0f;
            _sqrRange = _attackSkill.CastingRange * _attackSkill.CastingRange;
            _currentTarget = null;

            // Takes the first matching enemy in InSightEnemy order, and it is not re-chosen during
            // execution.
            foreach (Actor enemy in Caster.TargetFinder.InSightEnemy)
            {

                    if (enemy != null && enemy.CompareTag(_targetTag))
                    {
                        _currentTarget = enemy;
                        break;
                    }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            if (!Caster.StatusEngine.HasStatus<Rage>())
            {
                Caster.AnimationEngine.ChangeToDefaultAnimationSet();
            }
            _attackSkill.Stop();
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_currentTarget == null)
            {
                IsExecuting = false;
            }
            else
            {
                _durationTimer += Time.deltaTime;
                if (_durationTimer >= _duration)
                {
                    IsExecuting = false;
                }
                else
                {

                    // Cast is called every frame. While the attack skill is not executing, the
                    // caster chases or idles. Example: CastingRange 2 gives _sqrRange 4, so at
                    // distance 3 (squared 9) the caster runs toward the target.
                    _attackSkill.Cast();

                    if (!_attackSkill.IsExecuting)
                    {
                        float currentSqrDist = Vector3.SqrMagnitude(_currentTarget.CachedTransform.position - Caster.CachedTransform.position);
                        if (currentSqrDist > _sqrRange)
                        {
                            Caster.AnimationEngine.ChangeAnimation("run");


                            Caster.MovementEngine.MoveTo(_currentTarget.CachedTransform.position);

                            // Reset while chasing so idle plays only after 0.1 s of staying in
                            // range.
                            _delayTimer = 0f;
                        }
                        else
                        {
                            _delayTimer += Time.deltaTime;
                            if (_delayTimer >= _delayIdle)
                            {
                                Caster.AnimationEngine.ChangeAnimation("idle");
                            }
                        }
                    }





                }
            }


        }


    }
}
