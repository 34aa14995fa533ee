/*
 * A pooled follow-up effect that waits for a trigger and then returns itself to the pool. Activate
 * either applies it immediately when _delay is zero or below, or starts a timer that Update counts
 * down. While enabled it also listens for "hzero"; when the id matches its parent object, any
 * pending delay is cancelled and the effect is applied at once. ApplyEffect despawns the object
 * through PoolFactory. Owner, Attributes and SourceSkillId are only stored here for callers to
 * set.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class SecondaryEffect : MonoBehaviour
    {
        public AttributeGroup Attributes { get; set; }

        public Actor Owner { get; set; }

        [SerializeField]
        GameObject _effect;

        [SerializeField]
        float _radius;

        [SerializeField]
        int _targetNumber;
        public int TargetNumber
        {
            get { return _targetNumber  ; }
            set { _targetNumber = value; }
        }

        [SerializeField]
        float _delay;

        [SerializeField]
        LayerMask _affectLayer;
        public LayerMask AffectLayer
        {
            get { return _affectLayer; }
            set { _affectLayer = value; }
        }

        [SerializeField]
        DamageDealer _damageDealer;
        public DamageDealer DamageDealer { get { return _damageDealer; } }

        [SerializeField]
        GameObject[] _statuses;
        public GameObject[] Statuses { get { return _statuses; } }


        Transform _trans;

        /// <summary>
        /// Allocated in Awake with _targetNumber slots; changing TargetNumber afterwards does not
        /// resize it.
        /// </summary>
        Collider2D[] _targets;

        float _delayTimer;
        bool _startDelay;

        int _sourceSkillId;
        public int SourceSkillId
        {
            get { return _sourceSkillId; }
            set { _sourceSkillId = value; }
        }

        bool _activate;
        bool _explode;

        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnHealthZero);
            
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
            
        }

        void OnHealthZero(int id)
        {
            // Only a zero-health message for the object this effect is parented to counts; an
            // unparented effect ignores every message.
            if (_trans.parent == null || id != _trans.parent.gameObject.GetInstanceID())
            {
                return;
            }
            Debug.Log("Bomb " + _trans.parent.gameObject.name);
            
            // The pending timer is cancelled first so Update cannot apply the effect a second time
            // after this despawn.
            _startDelay = false;
            ApplyEffect();
        }

        private void Awake()
        {
            _trans = transform;
            // Falls back to a DamageDealer on the same object when none is assigned in the
            // inspector.
            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }

            _targets = new Collider2D[_targetNumber];

        }

        private void Update()
        {
            if (_startDelay)
            {

                _delayTimer += Time.deltaTime;
                if (_delayTimer >= _delay)
                {
                    _startDelay = false;
                    _delayTimer = 0;


                    ApplyEffect();
                }
            }
        }

        public void Activate()
        {
            _explode = false;
            _activate = true;
            // The timer is reset on every activation, so a pooled instance reused later starts a
            // fresh delay.
            _delayTimer = 0f;
            if (_delay <= 0)
            {
                _startDelay = false;
                ApplyEffect();
            }
            else
            {
                _startDelay = true;
            }
            
        }

        void ApplyEffect()
        {
            PoolFactory.Despawn(gameObject);
        }
    }
}
