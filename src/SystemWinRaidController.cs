/*
 * Settles and shows the rewards of a won raid. Start credits the stage's bonus coin and soul. It
 * then replays a kill of every monster in the stage's spawn string and rolls drops, which go
 * straight into GameManager counters or the item bag. The drops are also logged in AllDropMaterial
 * and ListItemDrop, and ShowItemDrop turns those logs into UI rows. Hero exp is credited in the
 * same pass. Team exp is credited later, on the first completion of the Spine win animation, which
 * also starts the star and board animations; team and hero level-ups loop until exp runs short,
 * each queuing a mail.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector arrays must line up with the hero slots. SetIconHero walks IconHero and indexes
/// GameManager.heroesBattle and bgHero with the same i. SetEatExpHero walks heroesBattle and
/// indexes textExpHero, textLevelHero and clipExpHero with that slot. stars and pointStars need at
/// least countStar entries.
/// </summary>
public class SystemWinRaidController : MonoBehaviour
{
	/// <summary>
	/// Must be set before Start runs. It selects the spawn data, the row of expTeamFollowEnergy
	/// (curStage / 12) and the item level band used by GetLevelIDRandom (blocks of 12 stages).
	/// </summary>
	public ObscuredInt curStage;
    /// <summary>
    /// Fixed to 5 in Start. It picks bonus entry countStar - 1 and sets how many stars ShowStars
    /// reveals.
    /// </summary>
    private ObscuredInt countStar;
    /// <summary>
    /// Starts as the stage bonus gold after the per-mode scaling, then grows with every dropGold
    /// call during the kill replay.
    /// </summary>
    private ObscuredInt _totalCoin;
    /// <summary>
    /// Starts as the stage bonus soul after the per-mode scaling, then grows with every DropSoul
    /// call from boss kills.
    /// </summary>
    private ObscuredInt _totalSoul;
    /// <summary>
    /// Team exp gain, computed in SetTextCoinAndSoul and credited only later in SetExp.
    /// </summary>
    private ObscuredInt _totalExp;
    /// <summary>
    /// Energy value taken from StageInfo for the current key_EasyHardHelll, used as the base of the
    /// team exp gain.
    /// </summary>
    private ObscuredInt _energy;
    public Spine.Unity.SkeletonGraphic skeletonWin;
    public GameObject starSkeletonWin;
    public GameObject Board;
    public GameObject[] stars;
    public GameObject ItemDropShow;
    public GameObject MaterialDropShow;
    public GameObject[] bgHero;
    public Transform[] pointStars;
    public Transform pointParentItem;
    public Text textCoin;
    public Text textSoulStone;
    public Text textExpStage;
    public Text textExpLevelTeam;
    public Text textLevelTeam;
    public Image imgAvatar;
    public Image clipExp;
    public Image[] IconHero;
    public Image[] clipExpHero;
    public Text[] textExpHero;
    public Text[] textLevelHero;
    public GameObject effects;
    public StageInfo _stageInfo;
    public WindowStageController _windowStage;
    private float count = 0f;
    /// <summary>
    /// Guards AnimComplete so that exp is credited and stars are shown once, even if the animation
    /// completes several times.
    /// </summary>
    private bool isWin = false;
    private ObscuredInt coinStage;
    /// <summary>
    /// Total monsters in the stage, summed from the count halves of the spawn string; also the
    /// number of kill rolls.
    /// </summary>
    private int numberMonster;
    /// <summary>
    /// Chosen per key_EasyHardHelll before any kill is rolled; it scales every gold drop and the
    /// hero exp total.
    /// </summary>
    private int Monsterlevel;
    /// <summary>
    /// Hero exp pool before it is split among the filled hero slots.
    /// </summary>
    private float totalExpHero;
    /// <summary>
    /// Team exp multiplier per block of 12 stages. The seven entries cover curStage 0 to 83; for
    /// example, curStage 30 gives index 2 and factor 2.
    /// </summary>
    private float[] expTeamFollowEnergy = new float[7] { 1.5f, 1.7f, 2f, 2.5f, 3f, 3.5f, 4f };
    private string[] MonsterSpawn3;
    private string[] IDAndQltEnemyAll;
    private string[] IDAndQltEnemy;
    private SpawnEnemiesStg _SpawnData;
    /// <summary>
    /// Counts event drops for this screen only; checkDropMaterialEvent stops rolling once it
    /// reaches 5, across all kills combined.
    /// </summary>
    private int countDropEvent;
    /// <summary>
    /// Value the team exp bar currently shows, driven through runClipExp by the tweens.
    /// </summary>
    private float _exp;
    /// <summary>
    /// Target value for the next team bar tween, in exp of the current level.
    /// </summary>
    private float _expTeam;
    /// <summary>
    /// Exp still to be added to the bar after the current tween; after a level-up it holds the
    /// overflow carried into the next level.
    /// </summary>
    private float _expThua;
    /// <summary>
    /// Last plain bar tween, kept so it can be completed before a new one starts on runClipExp.
    /// </summary>
    private Tween _tween2;
    /// <summary>
    /// levelID, types, heroID and idColor are scratch fields. DropItem's helpers fill them and
    /// AddItemToList reads them, so that call order must hold. heroID is only re-rolled when types
    /// is 0, so it otherwise keeps its previous value.
    /// </summary>
    private int levelID;
    private int types;
    private int heroID;
    private int idColor;
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Log of every non-item drop as an int code, one entry per unit: enemy ids below 100 for
    /// normal materials, 100 to 105 for upgrade materials, 1000 and 1001 for special materials,
    /// 2000 per token, and 3000 to 3002 for event items. The ranges do not overlap, so ShowItemDrop
    /// can group by code.
    /// </summary>
    private List<int> AllDropMaterial = new List<int>();
    /// <summary>
    /// Items actually placed in the bag during this screen, kept for display.
    /// </summary>
    private List<ItemController> ListItemDrop = new List<ItemController>();
    private string[][] MonsterSpawn = new string[3][];
    /// <summary>
    /// Parallel to ListNumberMonster: index i of each refers to the same monster type, and both
    /// shrink together in the kill loop.
    /// </summary>
    private List<int> ListIDMonster = new List<int>();
    private List<int> ListNumberMonster = new List<int>();
    /// <summary>
    /// Scratch lists for splitting the spawn string: comma pieces first, then the flattened
    /// underscore pieces.
    /// </summary>
    private List<string> ListStringTam = new List<string>();
    private List<string> ListStringTam2 = new List<string>();
    private float[] percentGemGoldBoss = new float[3] { 20f, 18f, 17f };

    /// <summary>
    /// The order matters. countStar must be set before SetTextCoinAndSoul indexes the bonus, and
    /// the drops must be rolled before ShowItemDrop reads the lists.
    /// </summary>
    private void Start()
    {
        // Empties the drop logs so that only this screen's drops are shown.
        ListItemDrop.Clear();
        AllDropMaterial.Clear();
        countStar = 5;
        Board.SetActive(value: false);
        // Subscribed to every completion of the win animation; AnimComplete uses isWin to act only
        // once.
        skeletonWin.AnimationState.Complete += AnimComplete;
        // Places the win skeleton 200 units up so that the bounce tween drops it into place.
        skeletonWin.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 200f, 0f);
        skeletonWin.transform.DOLocalMoveY(0f, 0.5f).SetEase(Ease.OutBounce);
        SetAvatar();
        SetIconHero();
        SetTextCoinAndSoul();
        RandomItemAndMaterialDrop();
        CheckEventMissionWin();
        StartCoroutine(StartEffectFireWork());
        ShowItemDrop();
    }

    private void SetAvatar()
    {
        // Sprite path is built from GameManager.idAvatar; SetNativeSize then sizes the image to
        // that sprite.
        Sprite sprite = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        imgAvatar.sprite = sprite;
        imgAvatar.SetNativeSize();
    }

    /// <summary>
    /// Turns the stage spawn string into a random kill sequence. Example: "3_2,81_1" gives ids [3,
    /// 81], counts [2, 1] and numberMonster 3, so three OnDeath rolls happen. It ends by sizing and
    /// handing out hero exp.
    /// </summary>
    private void RandomItemAndMaterialDrop()
    {
        numberMonster = 0;
        ListIDMonster.Clear();
        ListNumberMonster.Clear();
        ListStringTam.Clear();
        ListStringTam2.Clear();
        _SpawnData = DataController.GetStageInfoSpawnByIDStage(curStage);
        // Splitting on ',' gives one "id_count" entry per monster type.
        IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');
        for (int j = 0; j < IDAndQltEnemyAll.Length; j++)
        {
            ListStringTam.Add(IDAndQltEnemyAll[j]);
        }
        for (int j = 0; j < ListStringTam.Count; j++)
        {
            // Each entry's pieces are appended flat, so even positions in ListStringTam2 are ids
            // and odd positions are counts.
            IDAndQltEnemy = ListStringTam[j].Split('_');
            for (int i = 0; i < IDAndQltEnemy.Length; i++)
            {
                ListStringTam2.Add(IDAndQltEnemy[i]);
            }
        }
        for (int j = 0; j < ListStringTam2.Count; j++)
        {
            if (j % 2 == 0)
            {
                ListIDMonster.Add(int.Parse(ListStringTam2[j]));
            }
            else
            {
                ListNumberMonster.Add(int.Parse(ListStringTam2[j]));
                numberMonster += int.Parse(ListStringTam2[j]);
            }
        }
        // Monsterlevel must be set before the kill loop because dropGold reads it. A key outside 0
        // to 2 leaves the previous value.
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                Monsterlevel = _SpawnData.Monsterlevel;
                break;
            case 1:
                Monsterlevel = _SpawnData.MonsterlevelHard;
                break;
            case 2:
                Monsterlevel = _SpawnData.MonsterlevelHell;
                break;
        }
        // Each pass picks a remaining type at random, spends one of its count and rolls that
        // enemy's drops. Every listed monster is therefore rolled exactly once, in random order.
        for (int k = 0; k < numberMonster; k++)
        {
            int randomEnemy = Random.Range(0, ListIDMonster.Count);
            if (ListNumberMonster.Count > 0)
            {
                ListNumberMonster[randomEnemy]--;
                OnDeath(ListIDMonster[randomEnemy]);
            }
            if (ListNumberMonster.Count > 0)
            {
                // An exhausted type is removed from both lists at the same index, so it is never
                // picked again and the two lists stay aligned.
                if (ListNumberMonster[randomEnemy] <= 0)
                {
                    ListIDMonster.RemoveAt(randomEnemy);
                    ListNumberMonster.RemoveAt(randomEnemy);
                }
            }
        }
        // Truncated to a whole number; for example, 3 monsters at Monsterlevel 10 give 3 * 10 *
        // 1.5 = 45.
        totalExpHero = (int)(numberMonster * Monsterlevel * 1.5f);
        SetEatExpHero();
    }

    /// <summary>
    /// Routes by id range: below 80 is a normal kill, 80 to 99 a boss, and 100 to 104 an elite. Ids
    /// of 105 or more roll no drops.
    /// </summary>
    private void OnDeath(int idEne)
    {
        if (idEne < 100)
        {
            if (idEne < 80)
            {
                checkDropWhenDie(idEne);
            }
            else
            {
                checkDropBossWhenDie(idEne);
            }
        }
        else if (idEne < 105)
        {
            checkDropEliteWhenDie(idEne);
        }
       
    }

    private void checkDropWhenDie(int idEne)
    {
        // With key_EasyHardHelll k, a small gold drop has chance 1.5 + 2k percent (5.5 at k = 2).
        // A large drop needs a roll of at least 99.99 - 0.1k, which is about 0.01 percent at k = 0
        // and 0.21 percent at k = 2.
        float rand = Random.Range(0f, 100f);
        if (rand < 1.5f + 2 * GameManager.key_EasyHardHelll)
        {
            dropGold(0);
        }
        else if (rand >= 99.99f - 0.1f * GameManager.key_EasyHardHelll)
        {
            dropGold(1);
        }
        checkDropMaterial(idEne);
        // One token, at 2 percent when k is 1 and 5 percent when k is 2; none at k = 0.
        float rand5 = Random.Range(0f, 100f);
        if (GameManager.key_EasyHardHelll == 1)
        {
            if (rand5 < 2)
            {
                checkDropAncientToken(1);
            }
        }
        else if (GameManager.key_EasyHardHelll == 2)
        {
            if (rand5 < 5)
            {
                checkDropAncientToken(1);
            }
        }
        checkDropMaterialEvent(0);
        // Colour 0 item at 1 + k percent; colour 1 item only when the roll reaches 100 - 0.1k.
        float rand2 = Random.Range(0f, 100f);
        if (rand2 < 1f + 1 * GameManager.key_EasyHardHelll)
        {
            DropItem(0);
        }
        else if (rand2 >= 100 - 0.1 * GameManager.key_EasyHardHelll)
        {
            DropItem(1);
        }
    }

    private void checkDropEliteWhenDie(int idEne)
    {
        // At k = 0 an elite almost always gives three small gold drops. At k = 2 it gives three
        // small drops 80 percent of the time and one large drop otherwise.
        float rand = Random.Range(0f, 100f);
        if (rand < 100 - 10 * GameManager.key_EasyHardHelll)
        {
            for (int i = 0; i < 3; i++)
            {
                dropGold(0);
            }
        }
        else
        {
            dropGold(1);
        }

        // Colour 0 item at 1 + 2k percent; colour 1 item when the roll is at least 100 - k, so 2
        // percent at k = 2.
        float rand2 = Random.Range(0f, 100f);
        if (rand2 < 1 + 2 * GameManager.key_EasyHardHelll)
        {
            DropItem(0);
        }
        else if (rand2 >= 100f - GameManager.key_EasyHardHelll)
        {
            DropItem(1);
        }
        // At k = 1 only code 1000, at 1 percent. Any other k, including 0, gives 1000 at 2 percent
        // and 1001 at 0.3 percent.
        float rand3 = Random.Range(0f, 100f);
        if (GameManager.key_EasyHardHelll == 1)
        {
            if (rand3 < 1)
            {
                DropMaterialSpecial(1000);
            }
        }
        else
        {
            if (rand3 < 2)
            {
                DropMaterialSpecial(1000);
            }
            else if (rand3 >= 99.7f)
            {
                DropMaterialSpecial(1001);
            }
        }
        // Upgrade materials and tokens need k above 0. Codes 100 to 102 get 10 percent each, and
        // at k = 2 codes 103 to 105 add 3 percent each.
        if (GameManager.key_EasyHardHelll > 0)
        {

            float rand4 = Random.Range(0f, 100f);
            if (GameManager.key_EasyHardHelll == 1)
            {
                if (rand4 < 10)
                {
                    checkDropMaterialUp(100);
                }
                else if (rand4 < 20)
                {
                    checkDropMaterialUp(101);
                }
                else if (rand4 < 30)
                {
                    checkDropMaterialUp(102);
                }
            }
            else if (GameManager.key_EasyHardHelll == 2)
            {
                if (rand4 < 10)
                {
                    checkDropMaterialUp(100);
                }
                else if (rand4 < 20)
                {
                    checkDropMaterialUp(101);
                }
                else if (rand4 < 30)
                {
                    checkDropMaterialUp(102);
                }
                else if (rand4 < 33)
                {
                    checkDropMaterialUp(103);
                }
                else if (rand4 < 36)
                {
                    checkDropMaterialUp(104);
                }
                else if (rand4 < 39)
                {
                    checkDropMaterialUp(105);
                }
            }

            // The integer Random.Range excludes its maximum, so this gives 3 to 5 tokens.
            int sl = Random.Range(3, 6);
            checkDropAncientToken(sl);
        }
        checkDropMaterialEvent(1);
    }

    private void checkDropBossWhenDie(int idEne)
    {
        // For a boss id, checkDropMaterial only rolls when k is 2.
        checkDropMaterial(idEne);
        // Ten guaranteed small gold drops of Monsterlevel * 2 / 5 each, with a minimum of 1.
        for (int i = 0; i < 10; i++)
        {
            dropGold(2);
        }
        // One roll feeds a cumulative table. At k = 0 it gives 20 percent large gold, 20 percent 1
        // to 3 gems, 20 percent 4 to 10 soul and 30 percent a colour 0 item; the last 10 percent
        // gives nothing.
        float rand = Random.Range(0f, 100f);
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                if (rand < 20f)
                {
                    dropGold(1);
                }
                else if (rand < 40f)
                {
                    int sl = Random.Range(1, 4);
                    DropGem(sl);
                }
                else if (rand < 60f)
                {
                    int sl2 = Random.Range(4, 11);
                    DropSoul(sl2);
                }
                else if (rand < 90f)
                {
                    DropItem(0);
                }
                break;
            // The k = 1 bands cover the whole 0 to 100 range, so every boss kill here yields one
            // reward. The upgrade materials 100 to 102 share the top 9 percent.
            case 1:
                if (rand < 18f)
                {
                    dropGold(1);
                }
                else if (rand < 36f)
                {
                    int sl3 = Random.Range(2, 5);
                    DropGem(sl3);
                }
                else if (rand < 61f)
                {
                    int sl4 = Random.Range(8, 16);
                    DropSoul(sl4);
                }
                else if (rand < 91f)
                {
                    DropItem(0);
                }
                else if (rand < 92.5f)
                {
                    DropItem(1);
                }
                else if (rand < 95)
                {
                    checkDropMaterialUp(100);
                }
                else if (rand < 97.5f)
                {
                    checkDropMaterialUp(101);
                }
                else
                {
                    checkDropMaterialUp(102);
                }
                // Tokens are added on top of the table roll: 1 to 4 here.
                int sll3 = Random.Range(1, 5);
                checkDropAncientToken(sll3);
                break;
            // Like k = 1 but with narrower gold and gem bands. It adds codes 103 to 105 at 0.5
            // percent each in the top band, and every roll yields a reward.
            case 2:
                if (rand < 17f)
                {
                    dropGold(1);
                }
                else if (rand < 34f)
                {
                    int sl5 = Random.Range(2, 5);
                    DropGem(sl5);
                }
                else if (rand < 59f)
                {
                    int sl6 = Random.Range(8, 16);
                    DropSoul(sl6);
                }
                else if (rand < 89f)
                {
                    DropItem(0);
                }
                else if (rand < 91f)
                {
                    DropItem(1);
                }
                else if (rand < 93.5f)
                {
                    checkDropMaterialUp(100);
                }
                else if (rand < 96f)
                {
                    checkDropMaterialUp(101);
                }
                else if (rand < 98.5f)
                {
                    checkDropMaterialUp(102);
                }
                else if (rand < 99f)
                {
                    checkDropMaterialUp(103);
                }
                else if (rand < 99.5f)
                {
                    checkDropMaterialUp(104);
                }
                else
                {
                    checkDropMaterialUp(105);
                }
                // 3 to 6 tokens at k = 2.
                int sll6 = Random.Range(3, 7);
                checkDropAncientToken(sll6);
                break;
        }
        checkDropMaterialEvent(2);
    }

    /// <summary>
    /// The code minus 1000 indexes GameManager.MaterialCondition, so only codes 1000 and above map
    /// into that array.
    /// </summary>
    private void DropMaterialSpecial(int _typeUp)
    {
        GameManager.MaterialCondition[_typeUp - 1000]++;
        AllDropMaterial.Add(_typeUp);
    }

    /// <summary>
    /// Adds one 2000 entry per token, so the displayed count equals the tokens credited.
    /// </summary>
    private void checkDropAncientToken(int _sl)
    {
        GameManager.totalAncientToken += _sl;
        for (int i = 0; i < _sl; i++)
        {
            AllDropMaterial.Add(2000);
        }
    }

    /// <summary>
    /// The code minus 100 indexes GameManager.MaterialUpgrade. Codes 103 and up also advance
    /// progressCollectIngotEvent.
    /// </summary>
    private void checkDropMaterialUp(int _typeUp)
    {
        GameManager.MaterialUpgrade[_typeUp - 100]++;
        if (_typeUp >= 103)
        {
            GameManager.progressCollectIngotEvent++;
        }
        AllDropMaterial.Add(_typeUp);
    }

    /// <summary>
    /// Id 1 gives Monsterlevel * 15, id 2 gives Monsterlevel * 2 / 5, and any other id gives
    /// Monsterlevel * 2, each rounded. At Monsterlevel 10 that is 150, 4 or 20.
    /// </summary>
    private void dropGold(int id)
    {
        ObscuredInt _sl = 0;
        if (id == 1)
        {
            _sl = Mathf.RoundToInt(Monsterlevel * 15f);
        }
        else if (id == 2)
        {
            _sl = Mathf.RoundToInt(Monsterlevel * 2f / 5f);
        }
        else
        {
            _sl = Mathf.RoundToInt(Monsterlevel * 2f);
        }
        // Keeps every drop at least 1 coin; for example, id 2 at Monsterlevel 1 rounds 0.4 to 0
        // and is raised to 1.
        if (_sl < 1)
        {
            _sl = 1;
        }
        _totalCoin = (int)_totalCoin + _sl;
    }

    /// <summary>
    /// Rolls only while GameManager.isEvent is 1 and fewer than five event drops have been made.
    /// typeEnemy 0, 1 and 2 are the normal, elite and boss tables, with cumulative bands for event
    /// items 0, 1 and 2.
    /// </summary>
    private void checkDropMaterialEvent(int typeEnemy)
    {
        if (GameManager.isEvent == 1 && countDropEvent < 5)
        {
            float rand2 = Random.Range(0f, 100f);
            switch (typeEnemy)
            {
                case 0:
                    if (rand2 < 2f)
                    {
                        DropMaterialEvent(0);
                    }
                    else if (rand2 < 4f)
                    {
                        DropMaterialEvent(1);
                    }
                    else if (rand2 < 4.7f)
                    {
                        DropMaterialEvent(2);
                    }
                    break;
                case 1:
                    if (rand2 < 20f)
                    {
                        DropMaterialEvent(0);
                    }
                    else if (rand2 < 40f)
                    {
                        DropMaterialEvent(1);
                    }
                    else if (rand2 < 45.2f)
                    {
                        DropMaterialEvent(2);
                    }
                    break;
                case 2:
                    if (rand2 < 12)
                    {
                        DropMaterialEvent(0);
                    }
                    else if (rand2 < 24)
                    {
                        DropMaterialEvent(1);
                    }
                    else if (rand2 < 26.6f)
                    {
                        DropMaterialEvent(2);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Gems go straight into GameManager.totalGem and the mission system. They are not logged in
    /// AllDropMaterial, so no material row shows them.
    /// </summary>
    private void DropGem(ObscuredInt _sl)
    {
        GameManager.totalGem = (int)GameManager.totalGem + _sl;
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_PEARL_GEM, _sl);
    }

    private void DropSoul(ObscuredInt _sl)
    {
        _totalSoul = (int)_totalSoul + _sl;
    }

    /// <summary>
    /// Types 0 and 1 map to codes 3000 and 3001. Any other value falls through to 3002. Each call
    /// counts toward the five-drop cap.
    /// </summary>
    private void DropMaterialEvent(ObscuredInt _type)
    {
        if (_type == 0)
        {
            GameManager.numberItemEvent[0]++;
            AllDropMaterial.Add(3000);
        }
        else if (_type == 1)
        {
            GameManager.numberItemEvent[1]++;
            AllDropMaterial.Add(3001);
        }
        else
        {
            GameManager.numberItemEvent[2]++;
            AllDropMaterial.Add(3002);
        }
        countDropEvent++;
    }

    /// <summary>
    /// Normal enemies drop their material at 5 + 2k percent. Boss ids only drop it at k = 2, at 15
    /// percent.
    /// </summary>
    private void checkDropMaterial(int idEne)
    {
        if (idEne < 80)
        {
            float rand = Random.Range(0f, 100f);
            if (rand < 5 + 2 * GameManager.key_EasyHardHelll)
            {
                DropMaterial(idEne);
            }
        }
        else
        {
            if (GameManager.key_EasyHardHelll == 2)
            {
                float rand = Random.Range(0f, 100f);
                if (rand < 15f)
                {
                    DropMaterial(idEne);
                }
            }
        }
    }

    /// <summary>
    /// The enemy id is both the GameManager.NumberMaterial index and the display code.
    /// </summary>
    private void DropMaterial(int _type)
    {
        GameManager.NumberMaterial[_type]++;
        AllDropMaterial.Add(_type);
    }

    /// <summary>
    /// Linear count of one code in the drop log; ShowItemDrop calls it once per distinct code.
    /// </summary>
    private int checkNumberInList(int id)
    {
        int count = 0;
        for (int i = 0; i < AllDropMaterial.Count; i++)
        {
            if (AllDropMaterial[i] == id)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// A slot value of -1 hides that slot's background. Filled slots load "IconHero/iconHero-" plus
    /// the hero id.
    /// </summary>
    private void SetIconHero()
    {
        for (int i = 0; i < IconHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                bgHero[i].SetActive(true);
                Sprite sprite = Resources.Load<Sprite>("IconHero/iconHero-" + GameManager.heroesBattle[i]);
                IconHero[i].sprite = sprite;
                IconHero[i].SetNativeSize();
            }
            else
            {
                bgHero[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The hero in slot 0 picks one of five mission ids, and key_EasyHardHelll 0 or 1 picks a
    /// mission event; k = 2 fires no mission event. The last two events fire on every win.
    /// </summary>
    private void CheckEventMissionWin()
    {
        switch (GameManager.heroesBattle[0])
        {
            case 0:
                EventManager.TriggerEvent("MissionSystem", 38, 1);
                break;
            case 1:
                EventManager.TriggerEvent("MissionSystem", 39, 1);
                break;
            case 2:
                EventManager.TriggerEvent("MissionSystem", 40, 1);
                break;
            case 3:
                EventManager.TriggerEvent("MissionSystem", 41, 1);
                break;
            case 4:
                EventManager.TriggerEvent("MissionSystem", 42, 1);
                break;
        }
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                EventManager.TriggerEvent("MissionEvent", 4, 1);
                break;
            case 1:
                EventManager.TriggerEvent("MissionEvent", 5, 1);
                break;
        }
        EventManager.TriggerEvent("MissionSystem", 57, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }

    /// <summary>
    /// Reads the stage bonus JSON and applies the per-mode scaling. It credits coin and soul to
    /// GameManager and fills the reward texts. It runs before the drops are rolled, so only the
    /// bonus amounts are credited here.
    /// </summary>
    private void SetTextCoinAndSoul()
    {
        BonusData bonusData = JsonUtility.FromJson<BonusData>(_stageInfo.bonusData);
        // Soul is added to the current _totalSoul, while coin replaces _totalCoin outright.
        _totalSoul = (int)_totalSoul + bonusData.bonus[countStar - 1].soul;
        _totalCoin = bonusData.bonus[countStar - 1].gold;
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                _energy = _stageInfo.energy;
                break;
            case 1:
                // Integer math truncates: a 100 bonus becomes 120 at k = 1 and 140 at k = 2, and 7
                // becomes 8 at k = 1.
                _totalSoul = (int)_totalSoul * 6 / 5;
                _totalCoin = (int)_totalCoin * 6 / 5;
                _energy = _stageInfo.energyHard;
                break;
            case 2:
                _totalSoul = (int)_totalSoul * 7 / 5;
                _totalCoin = (int)_totalCoin * 7 / 5;
                _energy = _stageInfo.energyHell;
                break;
        }
        // For example, curStage 30 with energy 6 gives index 2, factor 2 and 12 team exp. curStage
        // 84 or more would index past the seven factors.
        int stage = (int)curStage / 12;
        _totalExp = Mathf.RoundToInt(_energy * expTeamFollowEnergy[stage]);
        // The bar and text show the team exp from before this win; SetExp animates the gain later.
        if (GameManager.levelTeam < 70)
        {
            clipExp.fillAmount = (int)GameManager.expTeam / GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        }
        else
        {
            clipExp.fillAmount = 1;
        }
        textExpLevelTeam.text = GameManager.expTeam.ToString() + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1].ToString();
        textLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam.ToString();
        GameManager.totalCoin = (int)GameManager.totalCoin + _totalCoin;
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, _totalCoin);
        GameManager.totalStone = (int)GameManager.totalStone + _totalSoul;
        EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_SEED_BREATH, _totalSoul);
        textCoin.text = _totalCoin.ToString();
        textSoulStone.text = _totalSoul.ToString();
        textExpStage.text = "+" + _totalExp.ToString();
    }

    /// <summary>
    /// Snapshots the old team exp as the bar's start and target, stores the gain in _expThua and
    /// credits it to GameManager. checkLevel then animates the result.
    /// </summary>
    private void SetExp()
    {
        _expTeam = GameManager.expTeam;
        _exp = _expTeam;
        _expThua = _totalExp;
        GameManager.expTeam = (int)GameManager.expTeam + _totalExp;
        checkLevel();
    }

    /// <summary>
    /// Runs when a fill-to-full tween ends. It resets the bar to an empty level, raises the team
    /// level and point count, and queues a mail. It then re-enters checkLevel to place the
    /// overflow. The mail id is the list count before adding.
    /// </summary>
    private void checkLevelUp()
    {
        _expTeam = 0;
        _exp = 0;
        clipExp.fillAmount = 0f;
        GameManager.levelTeam++;
        GameManager.totalPointTeam++;
		//================ Send Mail Send Notification ================
		int[] arr = { 1, 2 };
		// arr and arr2 are passed in step, so each arr entry lines up with the arr2 entry at the
		// same index.
		int[] arr2 = { 20, 30 };
		MailSystem _mail = new MailSystem(SystemMailController.listMail.Count, 0, ScriptLocalization.Get("UIText/txt_Mail_TitleTeamLevelUp"),
            System.DateTime.Now.ToString("MM-dd-yyyy"), string.Format(ScriptLocalization.Get("UIText/txt_Mail_DesTeamLevelUp"), GameManager.levelTeam), arr, arr2, 0);
        SystemMailController.listMail.Add(_mail);
        checkLevel();
    }

    /// <summary>
    /// Tween target property. Each set redraws the fill as _exp over the max exp of the current
    /// team level, so after a level-up the same exp reads against the new level's max.
    /// </summary>
    public float runClipExp {
        get {
            return _exp;
        }
        set {
            _exp = value;
            clipExp.fillAmount = _exp / GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        }
    }

    /// <summary>
    /// Example: at a level whose max is 100, with expTeam 80 and a gain of 50, the total 130
    /// reaches the max. The bar tweens 80 to 100, _expThua becomes 30 and expTeam drops to 30 at
    /// once. After checkLevelUp, this call finds 30 below the new max, so the bar tweens 0 to 30.
    /// </summary>
    private void checkLevel()
    {
        if ((int)GameManager.expTeam >= GameManager.maxExpLevelTeam[GameManager.levelTeam - 1])
        {
            _expTeam = GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            _expThua = (int)GameManager.expTeam - (int)GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
            clipExp.gameObject.SetActive(value: true);
            DOTween.To(() => runClipExp, delegate(float x) { runClipExp = x; }, _expTeam, 0.3f).SetEase(Ease.Linear).OnComplete(checkLevelUp);
            // The max is subtracted at once, not when the tween ends, so GameManager holds the
            // carried-over exp while the bar is still animating.
            GameManager.expTeam = (int)GameManager.expTeam - (int)GameManager.maxExpLevelTeam[GameManager.levelTeam - 1];
        }
        else
        {
            clipExp.gameObject.SetActive(value: true);
            if (GameManager.levelTeam < 70)
            {
                // Without a level-up, _expTeam still holds the old exp, so adding _expThua makes
                // the new total: 80 + 15 tweens the bar to 95.
                _expTeam += _expThua;
                if (_tween2 != null)
                {
                    // Finishing the previous tween first means only one plain tween drives
                    // runClipExp at a time.
                    _tween2.Complete();
                }
                _tween2 = DOTween.To(() => runClipExp, delegate (float x) { runClipExp = x; }, _expTeam, 0.3f).SetEase(Ease.Linear);
                textExpLevelTeam.text = GameManager.expTeam.ToString() + "/" + GameManager.maxExpLevelTeam[GameManager.levelTeam - 1].ToString();
            }
            else
            {
                // From level 70 up, exp is zeroed and the bar shows full with the localized max
                // text.
                GameManager.expTeam = 0;
                textExpLevelTeam.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
                clipExp.fillAmount = 1;
            }
            textLevelTeam.text = (ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelTeam.ToString());
        }
    }

    /// <summary>
    /// Spawns ten firework effects under this panel, 0.1 to 0.4 seconds apart. Each gets a uniform
    /// scale from 70 to 199 and a position within ±750 by ±350, and is destroyed after 5 seconds.
    /// </summary>
    private System.Collections.IEnumerator StartEffectFireWork()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
            Destroy(effect, 5f);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.4f));
        }
    }

    /// <summary>
    /// Re-places the star skeleton on every completion. Only the first completion credits team exp
    /// and starts the stars.
    /// </summary>
    private void AnimComplete(Spine.TrackEntry entry)
    {
        starSkeletonWin.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -145f, 0f);
        if (!isWin)
        {
            isWin = true;
            SetExp();
            StartCoroutine(ShowStars());
        }
    }

    /// <summary>
    /// After a one-second wait, it reveals countStar stars one by one. Each star snaps to its
    /// point, is reparented, and shrinks from 3.5 to 1 over half a second. The board sequence
    /// starts after the last star.
    /// </summary>
    private System.Collections.IEnumerator ShowStars()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < countStar; i++)
        {
            stars[i].SetActive(value: true);
            yield return new WaitForSeconds(0.05f);
            stars[i].transform.position = pointStars[i].position;
            stars[i].transform.SetParent(pointStars[i]);
            stars[i].transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
            stars[i].transform.DOScale(1f, 0.5f).SetEase(Ease.OutQuart);
        }
        StartCoroutine(AfterAnim());
    }

    /// <summary>
    /// Two seconds later the win skeleton slides up out of view and the board is shown, scaling and
    /// moving into place over a quarter second.
    /// </summary>
    private System.Collections.IEnumerator AfterAnim()
    {
        yield return new WaitForSeconds(2f);
        skeletonWin.transform.DOLocalMoveY(1500f, 0.5f).SetEase(Ease.Linear);
        Board.SetActive(value: true);
        Board.transform.DOScale(1f, 0.25f).SetEase(Ease.Linear);
        Board.transform.DOLocalMoveY(0f, 0.25f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// The type must be rolled before the level, because GetLevelIDRandom branches on types.
    /// idColor is set before the lookup, because AddItemToList reads all four scratch fields.
    /// </summary>
    private void DropItem(int _idColor)
    {
        GetTypeRandom();
        GetLevelIDRandom();
        idColor = _idColor;
        ItemController _item = DataController.GetInfoItemBytype(types, levelID, idColor, heroID);
        AddItemToList(_item);
    }

    /// <summary>
    /// Stages come in blocks of 12. Type 0 gets the block index, and block 5 covers every stage
    /// from 60 up. Other types pick between 2b - 1 and 2b for block b of 1 or more: curStage 30
    /// gives 2 for type 0, or 3 or 4 otherwise. Block 0 always gives 0.
    /// </summary>
    private void GetLevelIDRandom()
    {
        if (curStage < 12)
        {
            levelID = 0;
        }
        else if (curStage < 24)
        {
            if (types == 0)
            {
                levelID = 1;
            }
            else
            {
                levelID = Random.Range(1, 3);
            }
        }
        else if (curStage < 36)
        {
            if (types == 0)
            {
                levelID = 2;
            }
            else
            {
                levelID = Random.Range(3, 5);
            }
        }
        else if (curStage < 48)
        {
            if (types == 0)
            {
                levelID = 3;
            }
            else
            {
                levelID = Random.Range(5, 7);
            }
        }
        else if (curStage < 60)
        {
            if (types == 0)
            {
                levelID = 4;
            }
            else
            {
                levelID = Random.Range(7, 9);
            }
        }
        else
        {
            if (types == 0)
            {
                levelID = 5;
            }
            else
            {
                levelID = Random.Range(9, 11);
            }
        }
    }

    /// <summary>
    /// The roll yields 2 to 8, and 2 is remapped to 0, so types is one of 0, 3, 4, 5, 6, 7 or 8,
    /// each at one in seven. Only type 0 rolls a new heroID, from 0 to 3.
    /// </summary>
    private void GetTypeRandom()
    {
        int a = Random.Range(2, 9);
        if (a == 2)
        {
            a = 0;
        }
        types = a;
        if (types == 0)
        {
            heroID = Random.Range(0, 4);
        }
    }

    /// <summary>
    /// Counts bag entries whose isUse is -1 and adds the item only while that count is below
    /// GameManager.totalSlotBag. Otherwise the item is dropped without being stored or shown.
    /// </summary>
    public void AddItemToList(ItemController itemGet)
    {
        int a = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                a++;
            }
        }
        if (a < GameManager.totalSlotBag)
        {
            // Stats are rolled into _SetIt first; the Create call below reads them back from it.
            _SetIt.RandomStatItem(itemGet);
            // The new item uses GameManager.countList as its id and the bag's current count as its
            // position. The scratch fields come from DropItem, and price data comes from the
            // template.
            ItemController item = ItemController.Create((int)GameManager.countList, types, levelID,
                idColor, heroID, 0, (int)itemGet.requied, -1, DataController.ItemBags.Count, itemGet.nameImage, _SetIt.HP,
                _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage,
                _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit,
                "0", "0", "0", "0", "0", "0", "0", "0", itemGet.priceUp, itemGet.priceUpGem, (int)itemGet.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial,
                _SetIt.percentSpecial, "0", "0", 0, 0f, 0, 0);
            ListItemDrop.Add(item);
            DataController.ItemBags.Add(item);
            GameManager.countList++;
        }
    }

    /// <summary>
    /// Item rows re-fetch each dropped item's template by type, level, colour and hero. Material
    /// rows follow, one per distinct code, each with its count.
    /// </summary>
    private void ShowItemDrop()
    {
        for (int i = 0; i < ListItemDrop.Count; i++)
        {
            ItemController _item = DataController.GetInfoItemBytype((int)ListItemDrop[i].type, (int)ListItemDrop[i].levelID, (int)ListItemDrop[i].colour,
                (int)ListItemDrop[i].heroID);
            GameObject showItemDrop = Instantiate(ItemDropShow);
            showItemDrop.transform.SetParent(pointParentItem);
            showItemDrop.transform.localScale = Vector3.one;
            showItemDrop.GetComponent<ItemDropShowWin>().SetData(_item);
        }
        // Collects the distinct codes in first-seen order, so rows follow the order in which drops
        // happened.
        List<int> _listID = new List<int>();
        for (int j = 0; j < AllDropMaterial.Count; j++)
        {
            if (!_listID.Contains(AllDropMaterial[j]))
            {
                _listID.Add(AllDropMaterial[j]);
            }
        }
        for (int i = 0; i < _listID.Count; i++)
        {
            int _number = checkNumberInList(_listID[i]);
            GameObject materialShow = Instantiate(MaterialDropShow);
            materialShow.transform.SetParent(pointParentItem);
            materialShow.transform.localScale = Vector3.one;
            materialShow.GetComponent<MaterialDropShowWin>().SetDataMaterialDrop(_listID[i], _number);
        }
    }

    /// <summary>
    /// Lets the stage window refresh if one is linked, then removes this panel.
    /// </summary>
    public void OnclickClose()
    {
        if (_windowStage != null)
        {
            _windowStage.SetAgainAfterRaid();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Splits the hero exp pool by the number of filled slots: 1 hero gets all of it, 2 get 80
    /// percent each and 3 get 70 percent each. With 45 and two heroes, each gets 36. Any other
    /// count gives 0. The local _exp shadows the field of the same name.
    /// </summary>
    private void SetEatExpHero()
    {
        int countHero = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                countHero++;
            }
        }
        int _exp = 0;
        switch (countHero)
        {
            case 1:
                _exp = (int)totalExpHero;
                break;
            case 2:
                _exp = (int)(totalExpHero * 0.8f);
                break;
            case 3:
                _exp = (int)(totalExpHero * 0.7f);
                break;
        }
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                SetExpHero(GameManager.heroesBattle[i], _exp, i);
                textExpHero[i].text = "+" + _exp;
            }
        }
    }

    /// <summary>
    /// Credits exp to the hero's GameManager entry, then resolves level-ups for the UI slot i.
    /// </summary>
    private void SetExpHero(int idHr, int _expHero, int i)
    {
        GameManager.expHero[idHr] = (int)GameManager.expHero[idHr] + _expHero;
        checkLevelHero(idHr, i);
    }

    /// <summary>
    /// Recurses while the hero's exp covers the max for its level. Each pass subtracts that max,
    /// raises the level, adds a level point and recomputes energy. Example: with 250 exp and a max
    /// of 100, the hero levels once and keeps 150, which is then checked against the next max.
    /// Below the max, or once level 40 is reached, it writes the UI.
    /// </summary>
    private void checkLevelHero(int idHr, int pos)
    {
        if (GameManager.levelHero[idHr] < 40)
        {
            if ((int)GameManager.expHero[idHr] >= GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1])
            {
                GameManager.expHero[idHr] = (int)GameManager.expHero[idHr] - (int)GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
                GameManager.levelHero[idHr]++;
                HeroInfo _info = DataController.GetHeroByID(idHr);
                HeroStat baseStatHero = DataController.GetStatHeroByID(idHr);
                _info.pointLevel++;
                // Energy grows linearly: base curEnergy plus iEnergy for each level above 1.
                _info.energy = baseStatHero.curEnergy + baseStatHero.iEnergy * (GameManager.levelHero[idHr]-1);
                // Only these listed levels send a reward mail; other level-ups send none.
                if (GameManager.levelHero[idHr] == 3 || GameManager.levelHero[idHr] == 5 || GameManager.levelHero[idHr] == 7 || GameManager.levelHero[idHr] == 10 ||
                    GameManager.levelHero[idHr] == 13 || GameManager.levelHero[idHr] == 16 || GameManager.levelHero[idHr] == 19 || GameManager.levelHero[idHr] == 22 ||
                    GameManager.levelHero[idHr] == 25 || GameManager.levelHero[idHr] == 28 || GameManager.levelHero[idHr] == 31 || GameManager.levelHero[idHr] == 34 ||
                    GameManager.levelHero[idHr] == 37 || GameManager.levelHero[idHr] == 40)
                {
                    //================ Send Mail Send Notification ================
                    List<int> arr = new List<int>();
                    // arr and arr2 are filled in pairs, so each arr code lines up with the arr2
                    // amount at the same index.
                    List<int> arr2 = new List<int>();
                    switch (GameManager.levelHero[idHr])
                    {
                        case 3:
                            arr.Add(0);
                            arr2.Add(50);
                            arr.Add(2);
                            arr2.Add(5);
                            arr.Add(5);
                            arr2.Add(1);
                            break;
                        case 5:
                            arr.Add(0);
                            arr2.Add(100);
                            arr.Add(2);
                            arr2.Add(5);
                            arr.Add(5);
                            arr2.Add(1);
                            arr.Add(100);
                            arr2.Add(1);
                            break;
                        case 7:
                            arr.Add(0);
                            arr2.Add(200);
                            arr.Add(2);
                            arr2.Add(5);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(101);
                            arr2.Add(1);
                            break;
                        case 10:
                            arr.Add(1);
                            arr2.Add(10);
                            arr.Add(2);
                            arr2.Add(7);
                            arr.Add(6);
                            arr2.Add(1);
                            arr.Add(102);
                            arr2.Add(1);
                            break;
                        case 13:
                            arr.Add(0);
                            arr2.Add(250);
                            arr.Add(2);
                            arr2.Add(7);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(100);
                            arr2.Add(2);
                            break;
                        case 16:
                            arr.Add(0);
                            arr2.Add(300);
                            arr.Add(2);
                            arr2.Add(7);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(101);
                            arr2.Add(2);
                            break;
                        case 19:
                            arr.Add(1);
                            arr2.Add(20);
                            arr.Add(2);
                            arr2.Add(7);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(102);
                            arr2.Add(2);
                            break;
                        case 22:
                            arr.Add(0);
                            arr2.Add(300);
                            arr.Add(2);
                            arr2.Add(10);
                            arr.Add(6);
                            arr2.Add(1);
                            arr.Add(103);
                            arr2.Add(1);
                            break;
                        case 25:
                            arr.Add(0);
                            arr2.Add(450);
                            arr.Add(2);
                            arr2.Add(10);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(104);
                            arr2.Add(1);
                            break;
                        case 28:
                            arr.Add(0);
                            arr2.Add(450);
                            arr.Add(2);
                            arr2.Add(10);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(105);
                            arr2.Add(1);
                            break;
                        case 31:
                            arr.Add(1);
                            arr2.Add(30);
                            arr.Add(2);
                            arr2.Add(10);
                            arr.Add(5);
                            arr2.Add(2);
                            arr.Add(103);
                            arr2.Add(2);
                            break;
                        case 34:
                            arr.Add(0);
                            arr2.Add(500);
                            arr.Add(2);
                            arr2.Add(15);
                            arr.Add(6);
                            arr2.Add(2);
                            arr.Add(104);
                            arr2.Add(2);
                            break;
                        case 37:
                            arr.Add(0);
                            arr2.Add(750);
                            arr.Add(2);
                            arr2.Add(20);
                            arr.Add(5);
                            arr2.Add(4);
                            arr.Add(105);
                            arr2.Add(2);
                            break;
                        case 40:
                            arr.Add(1);
                            arr2.Add(50);
                            arr.Add(2);
                            arr2.Add(50);
                            arr.Add(6);
                            arr2.Add(2);
                            arr.Add(0);
                            arr2.Add(1000);
                            break;
                        default:
                            break;
                    }
                    // The mail id is the list count before adding, and the text is formatted with
                    // the hero's new level.
                    MailSystem _mail = new MailSystem(SystemMailController.listMail.Count, 0, ScriptLocalization.Get("UIText/txt_Hero_UpgradeLevel"),
                    System.DateTime.Now.ToString("MM-dd-yyyy"), string.Format(ScriptLocalization.Get("UIText/txt_Mail_DesHeroUp"), GameManager.levelHero[idHr]), arr.ToArray(), arr2.ToArray(), 0);
                    SystemMailController.listMail.Add(_mail);
                }
                // Re-checks at the new level, so one large gain can cross several levels and send
                // several mails.
                checkLevelHero(idHr, pos);
            }
            else
            {
                SetTextLevel(idHr, pos);
            }
        }
        else
        {
            // At level 40 exp is discarded and the bar shows full.
            GameManager.expHero[idHr] = 0;
            SetTextLevel(idHr, pos);
        }
    }

    /// <summary>
    /// Writes the localized level text and fills the bar for the hero's UI slot pos; a hero at
    /// level 40 shows a full bar.
    /// </summary>
    private void SetTextLevel(int idHr, int pos)
    {
        textLevelHero[pos].text = ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelHero[idHr].ToString();
        if (GameManager.levelHero[idHr] < 40)
        {
            clipExpHero[pos].fillAmount = (int)GameManager.expHero[idHr] / GameManager.maxExpLevelHero[GameManager.levelHero[idHr] - 1];
        }
        else
        {
            clipExpHero[pos].fillAmount = 1;
        }
    }
}
