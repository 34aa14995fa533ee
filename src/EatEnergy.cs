/*
 * Lets the player spend one unit of GameManager.totalEnergy to add 3 energy to the selected hero,
 * capped at that hero's level-based maximum, and keeps the per-hero counters and fill bars in
 * step. The selection is kept in idHr and shown by reparenting the selected marker onto that
 * hero's box.
 */
using UnityEngine;
using UnityEngine.UI;

public class EatEnergy : MonoBehaviour
{
    /// <summary>
    /// Selected hero. It stays 0 until a hero is clicked, so Use acts on hero 0 by default.
    /// </summary>
    int idHr;
    float count;
    public Transform selected;
    public Text[] textEnergyHero;
    public Text textEnergy;
    public Image[] clipEnergyHero;
    public BoxHeroController[] boxHero;
    float a;
    void Start()
    {
        count = 6;
        SetPosIconHeroStart();
        SetTextEnergyHero();
        SetTextTotalEnergy();
    }
    void SetTextTotalEnergy()
    {
        textEnergy.text=GameManager.totalEnergy.ToString();
    }
    void SetPosIconHeroStart()
    {
        for (int i = 0; i < boxHero.Length; i++)
        {
            // Heroes at level 0 or below are moved to the end of the layout order.
            if (GameManager.levelHero[i] <= 0)
            {
                boxHero[i].transform.SetAsLastSibling();
            }
        }
    }
    public void OnclickHero(int idHero)
    {
        idHr = idHero;
        SetSelected();
    }
    void SetSelected()
    {
        selected.transform.SetParent(boxHero[idHr].transform);
        selected.localPosition = new Vector3(0, 8,0);
        selected.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }
    /// <summary>
    /// Clears the first of three battle slots holding this hero by setting it to -1, and reports
    /// whether one was found.
    /// </summary>
    bool checkListBattle(int idHr)
    {
        bool check = false;
        for (int i = 0; i < 3; i++)
        {
            if (idHr == GameManager.heroesBattle[i])
            {
                GameManager.heroesBattle[i] = -1;
                check = true;
                break;
            }
        }
        return check;
    }
    /// <summary>
    /// Counts battle slots not set to -1.
    /// </summary>
    int checkNumberHeroBattle()
    {
        int count = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }
    public void SetTextEnergyHero()
    {
        for (int i = 0; i < textEnergyHero.Length; i++)
        {
            HeroInfo _heroInfo = DataController.GetHeroByID(i);
            HeroStat _heroStat = DataController.GetStatHeroByID(i);
            if (GameManager.levelHero[i] > 0)
            {
                // Max energy is curEnergy + iEnergy·(level−1); e.g. curEnergy 10 and iEnergy 2 at
                // level 3 gives 14. Stored energy above it is clamped down before display.
                if (_heroInfo.energy > (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[i] - 1))))
                {
                    _heroInfo.energy = (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[i] - 1)));
                }
                textEnergyHero[i].text = (int)_heroInfo.energy + "/" + (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[i] - 1)));
                // The float numerator keeps the fill fractional: 7 of 14 gives 0.5.
                clipEnergyHero[i].fillAmount = (float)_heroInfo.energy / (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[i] - 1)));
            }
            else
            {
                // Heroes not yet leveled cap at curEnergy and always show a full bar.
                if (_heroInfo.energy>_heroStat.curEnergy)
                {
                    _heroInfo.energy = _heroStat.curEnergy;
                }
                textEnergyHero[i].text = (int)_heroInfo.energy + "/" + (int)_heroStat.curEnergy;
                clipEnergyHero[i].fillAmount = 1;
            }
        }
    }
    public void OnclickUse()
    {
        // Spends energy only when the hero isn't full and at least one unit is left. A hero at
        // 12/14 still costs a full unit and ends at 14.
        if (!checkEnergy() && GameManager.totalEnergy>0)
        {
            GameManager.totalEnergy--;         
            EatEnergyHero();
            SetTextTotalEnergy();
            SetTextEnergyHero();
        }
    }
    public void OnclickClose()
    {
        Destroy(this.gameObject);
    }
    void EatEnergyHero()
    {
        HeroInfo _heroInfo = DataController.GetHeroByID(idHr);
        HeroStat _heroStat = DataController.GetStatHeroByID(idHr);
       
        _heroInfo.energy+=3;
        if (_heroInfo.energy> (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[idHr] - 1))))
        {
            _heroInfo.energy = (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[idHr] - 1)));
        }
    }
    /// <summary>
    /// True when the hero is at or above max energy.
    /// </summary>
    bool checkEnergy()
    {
        bool check = true;
        HeroInfo _heroInfo = DataController.GetHeroByID(idHr);
        HeroStat _heroStat = DataController.GetStatHeroByID(idHr);
        if (_heroInfo.energy < (int)(_heroStat.curEnergy + (_heroStat.iEnergy * (GameManager.levelHero[idHr] - 1))))
        {
            check = false;
        }
        return check;
    }
}
