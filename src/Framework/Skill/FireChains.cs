/*
 * Links the caster to each summoned minion with a chain object and, while the skill executes,
 * damages every enemy crossing a chain once per damage period. Summon events add or remove chains
 * in _chainDict, keyed by minion instance id, and a message naming the caster's id removes them
 * all. A fire aura on the caster appears with the first chain and is hidden when the last one
 * goes; each minion also gets its own aura. Event wiring and buffers are set up only when the
 * skill is not locked, and the handlers check IsLocked again.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;

namespace Framework.Skill
{
    public class FireChains : BaseSkill
    {
        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private Summon _summonSkill;

        [SerializeField]
        private Transform _chainConnect;

        [SerializeField]
        [Range(1,10)]
        private float _radius = 2;

        [SerializeField]
        [Range(1,30)]
        private int _targetNumber = 10;

        [SerializeField]
        [Range(0,10)]
        private float _damagePeriod = 1;

        [SerializeField]
        private GameObject _fireAuraPrefab;
        [SerializeField]
        private GameObject _chainsPrefab;
        
        private Dictionary<int, Chains> _chainDict;
        private RaycastHit2D[] _hits;
        private float _timer;
        private GameObject _auraEffect;

        public override void UnityEnable()
        {
            base.UnityEnable();
            if (!IsLocked)
            {
                _summonSkill.OnSummonMinionEvent += OnSummonMinion;
                _summonSkill.OnMinionDieEvent += OnMinionDie;
                Messenger.AddListener<int>("hzero", OnCasterDie);
            }
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            if (!IsLocked)
            {
                _summonSkill.OnSummonMinionEvent -= OnSummonMinion;
                _summonSkill.OnMinionDieEvent -= OnMinionDie;
                Messenger.RemoveListener<int>("hzero", OnCasterDie);
            }
        }

        public override void UnityAwake()
        {
            base.UnityAwake();

            if (!IsLocked)
            {
                // Capacity matches the minion limit; _hits is allocated once and reused by every
                // linecast.
                _chainDict = new Dictionary<int, Chains>(_summonSkill.LimitMinionNumber);
                _hits = new RaycastHit2D[_targetNumber];
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            _timer += Time.deltaTime;
            if (_timer >= _damagePeriod)
            {
                // The timer restarts at zero and drops any overshoot: with a period of 1, a frame
                // that reaches 1.03 starts the next count from 0, and a period of 0 deals damage
                // every frame.
                _timer = 0;

                foreach (Chains c in _chainDict.Values)
                {
                    // Each chain is cast from its start position to its end position, against the
                    // caster's enemy layers only.
                    int count = Physics2D.LinecastNonAlloc(c.StartPosition, c.EndPosition, _hits, (int)Caster.EnemyLayerMask);

                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            RaycastHit2D hit = _hits[i];
                            if (hit == true && hit.collider != null)
                            {
                                Actor actor = hit.collider.GetComponent<Actor>();
                                if (actor != null)
                                {
                                    _damageDealer.DealDamage(Caster, actor, Id);
                                }
                            }
                        }
                    }
                }
            }
           
        }

        private void OnSummonMinion(Actor minion)
        {
            // A minion that already has a chain is ignored, so it never gets a second chain or
            // aura.
            if (IsLocked || _chainDict.ContainsKey(minion.GetInstanceID()))
            {
                return;
            }

            if (_chainDict.Count == 0 && _fireAuraPrefab != null)
            {
                // The caster's aura is spawned under _chainConnect only once; after that it is
                // just switched on and off with SetActive.
                if (_auraEffect == null)
                {
                    _auraEffect = PoolFactory.Spawn(_fireAuraPrefab, _chainConnect);
                }
                else
                {
                    _auraEffect.SetActive(true);
                }
            }

            // The chain is spawned at the origin and then connected between the caster's connect
            // point and the minion's FireChain child.
            Chains chains = PoolFactory.Spawn<Chains>(_chainsPrefab, Vector3.zero, Quaternion.identity);
            Transform t = minion.GraphicTransform.Find("FireChain");
            chains.Connect(_chainConnect, t);

            if (_fireAuraPrefab != null)
            {
                // This aura becomes the first child of the FireChain transform, which OnMinionDie
                // later despawns by index 0.
                PoolFactory.Spawn(_fireAuraPrefab, t);
            }

            _chainDict.Add(minion.GetInstanceID(), chains);
        }

        private void OnMinionDie(Actor minion)
        {
            if (IsLocked || !_chainDict.ContainsKey(minion.GetInstanceID()))
            {
                return;
            }

            // Clean Fire Effect
            Transform t = minion.GraphicTransform.Find("FireChain");
            if (_fireAuraPrefab != null)
            {
                PoolFactory.Despawn(t.GetChild(0));
            }

            Chains c = _chainDict[minion.GetInstanceID()];
            if (c != null)
            {
                PoolFactory.Despawn(c.gameObject);
            }
            _chainDict.Remove(minion.GetInstanceID());

            // The caster aura is only hidden, not despawned, so the next first chain can switch it
            // back on.
            if (_chainDict.Count == 0 && _auraEffect != null)
            {
                _auraEffect.SetActive(false);
            }
        }

        private void OnCasterDie(int id)
        {        
            if (IsLocked || Caster.gameObject.GetInstanceID() != id)
            {
                return;
            }

            // Remove all Chain
            foreach(Chains c in _chainDict.Values)
            {
                if (c != null)
                {
                    PoolFactory.Despawn(c.gameObject);
                }
            }
            _chainDict.Clear();

            // Close Master Skill Fire Aura
            if (_auraEffect != null)
            {
                _auraEffect.SetActive(false);
            }
        }
    }
}
