/*
 * Runs the demo battle: after a fade-in and ready-go, a coroutine spawns pooled monsters in timed
 * waves at random distinct spawn points, and after _normalMonsterDuration seconds the boss joins
 * and wave spawning stops shortly after. Every living enemy is tracked in _mobs, and the Messenger
 * death listener declares victory only once the boss has spawned and that list is empty, then
 * shows the clear screen. Damage, crit and evade events from combat drive floating text, with the
 * crit event setting a flag that the next enemy damage text consumes. Heroes, status bars and HP
 * bars are matched by array index.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TelraNor.Coroutine;
using TelraNor.EventSystem;
using TelraNor.Util;
using Framework.Attributes;
using Framework.Character;
using Framework.Pet;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Framework
{
    public class DemoGameplay : MonoBehaviour
    {
        [SerializeField] private GameObject _clearDemo;
        [SerializeField] private Transform _uiCanvas;
        [SerializeField] private Transform _canvasText;
        [SerializeField] private PrefabGamePlay _prefab;
        [SerializeField] private Image _startPanel;
        [SerializeField] private RunReadyGo _readyGo;
        [SerializeField] private Sprite[] _autoModes;
        [SerializeField] private Image _autoButImage;
        [SerializeField] private Actor[] _heroes;
        [SerializeField] private UI.StatusBar[] _statusBars;
        [SerializeField] private SetSkillGamePlay _skillUI;
        [SerializeField] private UI.TextHealthBar[] _hpBars;
        [SerializeField] private Transform[] _spawnPoints;
        [SerializeField] private int _monsterNumber;
        [SerializeField] private Vector2 _spawnPeriodRange;
        [SerializeField] private GameObject[] _monsterPrefabs;
        [SerializeField] private float[] _monsterWeights;
        [SerializeField] private GameObject[] _elitePrefabs;
        [SerializeField] private float _normalMonsterDuration;
        [SerializeField] private GameObject _bossPrefab;

        #region private var

        /// <summary>
        /// Handle of the running wave coroutine, kept so SpawnFinalElite can stop it later.
        /// </summary>
        private CoroutineHandle _spawnHandle;
        private Actor _controlledHero; //actor are controlled by player input
        private Actor _boss;
        private int[] _spawnIndexs; //stock spawn points's index
        private int[] _resultIndexs; //store selected spawn position
        private bool _isCrit; // if attack is crit animation will play
        /// <summary>
        /// Becomes true when the boss spawns; until then an empty _mobs list does not count as
        /// victory.
        /// </summary>
        private bool _spawnBoss;
        private List<Actor> _mobs; //store all alive mobs in scene
        #endregion

        #region EventSystem

        /// <summary>
        /// Listens by literal strings that equal EventKey's ACTOR_DIE, EVADE,
        /// AFTER_DAMAGE_CALCULATION and CRIT values.
        /// </summary>
        private void OnEnable() {
            Messenger.AddListener<Actor>("acdie", OnActorDie);
            Messenger.AddListener<Actor, Actor>("evade", OnEvade);
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnGetHit);
            Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        }

        private void OnDisable() {
            Messenger.RemoveListener<Actor>("acdie", OnActorDie);
            Messenger.RemoveListener<Actor, Actor>("evade", OnEvade);
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnGetHit);
            Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        }

        #endregion

        private void Awake() {
            // Each wave uses half the spawn points, rounded down: 8 points give 4 monsters per
            // wave, and fewer than 2 points give an empty array, so waves spawn nothing.
            _resultIndexs = new int [_spawnPoints.Length / 2];
            //create array store Spawned pool over time
            _spawnIndexs = new int[_spawnPoints.Length];
            //assign value for array store Spawned pool
            for (int i = 0; i < _spawnIndexs.Length; i++) {
                _spawnIndexs[i] = i;
            }

            _mobs = new List<Actor>(30);

            //init hp bars
            for (int i = 0; i < _hpBars.Length; i++) {
                // Pairs HP bar i with hero i, so _heroes needs at least as many entries as
                // _hpBars.
                _hpBars[i].Initialize(_heroes[i]);
            }

            //InitMonsters
            for (int i = 0; i < _monsterPrefabs.Length; i++) {
                GameObject prefab = _monsterPrefabs[i];
                Spine.Unity.SkeletonAnimation acAnimation = prefab.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                // Loads each monster's Spine skeleton data now, which needs a SkeletonAnimation
                // under every monster prefab, then pre-creates 10 pooled copies so early waves
                // reuse instances.
                acAnimation.skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(prefab, 10);
            }
        }


        // Start is called before the first frame update
        void Start()
        {
            //init status bars
            for (int i = 0; i < _statusBars.Length; i++) {
                _statusBars[i].Initialize(_heroes[i]);
            }

            for (int i = 0; i < _heroes.Length; i++) {
                Actor playerMain = _heroes[i];
                AttributeGroup group = playerMain.Attribute;
                PetManager.Instance.AddTeamMember(playerMain,0);
                // Every hero gets the same base values for these attributes before the battle.
                group.SetBaseValue("attack speed", 150);
                group.SetBaseValue("armor", 200);
                group.SetBaseValue("evasion", 0.2f);
                group.SetBaseValue("antimagic", 0.3f);
                group.SetBaseValue("cd mod", 0);
                group.SetBaseValue("add_speed", 0);
                group.SetBaseValue("backstab mul", 1.2f);
                group.SetBaseValue("life steal", 0);
                group.SetBaseValue("dmg receive mul", 1f);
                group.SetBaseValue("crit mul", 1.5f);
                group.SetBaseValue("hurt chance", 1);
                group.SetBaseValue("boss dmg receive mul", 1);
                group.SetBaseValue("crit dmg receive mul", 1);
                group.SetBaseValue("melee dmg receive mul", 1);
                group.SetBaseValue("range dmg receive mul", 1);
                group.SetBaseValue("physical dmg mul", 1);
                group.SetBaseValue("magical dmg mul", 1);
            }

            _skillUI._actors = _heroes;
            SetControlledHero(_heroes[0]);
            
            PetManager.Instance.SpawnPet(4, _controlledHero,0);

            _startPanel.gameObject.SetActive(true);
            LeanTween.value(1, 0, 1)
                .setOnUpdate(value =>
                {
                    var color = _startPanel.color;
                    color.a = value;
                    _startPanel.color = color;
                })
                .setOnComplete(() =>
                {
                    _readyGo.StartRunReadyGo();
                });

            // Both timers count from Start: waves begin after three seconds, independent of the
            // fade, and the boss comes _normalMonsterDuration seconds after Start.
            LeanTween.delayedCall(3, () =>
            {
                _spawnHandle = Timing.RunCoroutine(_Spawn());
            });

            LeanTween.delayedCall(_normalMonsterDuration, SpawnFinalElite);
        }

        void SpawnFinalElite()
        {
            // The boss goes into _mobs, so victory requires killing it as well as every remaining
            // wave monster.
            _boss = PoolFactory.Spawn<Actor>(_bossPrefab);
            _spawnBoss = true;
            _mobs.Add(_boss);
            // Normal waves keep running for the longest possible wave gap before being stopped:
            // with _spawnPeriodRange (4, 8) and a boss at 60 seconds, waves stop at 68.
            LeanTween.delayedCall(_spawnPeriodRange.y, () =>
            {
                Timing.KillCoroutines(_spawnHandle);
            });
        }

        IEnumerator<float> _Spawn()
        {
            while (true) {
                // Fills the reused buffer with distinct spawn-point indices, so no two monsters of
                // one wave share a point.
                _resultIndexs = MathUtils.RandomDistinctNumberNonAlloc(_spawnIndexs, _resultIndexs);
                for (int i = 0; i < _resultIndexs.Length; i++) {
                    int spawnIndex = _resultIndexs[i];
                    Vector3 spawnPosition = _spawnPoints[spawnIndex].position;
                    // Weighted pick of the monster type; _monsterWeights is read index for index
                    // alongside _monsterPrefabs.
                    int prefabIndex = MathUtils.RandomCollectionIndexByChance(_monsterWeights);
                    GameObject prefab = _monsterPrefabs[prefabIndex];
                    Actor monster = PoolFactory.Spawn<Actor>(prefab, spawnPosition, Quaternion.identity);
                    // Bounds are set on every spawn, so a reused pooled monster always carries
                    // these limits.
                    monster.MovementEngine.MovementBound.Set(-5.5f, 5.5f, -2.8f, 1.4f);
                    _mobs.Add(monster);
                }

                // Waits a random time between the range's x and y before the next wave; the loop
                // ends only when SpawnFinalElite's timer kills the coroutine.
                yield return Timing.WaitForSeconds(Random.Range(_spawnPeriodRange.x, _spawnPeriodRange.y));
            }
        }

        public void ToggleAuto() {
            if (_controlledHero != null) {
                _controlledHero.PlayerInput.Toggle();
                // Toggle runs first, so the sprite shows the new state: index 0 while PlayerInput
                // is active after toggling, index 1 otherwise.
                if (_controlledHero.PlayerInput.Active) {
                    _autoButImage.sprite = _autoModes[0];
                }
                else {
                    _autoButImage.sprite = _autoModes[1];
                }
            }
        }

        private void NextHero() {
            // Hands control to the first living hero in array order; if none is alive, control
            // stays on the dead hero.
            for (int i = 0; i < _heroes.Length; i++) {
                Actor actor = _heroes[i];
                if (actor != null && actor.Die == false) {
                    SetControlledHero(actor);
                    break;
                }
            }
        }

        private void SetControlledHero(Actor hero) {
            _controlledHero = hero;
            // The hero the player drives takes the demo's buttons (keeping his own joystick), as a stage's hero takes the stage's.
            PlayerInput input = hero.GetComponent<PlayerInput>();
            input.SetButtons(input._joystick, _prefab._btnDash, _skillUI._btnAttack, _skillUI._allBtnSkill[0], _skillUI._allBtnSkill[1], _skillUI._allBtnSkill[2]);
            _skillUI.InitPlayerMain(hero.gameObject);
            _skillUI.ForceSetIconSkill(hero.Id);
        }

        public void SpawnText(Vector3 position, GameObject prefabText, float value) {
            // Random offset of up to 0.2 sideways and 1.4 to 1.8 upward keeps stacked hits from
            // overlapping exactly.
            GameObject blood = PoolFactory.Spawn(prefabText,
                position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0),
                Quaternion.identity);
            blood.transform.SetParent(_canvasText);
            // Shows the damage rounded up: 12.1 displays as 13.
            blood.GetComponent<TextmeshBlood>().SetValue(Mathf.CeilToInt(value));
        }

        // when actor die
        private void OnActorDie(Actor actor) {
            if (actor == null) {
                return;
            }

            // Team 1 actors are the ones tracked in _mobs; Remove does nothing for one not in the
            // list.
            if (actor.TeamId == 1) {
                _mobs.Remove(actor);
                // Needs both the boss spawned and no mob left, so clearing a wave before the boss
                // appears never ends the game.
                if (_spawnBoss && _mobs.Count == 0) {
                    _spawnBoss = false;
                    Timing.KillCoroutines(_spawnHandle);
                    Messenger.Broadcast("result", true);
                    for (int i = 0; i < _heroes.Length; i++) {
                        Actor hero = _heroes[i];
                        if (hero != null) {
                            hero.Win = true;
                        }
                    }

                    // The clear screen appears four seconds after the result broadcast, under the
                    // UI canvas.
                    LeanTween.delayedCall(4, () =>
                    {
                        PoolFactory.Spawn(_clearDemo, _uiCanvas, Vector3.zero, Quaternion.identity);
                    });
                }
            }
            else if (_controlledHero == actor) {
                // A dying actor that is the controlled hero passes control to the next living
                // hero.
                NextHero();
            }
        }

        // when actor attack crit animation will play
        private void OnCrit(Actor attacker, Actor def) {
            if (def == null || attacker == null) {
                return;
            }

            // Cleared only by the next damage text on an enemy, so the crit event has to arrive
            // before its damage event; if that damage is 1 or less or lands on a hero, the flag
            // carries over to a later hit.
            _isCrit = true;
        }

        // when actor evade animation will play
        private void OnEvade(Actor attacker, Actor def) {
            if (def == null || attacker == null) {
                return;
            }

            // Evade text rises over the defender and miss text over the attacker, each moving up
            // 0.8 units in half a second at constant speed.
            GameObject evade = PoolFactory.Spawn(_prefab.textEvade,
                def.CachedTransform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
            evade.transform.DOMoveY(evade.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);

            GameObject miss = PoolFactory.Spawn(_prefab.textMiss,
                attacker.transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.5f, 0.8f), 0),Quaternion.identity);
            miss.transform.DOMoveY(miss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        }

        // spawn damage value on player main or monster when hit
        private void OnGetHit(Actor attacker, Actor defender, float dmg, int idSkill) {
            if (defender == null) {
                return;
            }

            // Damage of 1 or less and hits on invincible defenders produce no text.
            if (dmg > 1 && !defender.Health.Invincible) {
                // Team 0 defenders get the player damage text and never read or clear the crit
                // flag.
                if (defender.TeamId == 0) {
                    SpawnText(defender.CenterPosition, _prefab.textDmgPlayerFly, dmg);
                }
                else {
                    if (_isCrit) {
                        SpawnText(defender.CenterPosition, _prefab.textDmgEnemiesCritFly, dmg);
                        _isCrit = false;
                    }
                    else {
                        SpawnText(defender.CenterPosition, _prefab.textDmgEnemiesFly, dmg);
                    }
                }
            }
        }
    }
}
