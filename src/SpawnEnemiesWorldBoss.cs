/*
 * Fades out a start panel when the scene wakes. After RunReadyGo it spawns the current world boss
 * from a pool one second later and gives it stats. GameManager.idWorldBoss picks both the boss
 * prefab and its spawn position. _setDataEnemies supplies the stats: SetDataInfo fills it, and its
 * values are then copied into the boss's AttributeGroup. The spawned boss is added to
 * GameManager.AllEnemies.
 */
using DG.Tweening;
using Framework.Attributes;
using Framework.Character;
using UnityEngine;
using UnityEngine.UI;
public class SpawnEnemiesWorldBoss : MonoBehaviour {
    public Image _startPanel;
    public UIWorldBoss _UIGamePlay;
    public SetDataEnemiesGamePlay _setDataEnemies;
    public GameObject[] Boss;
    /// <summary>
    /// Spawn positions are indexed by boss id, in step with Boss. With three entries, only ids 0 to
    /// 2 have a position.
    /// </summary>
    private Vector3[] posBoss={new Vector3(1.2f,0,0),new Vector3(-2,0,0),new Vector3(0,0,0)};
    private bool isStopGame = false;
    void Awake() {
        _startPanel.gameObject.SetActive(true);
        // Tweens alpha from 1 to 0 over one second, so the panel fades out while staying active.
        LeanTween.value(1f, 0, 1).setOnUpdate((float value) => {
            Color tempColor = _startPanel.color;
            tempColor.a = value;
            _startPanel.color = tempColor;
        });
    }

    public void RunReadyGo() {
        if (!isStopGame) {
            Invoke("SpawnEnemy", 1);
        }
    }

    void SpawnEnemy() {
        InstanceChild((int)GameManager.idWorldBoss, 1,1,1);
    }

    void InstanceChild(int id, int levelAP, int levelHP, int levelArmor) {
        GameObject _actor = PoolFactory.Spawn(Boss[id], posBoss[id], Quaternion.identity);
        Actor actor = _actor.GetComponent<Actor>();
        actor.ChangeTeam(1);
        actor.MovementEngine.UsingObstacleDetection = false;
        actor.MovementEngine.UsingUnstuck = false;
        // Keeps the boss's movement inside x from -7 to 7 and y from -4 to 3.
        actor.MovementEngine.MovementBound.XHigh = 7f;
        actor.MovementEngine.MovementBound.XLow = -7f;
        actor.MovementEngine.MovementBound.YHigh = 3f;
        actor.MovementEngine.MovementBound.YLow = -4f;
        /// set số 1000 là boss list
        int idBosslist = 1000;
        // set DataGamePlay
        AttributeGroup attributeGroup = _actor.GetComponent<AttributeGroup>();
        // SetDataInfo must run first, because the values read below are the fields it fills.
        // Percentage stats are divided by 100, so a crit of 25 becomes 0.25.
        _setDataEnemies.SetDataInfo(idBosslist, levelAP, levelHP, levelArmor);
        attributeGroup.SetBaseValue("hp", _setDataEnemies.hp, true);
        attributeGroup.SetBaseValue("attack", _setDataEnemies.atk, true);
        attributeGroup.SetBaseValue("crit", _setDataEnemies.crit / 100f, true);
        attributeGroup.SetBaseValue("speed", _setDataEnemies.speedTrust, true);
        attributeGroup.SetBaseValue("armor", _setDataEnemies.armor, true);
        attributeGroup.SetBaseValue("evasion", _setDataEnemies.dodge / 100f, true);
        attributeGroup.SetBaseValue("antimagic", _setDataEnemies.antiMagic / 100f, true);
        attributeGroup.SetBaseValue("moving_chance", _setDataEnemies.percentMove / 100f, true);
        attributeGroup.SetBaseValue("dmg receive mul", 1f, true);
        attributeGroup.SetBaseValue("time cd", _setDataEnemies.timeAtk, true);
        attributeGroup.SetBaseValue("hurt chance", 0.15f, true);

        GameManager.AllEnemies.Add(_actor);
    }
}
