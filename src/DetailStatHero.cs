/*
 * Shows a hero's stat sheet. Start fills localized stat titles from a fixed key list, SetText
 * formats one value per stat slot, and OnclickClose destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailStatHero : MonoBehaviour {

    public Text[] _textTitleStat;

    public Text[] _textStat;
    /// <summary>
    /// Localization keys, looked up under the "UIText/" prefix. _textTitleStat must not hold more
    /// entries than this array.
    /// </summary>
    string[] titleStat = new string[]{
        "txt_Damage",
        "txt_HP",
        "txt_Speed",
        "txt_CritRate",
        "txt_Armor",
        "txt_ResistMagic",
        "txt_AttackSpeed",
        "txt_Evasion",
        "txt_CDSkill", "txt_CritDamage"
};
	
	// Use this for initialization
	void Start () {
        for (int i = 0; i < _textTitleStat.Length; i++)
        {
            _textTitleStat[i].text =  I2.Loc.ScriptLocalization.Get("UIText/"+titleStat[i]);
        }
	}

	/// <summary>
	/// hp, crit and armor are truncated to whole numbers (hp 152.8 shows "152"). The other values
	/// are rounded to two decimals (spd 1.236 shows "1.24"), and cdSkill gets a " %" suffix.
	/// </summary>
	public void SetText(float atk, float hp, float spd, float crit, float armor, float resist, float dodge, float atkspd, float cdSkill)
	{
		_textStat[0].text = atk + string.Empty;
		_textStat[1].text = ((int)hp).ToString();
		_textStat[2].text = (System.Math.Round(spd, 2)).ToString();
		_textStat[3].text = ((int)crit + string.Empty);
		_textStat[4].text = ((int)armor).ToString();
		_textStat[5].text = (System.Math.Round(resist, 2)).ToString();
		_textStat[6].text = (System.Math.Round(dodge, 2)).ToString();
		_textStat[7].text = (System.Math.Round(atkspd, 2)).ToString();
		_textStat[8].text = (System.Math.Round(cdSkill, 2)).ToString() + " %";
	}

	public void OnclickClose()
	{
		Destroy(gameObject);
	}
}
