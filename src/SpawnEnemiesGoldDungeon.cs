/*
 * Runs a timed chest-spawning loop for a gold dungeon and turns chest kills into rewards. Awake
 * warms the pools and fades the start panel, Start sets the gold value and enemy levels from the
 * difficulty mode, and RunReadyGo starts a cycle that refills chests every 15 seconds until
 * StopSpawn cancels it. The "killby" message sends each death to EnemyDeath, which checks the gold
 * chest list. A chest in that list bursts into gold drops; any other chest-tagged actor is
 * replaced by a leveled enemy. The lists only shrink through that handler, so they cap how many
 * chests can stand at once.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TelraNor.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class SpawnEnemiesGoldDungeon : MonoBehaviour
{
    public Image _startPanel;
    public GameObject ChestGold;
    public GameObject[] ChestEnemies;
    public UIGoldDungeon _UIGamePlay;
    public SetDataEnemiesGamePlay _setDataEnemies;
    
    /// <summary>
    /// Chests alive from InstanceChestGold. EnemyDeath uses membership here to choose between
    /// dropping gold and spawning an enemy.
    /// </summary>
    private List<GameObject> listChestGold = new List<GameObject>();
    /// <summary>
    /// Chests alive from InstanceChestEnemies. Only its count is read, to cap that group at six.
    /// </summary>
    private List<GameObject> listChestEnemies = new List<GameObject>();
    
    /// <summary>
    /// Stat levels and per-drop gold are set by checkValueGold. They stay 0 when the mode matches
    /// no case.
    /// </summary>
    private int levelAP;
    private int levelHP;
    private int levelArmor;
    private int valueGold;
    
    private GameObject _goldSmall;
    private void Awake() {
        // Pre-creates 10 gold chests and 3 of each enemy prefab, so spawning during play can reuse
        // instances.
        PoolFactory.WarmPool(ChestGold, 10);
        for (int i = 0; i < ChestEnemies.Length; i++) {
            PoolFactory.WarmPool(ChestEnemies[i], 3);
        }
        _startPanel.gameObject.SetActive(true);
        // Tweens the panel's alpha from 1 to 0 over one second. The panel stays active and is only
        // made transparent.
        LeanTween.value(1f, 0, 1f).setOnUpdate((float value) =>
        {
            Color c = _startPanel.color;
            c.a = value;
            _startPanel.color=c;
        });
        // Loaded once here, then spawned from the pool for every gold drop in checkdropGold.
        _goldSmall = Resources.Load<GameObject>("UIGP/goldSmallDrop");
    }
    
    private void OnEnable()
    {
        // Paired with the removal in OnDisable so that a disabled spawner receives no death
        // events.
        Messenger.AddListener<Framework.Character.Actor, Framework.Character.Actor, int>("killby", EnemyDeath);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Framework.Character.Actor, Framework.Character.Actor, int>("killby", EnemyDeath);
    }
    
    private void Start()
    {
        checkValueGold();
    }

    private void checkValueGold()
    {
        // Difficulty table. For example, Hard gives each drop 45 gold and passes levels 15/120/14
        // to SetDataInfo. Modes not listed leave all four fields at 0.
        switch (GameManager.key_EasyHardHelllOtherMode)
        {
            case GameManager.EModeLoadState.Easy :
                valueGold = 18;
                levelAP = 1;
                levelHP = 1;
                levelArmor = 1;
                break;
            case GameManager.EModeLoadState.Hard :
                valueGold = 45;
                levelAP = 15;
                levelHP = 120;
                levelArmor = 14;
                break;
            case GameManager.EModeLoadState.Hell :
                valueGold = 95;
                levelAP = 27;
                levelHP = 800;
                levelArmor = 25;
                break;
        }
    }

    public void RunReadyGo()
    {
        InstanceChest();
    }

    private void InstanceChest()
    {
        // Fills each group up to its cap rather than adding a fixed number. With 3 gold chests
        // still standing, one is spawned and the loop breaks on the next pass.
        for (int i = 0; i < 4; i++)
        {
            if (listChestGold.Count < 4)
            {
                InstanceChestGold();   
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < 6; i++)
        {
            if (listChestEnemies.Count < 6)
            {
                InstanceChestEnemies();
            }
            else
            {
                break;
            }
        }
        
        // Re-arms itself by name, so the cycle repeats every 15 seconds. StopSpawn must cancel the
        // same method name.
        Invoke("InstanceChest", 15);
    }

    public void StopSpawn() {
        CancelInvoke("InstanceChest");
    }
    
    private void InstanceChestGold()
    {
        // Picks a random spot with x from -6 to 6 and y from -2.8 to 2, on the z=0 plane.
        GameObject _Chest = PoolFactory.Spawn(ChestGold, new Vector3(UnityEngine.Random.Range(-6.0f, 6.0f), UnityEngine.Random.Range(-2.8f, 2f), 0), Quaternion.identity);
        listChestGold.Add(_Chest);
    }
    
    private void InstanceChestEnemies()
    {
        int n = Random.Range(0, 3);
        // Spawned from the ChestGold prefab and tracked in listChestEnemies, so its death takes
        // the spawn-an-enemy branch of EnemyDeath.
        GameObject _Chest = PoolFactory.Spawn(ChestGold, new Vector3(UnityEngine.Random.Range(-6.0f, 6.0f), UnityEngine.Random.Range(-2.8f, 2f), 0), Quaternion.identity);
        listChestEnemies.Add(_Chest);
    }
    
    private void InstanceChild(Vector3 pos)
    {
        GameObject _Child;
        // Integer Random.Range excludes the upper bound, so n is 0, 1 or 2. It picks one of the
        // first three ChestEnemies prefabs and ids 300 to 302.
        int n = Random.Range(0, 3);
        _Child = PoolFactory.Spawn(ChestEnemies[n], pos, Quaternion.identity);
        
        Framework.Character.Actor actor = _Child.GetComponent<Framework.Character.Actor>();
        // Turns off obstacle and unstuck handling and clamps movement to a box slightly wider than
        // the chest spawn area.
        actor.MovementEngine.UsingObstacleDetection = false;
        actor.MovementEngine.UsingUnstuck = false;

        actor.MovementEngine.MovementBound.XHigh = 6.5f;
        actor.MovementEngine.MovementBound.XLow = -6.5f;
        actor.MovementEngine.MovementBound.YHigh = 2.1f;
        actor.MovementEngine.MovementBound.YLow = -3.0f;

        int id = 300 + n;
        var attributeGroup = _Child.GetComponent<Framework.Attributes.AttributeGroup>();
        // SetDataInfo fills the shared _setDataEnemies fields that the next lines read, so it must
        // run first. Percent values are divided by 100f; for example, dodge 25 becomes evasion
        // 0.25.
        _setDataEnemies.SetDataInfo(id, levelAP, levelHP, levelArmor);
        attributeGroup.SetBaseValue("hp", _setDataEnemies.hp);
        attributeGroup.SetBaseValue("attack", _setDataEnemies.atk);
        attributeGroup.SetBaseValue("crit", _setDataEnemies.crit / 100f);
        attributeGroup.SetBaseValue("speed", _setDataEnemies.speedTrust);
        attributeGroup.SetBaseValue("armor",  _setDataEnemies.armor);
        attributeGroup.SetBaseValue("evasion", _setDataEnemies.dodge / 100f);
        attributeGroup.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f);
        attributeGroup.SetBaseValue("moving_chance",  _setDataEnemies.percentMove / 100f);
        attributeGroup.SetBaseValue("dmg receive mul",  1);
        attributeGroup.SetBaseValue("time cd",  _setDataEnemies.timeAtk);
        attributeGroup.SetBaseValue("hurt chance",  0.15f);
        GameManager.AllEnemies.Add(_Child); //Add_all_enemy
    }
    
    private void EnemyDeath(Framework.Character.Actor target, Framework.Character.Actor attacker, int skillId) {
        // Ignores every death except actors tagged as chests.
        if (!target.CompareTag("Chest")) return;

        // Not a gold chest, so it is replaced by an enemy at the same spot.
        if (!listChestGold.Contains(target.gameObject)) {
            InstanceChild(target.CachedTransform.position);
            listChestEnemies.Remove(target.gameObject);
            return;
        }

        // A gold chest releases 10 drops, each worth valueGold; in Hell that is 10 x 95 = 950.
        for (int i = 0; i < 10; i++)
        {
            checkdropGold(target.CachedTransform.position);
        }
        listChestGold.Remove(target.gameObject);
    }
    
    private bool checkListGold(GameObject _obj)
    {
        bool isCheck = false;

        for (int i = 0; i < listChestGold.Count; i++)
        {
            if (_obj == listChestGold[i])
            {
                isCheck = true;
                break;
            }
        }
        
        return isCheck;
    }
    
    private void checkdropGold(Vector3 _pos) 
    {
        GameObject _goldDrop = PoolFactory.Spawn(_goldSmall);
        _goldDrop.GetComponent<AllDrop>().number = valueGold;
        SetPos(_goldDrop, _pos);
    }

    private void SetPos(GameObject _Obj, Vector3 pos)
    {
        // The z value is copied from y, so drops lower on screen get a smaller z.
        _Obj.transform.position = new Vector3(pos.x, pos.y, pos.y);
        _Obj.GetComponent<AllDrop>().RunDoJumpGoldDungeon(pos);
    }
}
