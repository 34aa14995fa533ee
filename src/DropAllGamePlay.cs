/*
 * Turns enemy deaths from the "killby" message into mission progress events and random pickups.
 * OnDeathBy filters by team and by the last actor it handled. It raises kill events, then routes
 * on the dead actor's Id to the normal, boss, elite, ghost or special drop routines. Each drop
 * routine rolls Random.Range against percentages that grow with GameManager.key_EasyHardHelll,
 * spawns a pooled prefab loaded in Awake, sets its amount or type, and passes it to SetPos to
 * place and launch it. The "wghd" white-ghost message only drops currency, and countDropEvent,
 * shared by the event drops, caps the gated ones at two since Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using UtilityAI;

public class DropAllGamePlay : MonoBehaviour
{
    /// <summary>
    /// Inspector reference. Drop amounts and the jump launch read Monsterlevel and countWave from
    /// its _SpawnEnemy, ghost runes check its isNotGhost, and kills call its DeathEatExp.
    /// </summary>
    public UIGamePlayTest _UIGamePlay;
    /// <summary>
    /// Rune prefabs keyed 0 to 5 and filled in Awake. DropRune picks a key with Random.Range(0, 6),
    /// so the loop count and that range must stay equal.
    /// </summary>
    private Dictionary<int, GameObject> _runePrefabDict;
    private GameObject _materialSpecial;
    private GameObject _material;
    private GameObject _ancientToken;
    private GameObject _materialUp;
    private GameObject _item;
    private GameObject _gold;
    private GameObject _goldSmall;
    private GameObject _gemDrop;
    private GameObject _soulDrop;
    // Event
    private GameObject _candyEvent;
    private GameObject _snowballEvent;
    private GameObject _hatEvent;
    private GameObject _changeEvent;
    private GameObject _keyBossEvent;
    private GameObject _openInvenEvent;
    /// <summary>
    /// Last defender handled by OnDeathBy. A second "killby" for the same actor in a row is
    /// ignored, but only the most recent actor is remembered.
    /// </summary>
    private Actor _actorTam;
    private float[] percentGemGoldBoss = new float[3] { 20, 18, 17 };
    /// <summary>
    /// Counts event pickups spawned since Awake. checkDropMaterialEvent and checkDropKeyBossEvent
    /// stop rolling once it reaches 2, while DropLiXiSpecial raises it without checking.
    /// </summary>
    private int countDropEvent;
    /// <summary>
    /// Listeners added here are removed in OnDisable with the same type arguments, so a disabled
    /// component gets no deaths.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<Actor, Actor, int>("killby", OnDeathBy);
        Messenger.AddListener<int, Transform>("wghd", OnGhostDeathHappy);
    }
    void OnDisable()
    {
        Messenger.RemoveListener<Actor, Actor, int>("killby", OnDeathBy);
        Messenger.RemoveListener<int,Transform>("wghd", OnGhostDeathHappy);
    }
    void Awake()
    {
        _runePrefabDict = new Dictionary<int, GameObject>();
        countDropEvent = 0;
        for (int i = 0; i < 6; i++)
        {
            _runePrefabDict.Add(i, Resources.Load<GameObject>("Rune/Rune" + i));
        }
        _materialSpecial = Resources.Load<GameObject>("UIGP/materialSpecialDrop");
        _material = Resources.Load<GameObject>("UIGP/materialDrop");
        _ancientToken = Resources.Load<GameObject>("UIGP/ancientTokenDrop");
        _materialUp = Resources.Load<GameObject>("UIGP/materialUpDrop");
        _item = Resources.Load<GameObject>("UIGP/ItemDrop");
        _gold = Resources.Load<GameObject>("UIGP/GoldDrop");
        _goldSmall = Resources.Load<GameObject>("UIGP/goldSmallDrop");
        _gemDrop = Resources.Load<GameObject>("UIGP/gemDrop");
        _soulDrop = Resources.Load<GameObject>("UIGP/soulDrop");
        // Event
        _candyEvent = Resources.Load<GameObject>("UIGP/EventCandy");
        _snowballEvent = Resources.Load<GameObject>("UIGP/EventSnowball");
        _hatEvent = Resources.Load<GameObject>("UIGP/EventHat");
        _changeEvent = Resources.Load<GameObject>("UIGP/EventChangeItem");
        _keyBossEvent = Resources.Load<GameObject>("UIGP/EventKeyBoss");
        _openInvenEvent = Resources.Load<GameObject>("UIGP/EventOpenInven");
    }
    /// <summary>
    /// Entry for every kill message. It filters, raises kill-count events, then routes by defender
    /// Id: below 80 normal drops, 80 to 99 boss, 100 to 105 elite, 1000 special, 200 black ghost,
    /// 201 totem. Ids of 106 and above other than 1000 drop nothing but still count toward
    /// MissionEvent and experience.
    /// </summary>
    void OnDeathBy(Actor _def, Actor _attacker, int idSkill)
    {
        if (_def == null || _attacker == null)
        {
            return;
        }
        // Only team 1 deaths are counted.
        if (_def.TeamId == 1 && _def != _actorTam)
        {
            _actorTam = _def;
            EventManager.TriggerEvent("TimeEnemyKiller", _attacker.Id, null);
            EventManager.TriggerEvent("HeroEnemyKiller", _attacker.Id, null);
            EventManager.TriggerEvent("LeaderEnemyKiller", _attacker.Id, null);
            if (idSkill == 0 && _attacker.Id == 0)
            {
                EventManager.TriggerEvent("RotateKillEnemy", null, null);
            }
            // Any non-negative skill id counts toward skill missions, and DeathByHero then maps
            // specific hero and skill pairs.
            if (idSkill > -1)
            {
                EventManager.TriggerEvent("SkillEnemyKiller", _attacker.Id, null);
                DeathByHero(_attacker.Id, idSkill);
            }
            if (_def.Id != 200 && _def.Id != 201)
            {
                if (_def.Id < 100)
                {
                    // Leader missions fire only when the killer is the hero in the first battle
                    // slot; this covers bosses too.
                    if (_attacker.Id == GameManager.heroesBattle[0])
                    {
                        DeathByLeader(_def.Id);
                    }
                    if (_def.Id < 80)
                    {
                        checkDropWhenDie(_def);
                    }
                    else
                    {
                        BossDeath(_def);
                        checkDropBossWhenDie(_def);
                    }
                }
                else
                {
                    if (_def.Id < 106)
                    {
                        checkDropEliteWhenDie(_def);
					}
					else
					{
						if (_def.Id == 1000)
							DropLiXiSpecial(_def);
                    }
                }
                // Reached for every Id except 200 and 201, including Ids that take no drop branch.
                EventManager.TriggerEvent("MissionEvent", 0, 1);
                _UIGamePlay.DeathEatExp();
            }
            else if (_def.Id == 200)
            {
                checkDropBlackGhost(_def);
            }
            else if (_def.Id == 201)
            {
                // Id 201 only matters when the object carries the PeachTotem tag, and it gives no
                // drops or experience.
                if (_def.CompareTag("PeachTotem"))
                {
                    EventManager.TriggerEvent("KillColumnBoss", null, null);
                }
            }
        }
    }
    /// <summary>
    /// The id argument is unused; only the position decides where the drop appears.
    /// </summary>
    void OnGhostDeathHappy(int _id, Transform pos)
    {
        checkDropWhiteGhost(pos);
    }
    /// <summary>
    /// Missions 26 and 27 complete when their stored progress equals the boss index, Id minus 80.
    /// For Id 83 the progress must be 3. Setting receive to 1 stops the same mission from firing
    /// again, and mission 27 also needs exactly one filled hero slot.
    /// </summary>
    void BossDeath(Actor _ac)
    {
        if (_ac.Id >= 80 && _ac.Id < 100)
        {
            if ((float)DataController.ListMissionSystem[26].progress == _ac.Id - 80 &&
                DataController.ListMissionSystem[26].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", 26, 1);
                DataController.ListMissionSystem[26].receive = 1;
            }
            if (checkHero() == 1 && (float)DataController.ListMissionSystem[27].progress == _ac.Id - 80 &&
                DataController.ListMissionSystem[27].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", 27, 1);
                DataController.ListMissionSystem[27].receive = 1;
            }
            EventManager.TriggerEvent("MissionEvent", 1, 1);
        }
    }
    /// <summary>
    /// Counts filled slots among the first three entries of heroesBattle, where -1 marks an empty
    /// slot.
    /// </summary>
    int checkHero()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Maps a hero id and skill id pair to a single mission event. Pairs not listed do nothing.
    /// </summary>
    void DeathByHero(int idHr, int id)
    {
        switch (idHr)
        {
            case 0:
                if (id == 0)
                {
                    EventManager.TriggerEvent("MissionSystem", 28, 1);
                }
                else if (id == 2)
                {
                    EventManager.TriggerEvent("MissionSystem", 29, 1);
                }
                break;
            case 1:
                if (id == 2)
                {
                    EventManager.TriggerEvent("MissionSystem", 30, 1);
                }
                break;
            case 2:
                if (id == 0)
                {
                    EventManager.TriggerEvent("MissionSystem", 32, 1);
                }
                else if (id == 5)
                {
                    EventManager.TriggerEvent("MissionSystem", 31, 1);
                }
                break;
            case 3:
                if (id == 2)
                {
                    EventManager.TriggerEvent("MissionSystem", 33, 1);
                }
                break;
            case 4:
                if (id == 0)
                {
                    EventManager.TriggerEvent("MissionSystem", 34, 1);
                }
                else if (id == 2)
                {
                    EventManager.TriggerEvent("MissionSystem", 35, 1);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Ids 0 to 25 map to the same mission number. Ids 26 to 31 are shifted by 45, so 26 gives 71
    /// and 31 gives 76. Ids 32 to 79 only feed the shared mission 1000. Boss ids 80 to 99 also
    /// reach this method but can only trigger the special missions.
    /// </summary>
    void DeathByLeader(int idTarget)
    {
        if (idTarget < 26)
        {
            EventManager.TriggerEvent("MissionSystem", idTarget, 1);
        }
        else if (idTarget >= 26 && idTarget < 32)
        {
            EventManager.TriggerEvent("MissionSystem", idTarget + 45, 1);
        }
        if (idTarget < 80)
        {
            EventManager.TriggerEvent("MissionSystem", 1000, 1);
        }
        // Special missions advance only while one is active and the leader is hero 3 or 11.
        if (GameManager.idMissionSpecial != -1)
        {
            switch (GameManager.heroesBattle[0])
            {
                case 3:
                    EventManager.TriggerEvent("MissionSpecial", 3, 1);
                    break;
                case 11:
                    EventManager.TriggerEvent("MissionSpecial", 11, 1);
                    break;
                default:
                    break;
            }
        }
    }
    void checkDropBlackGhost(Actor _ac)
    {
        // Runes drop only while the UI's isNotGhost flag is false.
        if (!_UIGamePlay.isNotGhost)
        {
            DropRune(_ac.transform);
        }
    }
    void DropRune(Transform pos)
    {
        int a = Random.Range(0, 6);
        PoolFactory.Spawn(_runePrefabDict[a], pos.position, Quaternion.identity);
    }
    /// <summary>
    /// DROP ITEM
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropWhenDie(Actor _ac)
    {
        // Minions skip every random roll, and tutorial step 0 skips them too.
        if (_ac.gameObject.GetComponent<Minion>() == null)
        {
            if ((int)GameManager.Tutorial != 0)
            {
                float x = Random.Range(0f, 100f);
                // On level 2 the small gold threshold is 1.5 + 4 = 5.5 percent, and large gold
                // needs a roll of at least 99.99 - 0.2 = 99.79.
                if (x < 1.5f + (2 * (int)GameManager.key_EasyHardHelll))
                {
                    checkdropGold(_ac, 0);
                }
                else if (x >= 99.99f - (0.1f * (int)GameManager.key_EasyHardHelll))
                {
                    checkdropGold(_ac, 1);
                }
                checkDropMaterial(_ac);
                float rdMaterial = Random.Range(0f, 100f);
                // Ancient token chance is 2 percent on level 1, 5 percent on level 2 and zero on
                // level 0.
                if ((int)GameManager.key_EasyHardHelll == 1)
                {
                    if (rdMaterial < 2f)
                    {
                        checkDropAncientToken(_ac);
                    }
                }
                else if ((int)GameManager.key_EasyHardHelll == 2)
                {
                    if (rdMaterial < 5f)
                    {
                        checkDropAncientToken(_ac);
                    }
                }
                // Type 0 selects the normal-enemy chances in both event rolls.
                checkDropMaterialEvent(_ac, 0);
                checkDropKeyBossEvent(_ac, 0);
            }
        }
        // Tutorial steps 1 and 5 each give one guaranteed common item, in that order.
        // countDropItem must be 0 at step 1 and 1 at step 5, and it is raised after the drop so
        // each step fires once. These two branches apply to minions as well.
        if ((int)GameManager.Tutorial == 1 && (int)GameManager.countDropItem == 0)
        {
            DropItem(_ac, 0);
            GameManager.countDropItem += 1;
        }
        else if ((int)GameManager.Tutorial == 5 && (int)GameManager.countDropItem == 1)
        {
            DropItem(_ac, 0);
            GameManager.countDropItem += 1;
        }
        else if ((int)GameManager.Tutorial != 1 && (int)GameManager.Tutorial != 5
            && _ac.gameObject.GetComponent<Minion>() == null)
        {
            checkdropItem(_ac);
        }
    }
    /// <summary>
    /// DROP ITEM ELITE
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropEliteWhenDie(Actor _ac)
    {
        // Elite gold: on level 1 a roll below 90 gives three small piles, otherwise one large
        // pile. On level 0 the small branch covers the whole range below 100.
        float x = Random.Range(0f, 100f);
        if (x < 100f - 10 * (int)GameManager.key_EasyHardHelll)
        {
            for (int i = 0; i < 3; i++)
            {
                checkdropGold(_ac, 0);
            }
        }
        else
        {
            checkdropGold(_ac, 1);
        }
        float rdDrop = Random.Range(0f, 100f);
        // On level 2 a roll below 5 gives a common item and a roll of 98 or more gives a color 1
        // item. The two bands do not overlap for levels 0 to 2.
        if (rdDrop < 1 + (2 * (int)GameManager.key_EasyHardHelll))
        {
            DropItem(_ac, 0);
        }
        else if (rdDrop >= 100f - (int)GameManager.key_EasyHardHelll)
        {
            DropItem(_ac, 1);
        }
        float rdMaterialSpcial = Random.Range(0f, 100f);
        // Level 1 can only give type 1000, at 1 percent. Levels 0 and 2 give 1000 at 2 percent and
        // 1001 at 0.3 percent.
        if ((int)GameManager.key_EasyHardHelll == 1)
        {
            if (rdMaterialSpcial < 1)
            {
                DropMaterialSpecial(_ac, 1000);// Hard
            }
        }
        else
        {
            if (rdMaterialSpcial < 2)
            {
                DropMaterialSpecial(_ac, 1000);
            }
            else if (rdMaterialSpcial >= 99.7f)
            {
                DropMaterialSpecial(_ac, 1001);
            }
        }
        // Upgrade materials and ancient tokens are only for levels above 0. Level 1 gives types
        // 100 to 102 at 10 percent each, and level 2 adds 103 to 105 at 3 percent each.
        if ((int)GameManager.key_EasyHardHelll > 0)
        {
            float rdMaterialUp = Random.Range(0f, 100f);
            if ((int)GameManager.key_EasyHardHelll == 1)// Hard
            {
                if (rdMaterialUp < 10)
                {
                    checkDropMaterialUp(_ac, 100);
                }
                else if (rdMaterialUp < 20)
                {
                    checkDropMaterialUp(_ac, 101);
                }
                else if (rdMaterialUp < 30)
                {
                    checkDropMaterialUp(_ac, 102);
                }
            }
            else if ((int)GameManager.key_EasyHardHelll == 2)// Helll
            {
                if (rdMaterialUp < 10)
                {
                    checkDropMaterialUp(_ac, 100);
                }
                else if (rdMaterialUp < 20)
                {
                    checkDropMaterialUp(_ac, 101);
                }
                else if (rdMaterialUp < 30)
                {
                    checkDropMaterialUp(_ac, 102);
                }
                else if (rdMaterialUp < 33)
                {
                    checkDropMaterialUp(_ac, 103);
                }
                else if (rdMaterialUp < 36)
                {
                    checkDropMaterialUp(_ac, 104);
                }
                else if (rdMaterialUp < 39)
                {
                    checkDropMaterialUp(_ac, 105);
                }
            }
            // Integer Random.Range excludes the maximum, so this gives 3 to 5 tokens.
            int count = Random.Range(3, 6);
            for (int j = 0; j < count; j++)
            {
                checkDropAncientToken(_ac);
            }
        }
        // Type 1 selects the elite chances.
        checkDropMaterialEvent(_ac, 1);
        checkDropKeyBossEvent(_ac, 1);
    }
    /// <summary>
    /// DROP MATERIAL FLY UP SPECIAL
    /// </summary>
    /// <param name="_ac"></param>
    void DropMaterialSpecial(Actor _ac, int _typeUp)
    {
        GameObject materialSpecial = PoolFactory.Spawn(_materialSpecial);
        SetPos(materialSpecial, _ac.transform);
        materialSpecial.GetComponent<MaterialDrop>().type = _typeUp;
    }
    /// <summary>
    /// DROP MATERIAL FLY
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropMaterial(Actor _ac)
    {
        // Normal enemies (Id below 80) roll 5 + 2 × level percent, which is 9 percent on level 2.
        // Bosses roll only on level 2, at 15 percent.
        if (_ac.Id < 80)
        {
            float rdMaterial = Random.Range(0f, 100f);
            if (rdMaterial < 5 + (2 * (int)GameManager.key_EasyHardHelll))
            {
                DropMaterial(_ac);
            }
        }
        else
        {
            if ((int)GameManager.key_EasyHardHelll == 2)
            {
                float rdMaterial = Random.Range(0f, 100f);
                if (rdMaterial < 15f)
                {
                    DropMaterial(_ac);
                }
            }
        }
    }
    /// <summary>
    /// DROP MATERIAL FLY (all)
    /// </summary>
    /// <param name="_ac"></param>
    void DropMaterial(Actor _ac)
    {
        GameObject material = PoolFactory.Spawn(_material);
        SetPos(material, _ac.transform);
        // The material type is the dead actor's own Id, so each enemy kind yields its own
        // material.
        material.GetComponent<MaterialDrop>().type = _ac.Id;
    }
    /// <summary>
    /// DROP MATERIAL FLY (ANCIENTS TOKEN)
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropAncientToken(Actor _ac)
    {
        // Spawned with no amount or type set; SetPos only places and launches it.
        GameObject material = PoolFactory.Spawn(_ancientToken);
        SetPos(material, _ac.transform);
    }
    /// <summary>
    /// DROP MATERIAL FLY UP (100: star_ultimate100, 101: star_ultimate200, 102: star_ultimate300)
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropMaterialUp(Actor _ac, int _typeUp)
    {
        GameObject materialUp = PoolFactory.Spawn(_materialUp);
        SetPos(materialUp, _ac.transform);
        materialUp.GetComponent<MaterialDrop>().type = _typeUp;
    }
    /// <summary>
    /// DROP ITEM FLY
    /// </summary>
    /// <param name="_ac"></param>
    void checkdropItem(Actor _ac)
    {
        // Common item chance is 1 + level percent. A color 1 item needs a roll of at least 100 -
        // 0.1 × level, which is 99.8 on level 2.
        float x = Random.Range(0f, 100f);
        // Common
        if (x < 1f + (1 * (int)GameManager.key_EasyHardHelll))
        {
            DropItem(_ac, 0);
        }
        else if (x >= 100d - (0.1 * (int)GameManager.key_EasyHardHelll))
        {
            DropItem(_ac, 1);
        }
    }
    void DropItem(Actor _ac, int _idColor)
    {
        GameObject item = PoolFactory.Spawn(_item);
        SetPos(item, _ac.transform);
        item.GetComponent<ItemDrop>().idColor = _idColor;
    }
    /// <summary>
    /// DROP GOLD
    /// </summary>
    /// <param name="_ac"></param>
    /// <param name="id">2: gold nho boss</param>
    void checkdropGold(Actor _ac, int id)
    {
        // Id 1 spawns large gold worth Monsterlevel × 15. Other ids spawn small gold worth
        // Monsterlevel × 2, or Monsterlevel × 2 / 5 for id 2, rounded and raised to at least 1.
        // For Monsterlevel 3 that gives large 45, small 6, and boss small 1.2 rounded to 1.
        GameObject Coins;
        if (id == 1)
        {
            Coins = PoolFactory.Spawn(_gold);
            Coins.GetComponent<AllDrop>().number = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 15);
        }
        else
        {
            Coins = PoolFactory.Spawn(_goldSmall);
            int number = 0;
            if (id == 2)
                number = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 2f / 5f);
            else
                number = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 2);
            if (number < 1)
            {
                number = 1;
            }
            Coins.GetComponent<AllDrop>().number = number;
        }
        SetPos(Coins, _ac.transform);
    }
    void DropGem(Actor _ac, int _number)
    {
        GameObject Gem = PoolFactory.Spawn(_gemDrop);
        Gem.GetComponent<AllDrop>().number = _number;
        SetPos(Gem, _ac.transform);
    }
    void DropSoul(Actor _ac, int _number)
    {
        GameObject Soul = PoolFactory.Spawn(_soulDrop);
        Soul.GetComponent<AllDrop>().number = _number;
        SetPos(Soul, _ac.transform);
    }
    /// <summary>
    /// Every spawn helper ends here. RunDoJump gets the death position and the current wave count.
    /// </summary>
    void SetPos(GameObject _Obj, Transform pos)
    {
        _Obj.transform.position = new Vector3(pos.position.x, pos.position.y, pos.position.y);
        _Obj.GetComponent<AllDrop>().RunDoJump(pos.position, _UIGamePlay._SpawnEnemy.countWave);
    }

    /// <summary>
    /// Integer roll from 0 to 99. Below 60 gives large gold (60 percent), 60 to 79 gives gems worth
    /// 10 to 49 (20 percent), and 80 to 99 gives souls worth 50 to 99 (20 percent).
    /// </summary>
    void checkDropWhiteGhost(Transform pos)
    {
        GameObject GoldWhite;
        int a = Random.Range(0, 100);
        if (a < 60)
        {
            GoldWhite = PoolFactory.Spawn(_gold);
            GoldWhite.GetComponent<AllDrop>().number = Mathf.RoundToInt(_UIGamePlay._SpawnEnemy.Monsterlevel * 15);
        }
        else if (a < 80)
        {
            GoldWhite = PoolFactory.Spawn(_gemDrop);
            GoldWhite.GetComponent<AllDrop>().number = Random.Range(10, 50);
        }
        else
        {
            GoldWhite = PoolFactory.Spawn(_soulDrop);
            GoldWhite.GetComponent<AllDrop>().number = Random.Range(50, 100);
        }
        SetPos(GoldWhite, pos);
    }
    /// <summary>
    /// BOSS DROP 
    /// </summary>
    /// <param name="_ac"></param>
    void checkDropBossWhenDie(Actor _ac)
    {
        // Boss drops start with a material roll and ten small piles at the reduced id 2 value,
        // then one banded roll by level.
        checkDropMaterial(_ac);
        for (int i = 0; i < 10; i++)
        {
            checkdropGold(_ac, 2);
        }
        float rdGold = Random.Range(0f, 100f);
        // On level 0, rolls of 90 and up give nothing. Levels 1 and 2 split the top band into
        // color 1 items and upgrade materials.
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                if (rdGold < 20)//20%
                {
                    checkdropGold(_ac, 1);
                }
                else if (rdGold < 40)//20%
                {
                    // Integer ranges exclude the maximum, so this gives 1 to 3 gems, and the
                    // branch below gives 4 to 10 souls.
                    int _number = Random.Range(1, 4);
                    DropGem(_ac, _number);
                }
                else if (rdGold < 60)//20%
                {
                    int _number = Random.Range(4, 11);
                    DropSoul(_ac, _number);
                }
                else if (rdGold < 90)//30%
                {
                    DropItem(_ac, 0);
                } 
                break;
            case 1:
                if (rdGold < 18)
                {
                    checkdropGold(_ac, 1);
                }
                else if (rdGold < 36)
                {
                    int _number = Random.Range(2, 5);
                    DropGem(_ac, _number);
                }
                else if (rdGold < 61)
                {
                    int _number = Random.Range(8, 16);
                    DropSoul(_ac, _number);
                }
                else if (rdGold < 91)
                {
                    DropItem(_ac, 0);
                }
                else if (rdGold < 92.5)
                {
                    DropItem(_ac, 1);
                }
                else if (rdGold < 95)
                {
                    checkDropMaterialUp(_ac, 100);
                }
                else if (rdGold < 97.5)
                {
                    checkDropMaterialUp(_ac, 101);
                }
                else
                {
                    checkDropMaterialUp(_ac, 102);
                }
                // Tokens are added whatever the banded result was: 1 to 4 on level 1.
                int rd1 = Random.Range(1, 5);
                for (int i = 0; i < rd1; i++)
                {
                    checkDropAncientToken(_ac);
                }
                break;
            case 2:
                if (rdGold < 17)
                {
                    checkdropGold(_ac, 1);
                }
                else if (rdGold < 34)
                {
                    int _number = Random.Range(2, 5);
                    DropGem(_ac, _number);
                }
                else if (rdGold < 59)
                {
                    int _number = Random.Range(8, 16);
                    DropSoul(_ac, _number);
                }
                else if (rdGold < 89)
                {
                    DropItem(_ac, 0);
                }
                else if (rdGold < 91)
                {
                    DropItem(_ac, 1);
                }
                else if (rdGold < 93.5)
                {
                    checkDropMaterialUp(_ac, 100);
                }
                else if (rdGold < 96)
                {
                    checkDropMaterialUp(_ac, 101);
                }
                else if (rdGold < 98.5)
                {
                    checkDropMaterialUp(_ac, 102);
                }
                else if (rdGold < 99f)
                {
                    checkDropMaterialUp(_ac, 103);
                }
                else if (rdGold < 99.5f)
                {
                    checkDropMaterialUp(_ac, 104);
                }
                else
                {
                    checkDropMaterialUp(_ac, 105);
                }
                // 3 to 6 tokens on level 2.
                int rd2 = Random.Range(3, 7);
                for (int i = 0; i < rd2; i++)
                {
                    checkDropAncientToken(_ac);
                }
                break;
        }
        // Type 2 selects the boss chances.
        checkDropMaterialEvent(_ac, 2);
        checkDropKeyBossEvent(_ac, 2);
    }
	void checkDropMaterialEvent(Actor _ac, int typeEnemy)
	{
		// Rolls only while typeEventWeek is 0 and fewer than two event pickups exist. Chances are
		// 1.2, 15 and 10 percent for normal, elite and boss kills; any other type rolls but drops
		// nothing.
		if ((int)GameManager.typeEventWeek == 0 && countDropEvent < 2)
        {
            float a = Random.Range(0f, 100f);
            switch (typeEnemy)
            {
                case 0:
                    if (a < 1.2f)
                    {
                        DropMaterialEventChangeItem(_ac);
                        return;
                    }
                    break;
                case 1:
                    if (a < 15f)
                    {
                        DropMaterialEventChangeItem(_ac);
                        return;
                    }
                    break;
                case 2:
                    if (a < 10)
                    {
                        DropMaterialEventChangeItem(_ac);
                        return;
                    }
                    break;
                default:
                    break;
            }            
        }
	}
    void DropMaterialKeyBossEvent(Actor _ac)
    {
        GameObject material = PoolFactory.Spawn(_keyBossEvent);
        // Raising the count here lets the cap in both event rolls include this pickup.
        countDropEvent++;
        SetPos(material, _ac.transform);
    }

    void DropMaterialEventChangeItem(Actor _ac)
    {
        GameObject material = PoolFactory.Spawn(_changeEvent);
        countDropEvent++;
        SetPos(material, _ac.transform);
    }
    void DropMaterialEvent(Actor _ac, int _type)
    {
        GameObject material;
        if (_type == 0) { material = PoolFactory.Spawn(_candyEvent); }
        else if (_type == 1) { material = PoolFactory.Spawn(_snowballEvent); }
        else { material = PoolFactory.Spawn(_hatEvent); }
        countDropEvent++;
        SetPos(material, _ac.transform);
    }
	/// <summary>
    /// DROP Special LiXi
    /// </summary>
    void DropLiXiSpecial(Actor _ac)
    {
        // Id 1000 kills always drop this, with no cap check. The count still rises, which can
        // block later event rolls.
        GameObject material = PoolFactory.Spawn(_openInvenEvent);
        countDropEvent++;
        SetPos(material, _ac.transform);
    }
    /// <summary>
    /// Not tied to typeEventWeek. Every caller runs it after checkDropMaterialEvent, so a
    /// change-item drop that brings the count to 2 blocks this roll. Chances are 0.3, 2 and 1
    /// percent for normal, elite and boss kills.
    /// </summary>
    void checkDropKeyBossEvent(Actor _ac, int typeEnemy)
    {
        if (countDropEvent < 2)
        {
            float a = Random.Range(0f, 100f);
            switch (typeEnemy)
            {
                case 0:
                    if (a < 0.3f)
                    {
                        DropMaterialKeyBossEvent(_ac);
                        return;
                    }
                    break;
                case 1:
                    if (a < 2f)
                    {
                        DropMaterialKeyBossEvent(_ac);
                        return;
                    }
                    break;
                case 2:
                    if (a < 1f)
                    {
                        DropMaterialKeyBossEvent(_ac);
                        return;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
