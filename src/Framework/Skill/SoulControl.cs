/*
 * Dash skill: on cast it aims at the AI's current target, raycasts ahead for the nearest obstacle
 * and picks an end point clamped to the movement bound. During execution it moves the caster
 * toward that point and hits up to _maxZombieTarget enemies through its trigger collider. The
 * skill ends when the casting animation completes or MoveTo returns false, and exit disables the
 * collider and clears the hit set.
 */
namespace Framework.Skill
{
    using Framework.Character;
    using Framework.Damage;
    using UnityEngine;

    public class SoulControl : BaseSkill
    {
        [SerializeField, Range(0, 10)]
        private float _distance;
        [SerializeField, Range(0.1f, 50.0f)]
        private float _speed;
        [SerializeField]
        private GameObject _effect;
        [SerializeField]
        private DamageDealer _damageDealer;
        [SerializeField]
        private BaseDamageEffect _damageEffect;
        [SerializeField]
        private int _maxZombieTarget;
        private Vector3 _dest;
        /// <summary>
        /// Instance ids of targets already hit in this cast, so each target takes damage once.
        /// </summary>
        private System.Collections.Generic.HashSet<int> _targetIds;
        private RaycastHit2D[] _hits;
        private int _targetCounter;
        private Collider2D _collider;

        public SoulControl()
        {
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            this._collider = this.GetComponent<Collider2D>();
            // A buffer of one keeps only the first obstacle hit along the ray.
            this._hits = new RaycastHit2D[1];
            this._targetIds = new System.Collections.Generic.HashSet<int>();
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // The damage collider is active only between cast and exit.
            this._collider.enabled = true;
            this._targetCounter = 0;
            Framework.Character.IMovementEngine movementEngine = this.Caster.MovementEngine;

            if (this._effect != null)
                PoolFactory.Spawn(this._effect, this.transform.position, Quaternion.LookRotation(movementEngine.FacingDirection, Vector3.up));

            Vector3 position = this.Caster.CachedTransform.position;

            // Only AI-controlled casters turn toward their target; player-controlled casters dash
            // in their current facing direction.
            if (this.Caster.EnableAI)
            {
                Actor enemy = this.Caster.TargetFinder.CurrentTargetEnemy;

                if (enemy != null)
                {
                    movementEngine.LookAt(enemy.CachedTransform.position);
                }
            }
            
            // For example, with _distance 5 and an obstacle 3 units ahead, the end point becomes
            // the raycast hit point 3 units away; with no hit it stays 5 units ahead. In both
            // cases it is then clamped by the movement engine's bound.
            this._dest = position + movementEngine.FacingDirection * this._distance;
            int count = Physics2D.RaycastNonAlloc(position, movementEngine.FacingDirection, this._hits, this._distance, movementEngine.ObstacleMask);

            if (count > 0)
            {
                this._dest = this._hits[0].point;
            }

            this._dest = movementEngine.Bound(this._dest);
        }

        protected override void OnExit()
        {
            base.OnExit();
            this._collider.enabled = false;
            // The caster is put back into the "idle" animation whenever the skill exits.
            this.Caster.AnimationEngine.ChangeAnimation("idle");
            this._targetIds.Clear();
        }
        
        protected override void OnExecuting()
        {
            base.OnExecuting();

            // Execution ends once the casting animation is set and has completed.
            if (this.Caster.AnimationEngine.EnsureSetAnimation(this.CastingAnimation) && this.Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                this.IsExecuting = false;
            }

            // A false result from MoveTo also ends the execution.
            bool reach = this.Caster.MovementEngine.MoveTo(this._dest, this._speed);

            if(!reach)
            {
                this.IsExecuting = false;
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // Contacts are ignored outside execution, after the target cap is reached, or when the
            // collider is not on the caster's enemy layers.
            if (!this.IsExecuting || this._targetCounter >= this._maxZombieTarget || !this.Caster.EnemyLayerMask.Contains(other.gameObject))
                return;

            int id = other.gameObject.GetInstanceID();
            bool containsId = this._targetIds.Contains(id);

            if(!containsId)
            {
                var actor = other.GetComponent<Actor>();

                if(actor != null)
                {
                    // Only colliders that have an Actor count toward the cap.
                    this._targetCounter++;
                    this._targetIds.Add(id);

                    if(actor.CompareTag("Hero"))
                    {
                        // Targets tagged "Hero" take damage without the dealer's effect; the flag
                        // is turned back on after the hit so other targets still get it.
                        this._damageDealer.CanApplyEffect = false; 
                    }

                    this._damageDealer.DealDamage(this.Caster, actor, this.Id);
                    this._damageDealer.CanApplyEffect = true;
                }
            }
        }
    }
}
