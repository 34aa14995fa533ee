/*
 * Rolls a dice above an actor and then explodes for damage. StartStatus places the dice, picks a
 * weighted result face and starts the scale, spin and hop tweens. OnRotationComplete turns the
 * chosen face toward -Z and scales the damage by that face's multiplier. End deals the damage and
 * hides the dice, and if chaining is on and the actor died, it passes a new dice to one nearby
 * ally. Awake sets the status duration to the roll time plus the show time, so End fires after the
 * result has been shown.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Status
{
    using Character;
    using Damage;
    using TelraNor.EventSystem;
    using TelraNor.Util;

    public class RiskyDiceStatus : BaseStatus
    {
        [SerializeField]
        private float _jumpHeight = 0.5f;

        [SerializeField]
        private float _rollDuration = 1f;

        [SerializeField]
        private float _showResultDuration = 1f;

        [SerializeField]
        private float _disappearDuration = 0.3f;

        private Vector3 _rot = Vector3.one;
        /// <summary>
        /// These are the weights for picking the result face by index. Index i also selects child i
        /// of the dice and IndexDamageMuls[i].
        /// </summary>
        public static readonly float[] IndexChances = new float[]{25f, 25f, 25f, 10f, 10f, 5f};

        [SerializeField]
        private Transform _diceTrans;

        [SerializeField]
        private float _offsetJumpHeight;

        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private bool _chainReaction;

        [SerializeField]
        private GameObject _prefabDice;

        [SerializeField]
        [Range( 0f, 1f)]
        private float _damageMul;

        /// <summary>
        /// Damage multiplier for each face, running from 1x up to 2.5x for the last face.
        /// </summary>
        private static readonly float[] IndexDamageMuls = new float[]{1f, 1.2f, 1.4f, 1.6f, 1.8f, 2.5f};

        [SerializeField]
        private float _radius;

        private int _resultIndex;
        private float _timer;
        private Actor _actor;

        [SerializeField]
        private UnityEvent _onExplode;

        public DamageDealer DamageDealer
        {
            get
            {
                return _damageDealer;
            }
        }

        public float OffsetJumpHeight
        {
            get
            {
                return _offsetJumpHeight;
            }
            set
            {
                _offsetJumpHeight = value;
            }
        }

        public bool ChainReaction
        {
            get
            {
                return _chainReaction;
            }
            set
            {
                _chainReaction = value;
            }
        }

        public float ChainedDamageMultiplier
        {
            get
            {
                return _damageMul;
            }
            set
            {
                _damageMul = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Duration = _rollDuration + _showResultDuration;
        }

        //position dice above target
        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            
            if( _actor != null)
            {
                Vector3 pos = _actor.CachedTransform.position;
                pos.y += _actor.Height + 0.5f;
                pos.z = 0;

                _diceTrans.position = pos;

                _resultIndex = MathUtils.RandomCollectionIndexByChance( IndexChances, false);

                _timer = 0;

                // Random.Range with ints excludes the upper bound, so each axis picks 3000–3003
                // quarter turns; 3002, for example, gives 270180 degrees. The rotation is reset
                // afterwards, so these values only shape the spin.
                int rotX = UnityEngine.Random.Range( 3000, 3004);
                int rotY = UnityEngine.Random.Range( 3000, 3004);
                int rotZ = UnityEngine.Random.Range( 3000, 3004);

                _rot.x = rotX * 90;
                _rot.y = rotY * 90;
                _rot.z = rotZ * 90;

                LeanTween.scale(_diceTrans.gameObject, Vector3.one, _rollDuration / 3);

                LeanTween.rotate( _diceTrans.gameObject, _rot, _rollDuration)
                .setOnComplete( OnRotationComplete);

                // A ping-pong with one loop moves the dice up and back down, each leg taking half
                // the roll time, so the hop ends when the spin does.
                LeanTween.moveLocalY(_diceTrans.gameObject, pos.y + _jumpHeight + _offsetJumpHeight, _rollDuration / 2)
                .setEase( LeanTweenType.easeInBounce)
                .setLoopPingPong( 1); 
            }
        }

        private void OnRotationComplete()
        {

            // The rotation is reset before the result face's direction is measured, so the final
            // turn does not depend on where the spin ended.
            _diceTrans.localRotation = Quaternion.identity;

            //point index to target
            Transform showTrans = _diceTrans.GetChild( _resultIndex);
            
            Vector3 dir = showTrans.position - _diceTrans.position;
            
            Quaternion r = Quaternion.FromToRotation( dir, -Vector3.forward);

            _diceTrans.rotation = r;

            // The damage is multiplied in place. A base of 40 with result index 5 becomes 100.
            _damageDealer.DamageSource.Value *= IndexDamageMuls[_resultIndex];
        }

        protected override void End()
        {
            base.End();
            
            // Damage is dealt with no attacker to the actor that carries the dice.
            _damageDealer.DealDamage( null, _actor, 0);
            _diceTrans.localScale = Vector3.zero;
            _diceTrans.localRotation = Quaternion.identity;

            if( _chainReaction && _actor.Health.CurrentHealth <= 0)
            {
                Chain();
            }

            if( _actor != null)
            {
                _onExplode.Invoke();
            }
        }

        protected virtual void Chain()
        {
            //find nearaby allies
            foreach( Actor a in _actor.TargetFinder.InSightAllies)
            {
                if( a != null && a != _actor && a.gameObject.activeInHierarchy && !a.Die)
                {
                    // An ally that already has a dice is skipped, so the chain never puts a second
                    // dice on the same target.
                    if( a.StatusEngine.HasStatus<RiskyDiceStatus>()) continue;

                    //check distance
                    float sqrDis = Vector3.SqrMagnitude( a.CachedTransform.position - 
                        _actor.CachedTransform.position);

                    // Squared distances avoid a square root. With a radius of 3, allies up to 9
                    // squared units away qualify.
                    if( sqrDis <= _radius * _radius)
                    {
                        //copy skill status into this actor's stats
                        BaseStatus s = a.StatusEngine.AddStatus( SourceGameObject, 
                            gameObject.GetInstanceID(), _prefabDice, true);

                        if( s != null)
                        {
                            DamageDealer d = s.GetComponent<DamageDealer>();

                            if( d != null)
                            {
                                d.CopyData( _damageDealer);
                                
                                // A chained dice deals a fraction of the copied damage. If the
                                // copy holds 100 and _damageMul is 0.5, it starts at 50.
                                d.DamageSource.Value *= _damageMul;
                            }

                            // Only the first ally that accepts the status gets a dice per
                            // explosion.
                            break;
                        }
                    }
                }
            }
        }
    }
}
