/*
 * Turns the parent Actor into a damaging aura that also reduces its incoming damage. StartStatus
 * sets the DamageDealer's value from the Actor's attack attribute and adds a damage-receive
 * modifier owned by this status. Execute deals damage every _dealDamagePeriod to in-sight enemies
 * within _radius. End removes every modifier this status owns.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Attributes;

namespace Framework.Status
{
    public class DamageOvertimeShield : BaseStatus
    {
        [SerializeField]
        private ModifierData _damageReductionMod;
        [SerializeField]
        [Range(0, 10)]
        private float _dealDamagePeriod = 1f;
        [SerializeField]
        [Range(0, 10)]
        private float _radius = 2f;
        [SerializeField]
        private DamageDealer _damageDealer = null;

        private Character.Actor _actor;
        private float _damageTimer;        

        protected override void Awake()
        {
            base.Awake();
            if (_damageDealer != null)
            {
                _damageDealer.DamageSource.CannotHurt = true;
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
            if (_actor != null)
            {
                // Starts at zero, so the first hit lands only after a full period.
                _damageTimer = 0f;
                if(_damageDealer != null)
                {
                    DamageSource damageSource = _damageDealer.DamageSource;
                    // Attack is read once at start; later attack changes do not alter the damage
                    // until the status starts again.
                    damageSource.Value = _actor.Attribute.GetAttributeValue("attack");
                    damageSource.CannotEvade = true;
                    damageSource.CannotHurt = true;
                    damageSource.Method = MethodType.OVERTIME;
                }

                _actor.Attribute.AddModifier("dmg receive mul", _damageReductionMod.Modifier, this);
            }            
        }

        public override void Execute()
        {
            base.Execute();

            if (_damageDealer != null)
            {
                _damageTimer += Time.deltaTime;
                if (_damageTimer >= _dealDamagePeriod)
                {
                    _damageTimer = 0;
                    DealDamage();
                }
            }            
        }

        private void DealDamage()
        {
            if(_actor != null)
            {
                // Each enemy in the TargetFinder's in-sight list is tested; null entries are
                // skipped.
                foreach (Character.Actor enemy in _actor.TargetFinder.InSightEnemy)
                {
                    if (enemy != null)
                    {
                        // Squared distance is compared with the squared radius, avoiding a square
                        // root. Example: radius 2 gives 4, and an enemy 1 unit along x and 1 along
                        // z has 2 <= 4, so it is hit.
                        float distance = (enemy.CachedTransform.position - _actor.CachedTransform.position).sqrMagnitude;
                        if (distance <= _radius * _radius)
                        {
                            _damageDealer.DealDamage(_actor, enemy, -999);
                        }
                    }
                }
            }            
        }

        protected override void End()
        {
            base.End();
            if (_actor != null)
            {
                _actor.Attribute.RemoveModifiersFromSource(this);
            }
        }
    }
}
