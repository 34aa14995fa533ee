/*
 * Fills a hero skill's detail panel: its icon, localized name, level and description, the level
 * needed for the next upgrade, and a level-coloured stat list. SetInfoSkill does all the work in
 * one call. It reads the hero's level from GameManager, the skill's level from the given HeroInfo,
 * and the grey material from SystemHeroController.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InfoSkillHeroController : MonoBehaviour
{
    public Image ImageSkill;

    public Text NameSkill;
    public Text DesSkill;
    public Text textRequired;
    public Text textInfoSkill;
    public Text textUpgrade;
    public GameObject buttonUpgrade;
    public SystemHeroController _systemHero;


    public void SetInfoSkill(int idHr, int idSkill, HeroInfo _Info)
    {
        // The icon index is idSkill + idHr * 6. For example, hero 2 with skill 1 loads
        // "IconSkill/13".
        Sprite spr = Resources.Load<Sprite>("IconSkill/" + (idSkill + idHr * 6));
        ImageSkill.sprite = spr;
        ImageSkill.SetNativeSize();

        // An unlearned skill (level 0) is still shown as level 1.
        NameSkill.text = ScriptLocalization.Get("HeroSkill/" + GameManager.nameHeroI2[idHr] + "_skillName_" + (idSkill + 1)) + (_Info.lvlSk[idSkill] > 0 ? (" " + ScriptLocalization.Get("UIText/txt_AUI_Level") + _Info.lvlSk[idSkill]) : (" " + ScriptLocalization.Get("UIText/txt_AUI_Level") + "1"));
        DesSkill.text = ScriptLocalization.Get("HeroSkill/" + GameManager.nameHeroI2[idHr] + "_skillDes_" + (idSkill + 1));


        // Below level 10 the current level indexes the requirement row, so each row of
        // levelRequiedSkill needs entries for indices 0 to 9.
        if (_Info.lvlSk[idSkill] < 10)
        {
            buttonUpgrade.SetActive(true);
            // The requirement turns red while the hero's level is below it, and brown once it is
            // met.
            textRequired.text = GameManager.levelHero[idHr] < GameManager.levelRequiedSkill[idSkill][_Info.lvlSk[idSkill]] ? "<color=red>" + ScriptLocalization.Get("UIText/txt_Required") + ": " + ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelRequiedSkill[idSkill][_Info.lvlSk[idSkill]] + "</color>" : "<color=#653C24>" + ScriptLocalization.Get("UIText/txt_Required") + ": " + ScriptLocalization.Get("UIText/txt_AUI_Level") + GameManager.levelRequiedSkill[idSkill][_Info.lvlSk[idSkill]] + "</color>";
        }
        else
        {
            buttonUpgrade.SetActive(false);
            textRequired.text = ScriptLocalization.Get("UIText/txt_AUI_Max");
        }

        string s = ScriptLocalization.Get("HeroSkill/" + GameManager.nameHeroI2[idHr] + "_skillInfo_" + (idSkill + 1));
        // Each line of the localized info text has the form "Label:v1/v2/...". A line without ':'
        // makes s2[i][1] throw at the split below.
        string[] s1 = s.Split('\n');

        string[][] s2 = new string[s1.Length][];
        string[][] s3 = new string[s1.Length][];
        for (int i = 0; i < s1.Length; i++)
        {
            s2[i] = s1[i].Split(':');
        }
        for (int i = 0; i < s1.Length; i++)
        {
            s3[i] = s2[i][1].Split('/');
        }
        for (int i = 0; i < s1.Length; i++)
        {
            for (int j = 0; j < s3[i].Length; j++)
            {
                // Learned skill: the value at index level-1 is dark, other values are light, and a
                // single-value line stays dark. Unlearned: every value is light.
                if (_Info.lvlSk[idSkill] > 0)
                {
                    if (j == _Info.lvlSk[idSkill] - 1)
                    {
                        s3[i][j] = "<color=#653C24>" + s3[i][j] + "</color>";
                    }
                    else
                    {
                        if (s3[i].Length > 1)
                        {
                            s3[i][j] = "<color=#A78470>" + s3[i][j] + "</color>";
                        }
                        else
                        {
                            s3[i][j] = "<color=#653C24>" + s3[i][j] + "</color>";
                        }
                    }
                }
                else
                {
                    s3[i][j] = "<color=#A78470>" + s3[i][j] + "</color>";
                }
            }
        }

        // Example: at level 2, "Damage:10/20/30" becomes "DAMAGE: 10/ 20/ 30" with only 20 dark.
        // Each line is followed by a blank line.
        string[] s4 = new string[s1.Length];
        for (int i = 0; i < s4.Length; i++)
        {
            // s4[i] starts as null, and string += treats null as empty.
            s4[i] += s2[i][0].ToUpper() + ": ";
            for (int j = 0; j < s3[i].Length; j++)
            {
                s4[i] += s3[i][j] + (j < s3[i].Length - 1 ? "/ " : string.Empty);
            }
        }

        string result = string.Empty;
        for (int i = 0; i < s4.Length; i++)
        {
            result += s4[i] + "\n\n";
        }
        textInfoSkill.text = result;

        foreach (string temp in s1)
        {
            temp.Remove(0, temp.IndexOf(':'));
        }


        // The icon is grey when the hero's level is 0 or the skill is unlearned. The button label
        // is set only when the hero's level is above 0.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (_Info.lvlSk[idSkill] > 0)
            {
                ImageSkill.material = null;
                textUpgrade.text = ScriptLocalization.Get("UIText/txt_Button_Upgrade");
            }
            else
            {
                ImageSkill.material = _systemHero._Gray;
                textUpgrade.text = ScriptLocalization.Get("UIText/txt_Button_Learn");
            }
        }
        else
        {
            ImageSkill.material = _systemHero._Gray;
        }
    }
}
