/*
 * Holds inspector references for the gameplay UI. These are the floating damage, heal, miss and
 * evade text prefabs, status icons, the settings and dash buttons, the auto attack and skill mode
 * images with their sprite sets, hero level texts, health bars and status bars. It has no behavior
 * of its own.
 */
using Framework.UI;
using UnityEngine;
using UnityEngine.UI;

public class PrefabGamePlay : MonoBehaviour
{
    public GameObject textDmgPlayerFly;
    public GameObject textDmgEnemiesFly;
    public GameObject textDmgEnemiesCritFly;
    public GameObject textHpFly;
    public GameObject textMiss;
    public GameObject textEvade;
    public GameObject StatusSilent;
    public GameObject StatusMainHero;
    public GameObject StatusBuffHp;
    public GameObject btnSetting;
    public Button _btnDash;
    public Image ImageAutoAttackMode;
    public Image ImageAutoSkillMode;
    public Sprite[] spriteAutoModeAttack;
    public Sprite[] spriteAutoModeSkill;
    public Text[] TextLevelHero;
    public TextHealthBar[] _healthBars;
    public StatusBar[] _statusBars;
}
