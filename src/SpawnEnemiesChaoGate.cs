/*
 * Runs an endless wave spawner for enemies. Awake loads skeleton data and warms the object pools.
 * Start calls RandomType to pick the monster ids for the first wave. SpawnEnemyStage starts the
 * Spawn coroutine, which places sixteen pooled enemies through InstanceChild; InstanceChild sets
 * each enemy's team, bounds and stats and adds it to GameManager.AllEnemies. When that list
 * empties, found either at the end of Spawn or on an "EnemyKiller" event, NextStage pays coins,
 * rerolls the ids, raises the levels and schedules the next stage. _isSpawning and _isEndWave keep
 * a wave from advancing twice.
 */
using Framework.Attributes;
using Framework.Character;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpawnEnemiesChaoGate : MonoBehaviour
{
    public Image _startPanel;
    private IEnumerator coroutine;
    private int MonsterlevelAP;
    private int MonsterlevelHP;
    private int MonsterlevelArmor;
    private int turnElite;
    private bool _isEndWave;
    private bool _isSpawning;
    public UIChaoGateController _UIGamePlay;
    public SetDataEnemiesGamePlay _setDataEnemies;
    public GameObject[] AllPrefab;
    public GameObject[] AllGhost;
    public GameObject[] AllElite;
    private bool isStopGame;
    private int idPosEnemy;
    /// <summary>
    /// Five rows of AllPrefab indices. RandomType keeps three rows and RandomListIDMonster takes
    /// two distinct entries from each, so ListIDMonster ends up with six ids. The fourth row has
    /// six entries rather than five.
    /// </summary>
    private int[][] idFollowMonster = new int[5][]
    {
            new int[5]{0, 5, 10, 15, 21},
            new int[5]{1, 6, 11, 16, 22},
            new int[5]{2, 7, 12, 17, 23},
            new int[6]{3, 8, 13, 18, 19, 24},
            new int[5]{4, 9, 14, 20, 25}
    };
    /// <summary>
    /// ListType holds the row indices still in play, ListIDMonsterTam is scratch space for column
    /// positions, and ListIDMonster holds the ids that Spawn draws from.
    /// </summary>
    private List<int> ListType = new List<int>();
    private List<int> ListIDMonsterTam = new List<int>();
    private List<int> ListIDMonster = new List<int>();
    private int countTut;
    public int countWave;
    public Text textRound;

    private void OnEnable()
    {
        EventManager.RegisterListener("EnemyKiller", new UnityAction<EventParam>(EnemyDeath));
    }

    private void OnDisable()
    {
        // A new delegate to the same instance method compares equal to the one registered in
        // OnEnable.
        EventManager.RemoveListener("EnemyKiller", new UnityAction<EventParam>(EnemyDeath));
    }

    private void Awake()
    {
        // Regular prefabs get six pooled copies each, while elites and ghosts get one. Null slots
        // in the arrays are skipped.
        foreach (GameObject gameObject in AllPrefab)
        {
            if (gameObject != null)
            {
                gameObject.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(gameObject, 6);
            }
        }
        foreach (GameObject gameObject2 in AllElite)
        {
            if (gameObject2 != null)
            {
                gameObject2.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(gameObject2, 1);
            }
        }
        foreach (GameObject gameObject3 in AllGhost)
        {
            if (gameObject3 != null)
            {
                gameObject3.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
                PoolFactory.WarmPool(gameObject3, 1);
            }
        }
        this._startPanel.gameObject.SetActive(true);
        // Fades the start panel's alpha from 1 to 0 over one second. The panel stays active
        // afterwards.
        LeanTween.value(1f, 0f, 1f).setOnUpdate(delegate (float value)
        {
            Color color = this._startPanel.color;
            color.a = value;
            this._startPanel.color = color;
        });
    }

    private void Start()
    {
        // The coroutine is only created here, not started. RandomType fills ListIDMonster before
        // any Spawn runs, and the levels begin at 20/30/10.
        this.coroutine = this.Spawn();
        this.RandomType();
        this.MonsterlevelAP = 20;
        this.MonsterlevelHP = 30;
        this.MonsterlevelArmor = 10;
    }

    public void RunReadyGo()
    {
        // The first stage is scheduled 2.5 s later, but only when the tutorial state is not
        // completeT and spawning has not been stopped.
        if (GameManager.Tutorial != GameManager.typeTutorial.completeT && this.isStopGame == false)
        {
            base.Invoke("SpawnEnemyStage", 2.5f);
        }
    }

    private void SpawnEnemyStage()
    {
        // Clears the flag that NextStage set, so this wave can advance again. An elite is added
        // whenever the displayed round is a multiple of ten; for example, countWave 9 shows round
        // 10.
        _isEndWave = false;
        if (!isStopGame)
        {
            this.coroutine = this.Spawn();
            base.StartCoroutine(this.coroutine);
            if ((countWave + 1) % 10 == 0)
            {
                SpawnElite();
            }
            SetTextRound();
        }
    }

    public void StopSpawn()
    {
        // The flag also blocks any SpawnEnemyStage call that is already pending through
        // NextStage's Invoke.
        this.isStopGame = true;
        if (this.coroutine != null)
        {
            base.StopCoroutine(this.coroutine);
        }
        base.CancelInvoke("SpawnEnemyStage");
    }

    private void RandomListIDMonster()
    {
        // Reads only the first three entries of ListType, so it relies on RandomType having left
        // exactly three there. It appends to ListIDMonster without clearing it. Example: rows
        // {0,2,4} with positions 1 and 3 drawn from row 2 add 7 and 17.
        for (int i = 0; i < 3; i++)
        {
            int num = this.ListType[i];
            this.ListIDMonsterTam.Clear();
            for (int j = 0; j < this.idFollowMonster[num].Length; j++)
            {
                this.ListIDMonsterTam.Add(j);
            }
            for (int k = 0; k < 2; k++)
            {
                int index = this.ListIDMonsterTam[UnityEngine.Random.Range(0, this.ListIDMonsterTam.Count)];
                // Remove works by value. This is correct here because each value in the scratch
                // list equals its original position and all values are unique.
                this.ListIDMonsterTam.Remove(index);
                this.ListIDMonster.Add(this.idFollowMonster[num][index]);
            }
        }
    }

    private void RandomType()
    {
        this.ListType.Clear();
        this.ListIDMonster.Clear();
        // Starts with rows 0 to 4 and removes two random values, leaving three distinct rows.
        for (int i = 0; i < 5; i++)
        {
            this.ListType.Add(i);
        }
        for (int j = 0; j < 2; j++)
        {
            int index = this.ListType[UnityEngine.Random.Range(0, this.ListType.Count)];
            this.ListType.Remove(index);
        }
        this.RandomListIDMonster();
    }

    private void SpawnElite()
    {
        // The integer Range excludes its upper bound, so the result is 100 to 104, which
        // InstanceChild maps to AllElite[0] to AllElite[4].
        int id = UnityEngine.Random.Range(100, 105);
        this.InstanceChild(id, this.MonsterlevelAP, this.MonsterlevelHP, this.MonsterlevelArmor);
    }

    private IEnumerator Spawn()
    {
        this._isSpawning = true;
        // Spawns four bursts of four enemies, 0.1 s apart, with a 2 s pause after each burst, for
        // about 9.6 s in total. Ids are drawn with replacement. While _isSpawning is true,
        // EnemyDeath will not advance the wave.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                yield return new WaitForSeconds(0.1f);
                int id = UnityEngine.Random.Range(0, this.ListIDMonster.Count);
                this.InstanceChild(this.ListIDMonster[id], this.MonsterlevelAP, this.MonsterlevelHP, this.MonsterlevelArmor);
            }
            yield return new WaitForSeconds(2f);
        }
        this._isSpawning = false;
        if (this.checkListEnemyDie() && !_isEndWave)
        {
            NextStage();
        }
        yield break;
    }

    private void InstanceChild(int id, int levelAP, int levelHP, int levelArmor)
    {
        GameObject gameObject;
        // Regular enemies enter from the right edge (x 6.5) or the left edge (x −6.5), chosen with
        // equal odds, at a random height.
        int num = UnityEngine.Random.Range(0, 2);
        if (id < 80)
        {
            if (num == 0)
            {
                Vector3 position = new Vector3(6.5f, UnityEngine.Random.Range(-4f, 1.5f), 0f);
                gameObject = PoolFactory.Spawn(this.AllPrefab[id], position, Quaternion.identity);
                gameObject.transform.position = position;
            }
            else
            {
                Vector3 position2 = new Vector3(-6.5f, UnityEngine.Random.Range(-4f, 1.5f), 0f);
                gameObject = PoolFactory.Spawn(this.AllPrefab[id], position2, Quaternion.identity);
                gameObject.transform.position = position2;
            }
        }
        else if (id == 200)
        {
            int num2 = UnityEngine.Random.Range(0, 4);
            gameObject = PoolFactory.Spawn(this.AllGhost[num2], new Vector3(UnityEngine.Random.Range(-5.5f, 5.5f), UnityEngine.Random.Range(-4f, 1.5f), 0f), Quaternion.identity);
        }
        else if (id >= 100 && id < 180)
        {
            gameObject = PoolFactory.Spawn(this.AllElite[id - 100], new Vector3(5.5f, -1f, 0f), Quaternion.identity);
        }
        else
        {
            gameObject = PoolFactory.Spawn(this.AllPrefab[id], new Vector3(5.5f, -1f, 0f), Quaternion.identity);
        }
        // Every enemy joins team 1 and is held to x within ±5.5 and y between −4.4 and 1.4. The
        // edge spawn points at ±6.5 lie outside these bounds.
        Actor component = gameObject.GetComponent<Actor>();
        component.ChangeTeam(1);
        component.MovementEngine.UsingObstacleDetection = false;
        component.MovementEngine.UsingUnstuck = false;
        component.MovementEngine.MovementBound.XHigh = 5.5f;
        component.MovementEngine.MovementBound.XLow = -5.5f;
        component.MovementEngine.MovementBound.YHigh = 1.4f;
        component.MovementEngine.MovementBound.YLow = -4.4f;
        AttributeGroup component2 = gameObject.GetComponent<AttributeGroup>();
        // SetDataInfo writes its results into fields of the shared _setDataEnemies, so the values
        // must be read straight after the call. Percentage values are divided by 100; for example,
        // crit 25 becomes 0.25.
        this._setDataEnemies.SetDataInfo(id, levelAP, levelHP, levelArmor);
        component2.SetBaseValue("hp", this._setDataEnemies.hp, true);
        component2.SetBaseValue("attack", this._setDataEnemies.atk, true);
        component2.SetBaseValue("crit", this._setDataEnemies.crit / 100f, true);
        component2.SetBaseValue("speed", this._setDataEnemies.speedTrust, true);
        component2.SetBaseValue("armor", this._setDataEnemies.armor, true);
        component2.SetBaseValue("evasion", this._setDataEnemies.dodge / 100f, true);
        component2.SetBaseValue("antimagic", this._setDataEnemies.antiMagic / 100f, true);
        component2.SetBaseValue("moving_chance", this._setDataEnemies.percentMove / 100f, true);
        component2.SetBaseValue("dmg receive mul", 1f, true);
        component2.SetBaseValue("time cd", this._setDataEnemies.timeAtk, true);
        component2.SetBaseValue("hurt chance", 0.15f, true);
        GameManager.AllEnemies.Add(gameObject);
    }

    private void EnemyDeath(EventParam param)
    {
        // int.Parse throws on data that is not an integer string. A value of 0 is ignored.
        // Otherwise the wave advances only once spawning is done, the list is empty, and no
        // advance is already pending.
        if (int.Parse(param.data.ToString()) != 0)
        {
            if (!this._isSpawning && this.checkListEnemyDie() && !_isEndWave)
            {
                NextStage();
            }
        }
    }

    private void NextStage()
    {
        countWave++;
        SetCoin();
        RandomType();
        // Levels rise by three bands. Example: after the first clear, countWave is 1, giving AP
        // 23, HP 35 and Armor 12. From wave 10 the steps are +7/+15/+4, and from wave 20 they are
        // +15/+25/+6.
        if (countWave < 10)
        {
            MonsterlevelAP = MonsterlevelAP + 3;
            MonsterlevelHP = MonsterlevelHP + 5;
            MonsterlevelArmor = MonsterlevelArmor + 2;
        }
        else if (countWave < 20)
        {
            MonsterlevelAP = MonsterlevelAP + 7;
            MonsterlevelHP = MonsterlevelHP + 15;
            MonsterlevelArmor = MonsterlevelArmor + 4;
        }
        else
        {
            MonsterlevelAP = MonsterlevelAP + 15;
            MonsterlevelHP = MonsterlevelHP + 25;
            MonsterlevelArmor = MonsterlevelArmor + 6;
        }
        // Blocks duplicate NextStage calls during the 1 s gap before SpawnEnemyStage resets the
        // flag.
        _isEndWave = true;
        Invoke("SpawnEnemyStage", 1f);
    }

    private void SetCoin()
    {
        // Each block of ten waves pays 2 coins at waves 3 and 6 and 4 coins at wave 10, 8 in
        // total. Each award is saved at once.
        if (countWave % 10 == 0)
        {
            GameManager.totalCoinChao = GameManager.totalCoinChao + 4;
            SaveGameController.SaveGame();
        }
        else
        {
            int round = countWave % 10;
            if (round - 3 == 0)
            {
                GameManager.totalCoinChao = GameManager.totalCoinChao + 2;
                SaveGameController.SaveGame();
            }
            if (round - 6 == 0)
            {
                GameManager.totalCoinChao = GameManager.totalCoinChao + 2;
                SaveGameController.SaveGame();
            }
        }
    }

    public void SetTextRound()
    {
        // Shows the upcoming round number, looked up from Constants.NumberString1Digit by index.
        textRound.text = Constants.NumberString1Digit[countWave + 1];
    }

    public void InstanceEnemy()
    {
        SpawnEnemyStage();
    }

    private bool checkListEnemyDie()
    {
        bool _check = false;
        // Iterates backwards so RemoveAt does not skip entries. Destroyed or inactive enemies are
        // pruned. The result is true when the list is empty, including when nothing has spawned.
        for (int i = GameManager.AllEnemies.Count - 1; i >= 0; i--)
        {
            if (GameManager.AllEnemies[i] == null || !GameManager.AllEnemies[i].activeInHierarchy)
            {
                GameManager.AllEnemies.RemoveAt(i);
            }
        }
        if (GameManager.AllEnemies.Count == 0)
        {
            _check = true;
        }
        return _check;
    }

    public void InstanceGhostBlack()
    {
        // Adds one ghost at the current levels, and it counts toward the wave's AllEnemies check.
        InstanceChild(200, MonsterlevelAP, MonsterlevelHP, MonsterlevelArmor);
    }
}
