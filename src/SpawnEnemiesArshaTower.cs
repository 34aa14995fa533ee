/*
 * Spawns a single elite monster for the current tower floor and shows the win screen once every
 * tracked enemy is gone. Start turns GameManager.key_floorsTower into a zero-based index that
 * picks both the stat row in dataArshaTower and the prefab name, so RunReadyGo has to be called
 * after Start. InstanceChild loads and spawns the prefab, confines its movement, writes its stats
 * and adds it to the shared GameManager.AllEnemies list. Kill events restart a four-second timer,
 * and when it fires the list is pruned and ShowUIWin is called if nothing is left.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;
using UnityEngine.UI;

public class SpawnEnemiesArshaTower:MonoBehaviour
{
    public Image _startPanel;
    private int idElite;
    private int levelAPElite;
    private int levelHPElite;
    private int levelArmorElite;
    public UIArshaTower _UIGamePlay;
    public SetDataEnemiesGamePlay _setDataEnemies;
    private GameObject Elite;
    /// <summary>
    /// Prefab names under BaseFramework/Prefabs/Monsters_Story, indexed by idElite, and each
    /// numbered 100 plus its index.
    /// </summary>
    private string[] _nameResourceElte = new string[]
     {
         "monster_100_Elite@ChoGiap","monster_101_Elite@CanVeHauAn","monster_102_Elite@RiuChienPhiNhieu","monster_103_Elite@CungBungBu","monster_104_Elite@PhapSuMepMap",
         "monster_105_Elite@ChuotKhoeo","monster_106_Elite@XuongRongAmUot","monster_107_Elite@ThanLanCucSuc","monster_108_Elite@HoaBaDau","monster_109_Elite@CuPhuThuy",
         "monster_110_Elite@ChuotBun","monster_111_Elite@RuaSatThu","monster_112_Elite@BoMongDocDuoc","monster_113_Elite@NamMatSo","monster_114_Elite@PhuThuyMunCoc",
         "monster_115_Elite@HaiCauMomBua","monster_116_Elite@MrRoiRac","monster_117_Elite@BoXuLong","monster_118_Elite@ThoSanXuongCa","monster_119_Elite@MrXuongTo",
         "monster_120_Elite@PhuThuyXuongCa","monster_121_Elite@TacKeSacSo","monster_122_Elite@CaoTauTau","monster_123_Elite@ChanChuongKhongLo",
         "monster_124_Elite@ChonDien","monster_125_Elite@RongDaDo"
     };
    /// <summary>
    /// One row per floor, each holding the values copied into levelAPElite, levelHPElite and
    /// levelArmorElite. Floor 1 reads row 0, {10,20,1}, and with 20 rows only floors 1 to 20 have a
    /// row.
    /// </summary>
    private int[][] dataArshaTower = new int[][]
    {
        new int[]{10,20,1},
        new int[]{20,30,5},
        new int[]{30,50,9},
        new int[]{40,120,13},
        new int[]{50,200,17},
        new int[]{65,400,21},
        new int[]{80,600,25},
        new int[]{95,800,29},
        new int[]{110,1100,33},
        new int[]{125,1400,37},
        new int[]{145,1600,41},
        new int[]{165,2100,45},
        new int[]{185,2600,49},
        new int[]{205,3100,53},
        new int[]{225,3800,57},
        new int[]{265,4800,61},
        new int[]{305,5800,65},
        new int[]{345,7800,69},
        new int[]{385,10800,73},
        new int[]{425,13800,77}
    };

    void Awake()
    {
        _startPanel.gameObject.SetActive(true);
        // Fades the panel's alpha from 1 to 0 over one second; the panel object itself stays
        // active.
        LeanTween.value(1f, 0f, 1f).setOnUpdate(delegate (float value)
        {
            Color baseTemp = _startPanel.color;
            baseTemp.a = value;
            _startPanel.color = baseTemp;
        });
    }
    private void OnEnable()
    {
        EventManager.RegisterListener("EnemyKiller", EnemyDeath);
    }
    private void OnDisable()
    {
        EventManager.RemoveListener("EnemyKiller", EnemyDeath);
    }
    void Start()
    {
        // Floor 3, for example, gives idElite 2 and the row {30,50,9}.
        idElite = (int)GameManager.key_floorsTower - 1;
        levelAPElite = dataArshaTower[idElite][0];
        levelHPElite = dataArshaTower[idElite][1];
        levelArmorElite = dataArshaTower[idElite][2];
    }
    public void RunReadyGo()
    {
        InstanceChild(idElite);
    }
    private void InstanceChild(int id)
    {
        Elite = Resources.Load<GameObject>("BaseFramework/Prefabs/Monsters_Story/" + _nameResourceElte[id]);
        // Spawns through the pool at a fixed point, and the bounds below keep the monster inside a
        // box of x -6.5 to 6.5 and y -3.8 to 2.2.
        GameObject Cat00 = PoolFactory.Spawn(Elite, new Vector3(5f, -1f, 0f), Quaternion.identity);
        Actor SetChoGiap = Cat00.GetComponent<Actor>();
        SetChoGiap.ChangeTeam(1);
        SetChoGiap.MovementEngine.UsingObstacleDetection = false;
        SetChoGiap.MovementEngine.UsingUnstuck = false;
        SetChoGiap.MovementEngine.MovementBound.XHigh = 6.5f;
        SetChoGiap.MovementEngine.MovementBound.XLow = -6.5f;
        SetChoGiap.MovementEngine.MovementBound.YHigh = 2.2f;
        SetChoGiap.MovementEngine.MovementBound.YLow = -3.8f;

        int TempeId = 100 + id;
        AttributeGroup GetMonsterueStats = Cat00.GetComponent<AttributeGroup>();

        // SetDataInfo has to run before the reads below, since they take hp, atk and the other
        // values from the fields it fills. Fields divided by 100 are stored as fractions, so a
        // crit of 25 becomes 0.25.
        _setDataEnemies.SetDataInfo(TempeId, levelAPElite, levelHPElite, levelArmorElite);
        GetMonsterueStats.SetBaseValue("hp", _setDataEnemies.hp, true);
        GetMonsterueStats.SetBaseValue("attack", _setDataEnemies.atk, true);
        GetMonsterueStats.SetBaseValue("crit", _setDataEnemies.crit / 100f, true);
        GetMonsterueStats.SetBaseValue("speed", _setDataEnemies.speedTrust, true);
        GetMonsterueStats.SetBaseValue("armor", _setDataEnemies.armor, true);
        GetMonsterueStats.SetBaseValue("evasion", _setDataEnemies.dodge / 100f, true);
        GetMonsterueStats.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f, true);
        GetMonsterueStats.SetBaseValue("moving_chance", _setDataEnemies.percentMove / 100f, true);
        GetMonsterueStats.SetBaseValue("dmg receive mul", 1f, true);
        GetMonsterueStats.SetBaseValue("time cd", _setDataEnemies.timeAtk, true);
        GetMonsterueStats.SetBaseValue("hurt chance", 0.15f, true);
       
        // Registering here is what lets checkListEnemyDie see this monster.
        GameManager.AllEnemies.Add(Cat00);
    }
    private void EnemyDeath(EventParam param)
    {
        // Only events with non-zero data count. Each one cancels any pending check and schedules a
        // new one, so kills at 0s and 1s lead to a single check at 5s.
        if (int.Parse(param.data.ToString()) != 0)
        {
            CancelInvoke("checkEnemiesDeath");
            Invoke("checkEnemiesDeath", 4f);
        }
    }
    private void checkEnemiesDeath()
    {
        if (checkListEnemyDie() && !_UIGamePlay.isWinLose)
        {
            _UIGamePlay.ShowUIWin();
        }
    }
    private bool checkListEnemyDie()
    {
        bool isEnD = false;
        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        // Destroyed or inactive enemies are dropped, which means the list is empty once none are
        // still live.
        for (int i = GameManager.AllEnemies.Count - 1; i >= 0; i--)
        {
            if ((GameManager.AllEnemies[i] == null) || (GameManager.AllEnemies[i].gameObject.activeInHierarchy == false))
            {
                GameManager.AllEnemies.RemoveAt(i);
            }
        }
        if (GameManager.AllEnemies.Count == 0)
        {
            isEnD = true;
        }
        return isEnD;
    }
}
