/*
 * Spawns waves of pooled enemy actors around the arena and sets their stats by difficulty. Awake
 * warms the pools and fades out the start panel, and Start picks the AP, HP and armour levels from
 * GameManager.key_EasyHardHelllOtherMode. RunReadyGo starts a wave 2.5 seconds later and then
 * every 20 seconds until StopSpawn. Each wave opens a set of distinct gates and spawns the eight
 * monsters of ListIDMonster 0.2 seconds apart, each at a random open gate. Each monster gets its
 * stats from SetDataEnemiesGamePlay and is added to GameManager.AllEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework.Character;
using UnityEngine;
using Framework.Attributes;
using Spine.Unity;
using UnityEngine.UI;

public class SpawnEnemiesDeadCity : MonoBehaviour
{
    public Image _startPanel;
    /// <summary>
    /// Indices into AllPrefab for the eight monsters of every wave, in spawn order.
    /// </summary>
    int[] ListIDMonster = new int[] { 0, 1, 0, 2, 0, 0, 3, 2 };
    /// <summary>
    /// How many of the four gates open per wave, indexed by countWave, which must stay below 6.
    /// </summary>
    int[] numberGate = new int[] { 2, 3, 4, 4, 2, 3 };
    private int MonsterlevelAP;
    private int MonsterlevelHP;
    private int MonsterlevelArmor;
    private int MonsterlevelAPElite;
    private int MonsterlevelHPElite;
    private int MonsterlevelArmorElite;

    public DeadCityGamePlay _UIGamePlay;
    List<int> ListDir = new List<int>();
    List<int> listNumber = new List<int>();
    public SetDataEnemiesGamePlay _setDataEnemies;
    public GameObject[] AllPrefab;
    public GameObject Elite;
    bool isStopGame;
    IEnumerator coroutine;
    int idPosEnemy;
    int countTut;
    public int countWave;

    private void Awake()
    {
        coroutine = Spawn();

        // Loads each prefab's Spine skeleton data and pre-creates six pooled copies; null entries
        // are skipped.
        foreach (var effect  in AllPrefab)
        {
            if (effect!=null)
            {
                effect.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(effect, 6);
            }
        }
        GameObject Blight=Elite;
        if (Blight != null)
        {
            Blight.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
            PoolFactory.WarmPool(Blight, 1);
        }

        _startPanel.gameObject.SetActive(true);
        // Tweens the start panel's alpha from 1 to 0 over one second.
        LeanTween.value(1, 0, 1).setOnUpdate((float value) =>  //A B ThoiGian
        {
            Color tempColor = _startPanel.color;
            tempColor.a = value;
            _startPanel.color = tempColor;
            ;
        });
    }

    // Use this for initialization
    void Start()
    {
        // Difficulties other than Easy, Hard and Hell leave all levels at 0.
        switch (GameManager.key_EasyHardHelllOtherMode)
        {
            case GameManager.Difficulty.Easy:
                MonsterlevelAP = 1;
                MonsterlevelHP = 1;
                MonsterlevelArmor = 1;

                MonsterlevelAPElite = 1;
                MonsterlevelHPElite = 1;
                MonsterlevelArmorElite = 1;
                break;
            case GameManager.Difficulty.Hard:
                MonsterlevelAP = 3;
                MonsterlevelHP = 40;
                MonsterlevelArmor = 5;

                MonsterlevelAPElite = 2;
                MonsterlevelHPElite = 8;
                MonsterlevelArmorElite = 2;
                break;
            case GameManager.Difficulty.Hell:
                MonsterlevelAP = 5;
                MonsterlevelHP = 100;
                MonsterlevelArmor = 13;

                MonsterlevelAPElite = 4;
                MonsterlevelHPElite = 18;
                MonsterlevelArmorElite = 4;
                break;
        }
    }

    public void RunReadyGo()
    {
        if (!isStopGame)
        {
            Invoke("SpawnEnemy", 2.5f);
        }
    }
    private void SpawnEnemy()
    {
        SpawnEnemyStage();
        // The method schedules itself again, so waves keep starting every 20 seconds until
        // CancelInvoke in StopSpawn.
        Invoke("SpawnEnemy", 20);
    }

    public void StopSpawn()
    {
        isStopGame = true;
        // Only the coroutine held in the field is stopped, and each SpawnEnemyStage call replaces
        // it, so this stops the latest wave.
        if(coroutine!=null)
            StopCoroutine(coroutine);
        CancelInvoke("SpawnEnemy");
    }

    private void SpawnEnemyStage()
    {
        coroutine = Spawn();

        StartCoroutine(coroutine);
    }
    public void SpawnElite()

    {
        // An id of 4 takes the elite branch of InstanceChild, which does not read ListDir.
        InstanceChild(4, MonsterlevelAPElite, MonsterlevelHPElite, MonsterlevelArmorElite);

    }

    IEnumerator Spawn()
    {
        ListDir.Clear();
        listNumber.Clear();
        for (int i = 0; i < 4; i++)
        {
            listNumber.Add(i);
        }

        // Gates are drawn without repeats because each pick is removed from listNumber. For
        // example, countWave 0 opens 2 of the 4 gates, while countWave 2 opens all four.
        for (int i = 0; i < numberGate[countWave]; i++)
        {
            int number = Random.Range(0, listNumber.Count);
            ListDir.Add(listNumber[number]);
            listNumber.RemoveAt(number);
        }
        for (int i = 0; i < ListIDMonster.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);
            InstanceChild(ListIDMonster[i], MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
        }

    }

    void InstanceChild(int id, int levelAP, int levelHP, int levelArmor)
    {
        GameObject obj;
        if (id < 4)
        {
            // Gate 0 is (9,3), 1 is (9,-3), 2 is (-9,3) and 3 is (-9,-3). ListDir must hold at
            // least one gate, so Spawn must have run for the current wave.
            int number = Random.Range(0, ListDir.Count);
            int choice = ListDir[number];
            if (choice == 0)
            {
                obj = PoolFactory.Spawn(AllPrefab[id], new Vector3(9, 3, 0), Quaternion.identity);
            }
            else if (choice == 1)
            {
                obj = PoolFactory.Spawn(AllPrefab[id], new Vector3(9, -3, 0), Quaternion.identity);
            }
            else if (choice == 2)
            {
                obj = PoolFactory.Spawn(AllPrefab[id], new Vector3(-9, 3, 0), Quaternion.identity);
            }
            else
            {
                obj = PoolFactory.Spawn(AllPrefab[id], new Vector3(-9, -3, 0), Quaternion.identity);
            }

        }
        else
        {
            obj = PoolFactory.Spawn(Elite, new Vector3(9, -1, 0), Quaternion.identity);
        }
        Actor actorEnemy = obj.GetComponent<Actor>(); //Actor 

        // Sets team 1, turns off obstacle detection and unstuck, and clamps movement to x -7..7
        // and y -4..3.
        actorEnemy.ChangeTeam(1);
        actorEnemy.MovementEngine.UsingObstacleDetection = false;
        actorEnemy.MovementEngine.UsingUnstuck = false;
        actorEnemy.MovementEngine.MovementBound.XHigh = 7f;
        actorEnemy.MovementEngine.MovementBound.XLow = -7;
        actorEnemy.MovementEngine.MovementBound.YHigh = 3f;
        actorEnemy.MovementEngine.MovementBound.YLow = -4f;
        // Normal monsters map to character ids 500 to 503 and the elite to 504.
        int idCharacter = 500 + id;

        AttributeGroup attGroup = obj.GetComponent<AttributeGroup>();//Attr

        // SetDataInfo fills shared fields on _setDataEnemies that are read straight after, so it
        // must run first, and each call overwrites the previous enemy's values. Crit, dodge,
        // antiMagic and percentMove are divided by 100, so 25 becomes 0.25.
        _setDataEnemies.SetDataInfo(idCharacter, levelAP, levelHP, levelArmor);
        attGroup.SetBaseValue("hp", _setDataEnemies.hp);
        attGroup.SetBaseValue("attack", _setDataEnemies.atk);
        attGroup.SetBaseValue("crit", _setDataEnemies.crit / 100f);
        attGroup.SetBaseValue("speed", _setDataEnemies.speedTrust);
        attGroup.SetBaseValue("armor", _setDataEnemies.armor);
        attGroup.SetBaseValue("evasion", _setDataEnemies.dodge / 100f);
        attGroup.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f);
        attGroup.SetBaseValue("moving_chance", _setDataEnemies.percentMove / 100f);
        attGroup.SetBaseValue("dmg receive mul", 1);
        attGroup.SetBaseValue("time cd", _setDataEnemies.timeAtk);
        attGroup.SetBaseValue("hurt chance", 0.15f);

        GameManager.AllEnemies.Add(obj);

    }
    private void NextStage()
    {
        countWave++;
        // Moves to the next numberGate entry and starts that wave one second later.
        Invoke("SpawnEnemyStage", 1f);
    }
    public void InstanceEnemy()
    {
        if (!isStopGame)
        {
            SpawnEnemyStage();
        }
    }
}
