/*
 * Serializable data types describe an arena team: hero ids by slot, each hero's level, items and
 * info, and a pet id. Talent points are held as ObscuredInt arrays from the anti-cheat library.
 * InfoMedal is a separate component whose only action destroys its own object.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class InfoTeamArena
{
    /// <summary>
    /// Three hero ids by slot, with -1 marking an empty slot, as BoardHistory reads it. InfoHero is
    /// parallel to this array by index.
    /// </summary>
    public int[] heroesBattle = new int[3];
    public InfoHeroArena[] InfoHero = new InfoHeroArena[3];
    public int idPet;
    public InfoTeamArena(int[] heroesBattle, InfoHeroArena[] InfoHero,int idPet)
    {
        this.heroesBattle = heroesBattle;
        this.InfoHero = InfoHero;
        this.idPet = idPet;
    }
}
[System.Serializable]
public class InfoHeroArena{
    public int levelHero;
    public List<ItemControllerObs> listItem = new List<ItemControllerObs>();
    public HeroInfoObs heroInfo;
    public InfoHeroArena(int levelHero,List<ItemControllerObs> listItem, HeroInfoObs heroInfo)
    {
        this.levelHero = levelHero;
        this.listItem = listItem;
        this.heroInfo = heroInfo;
    }
}

[System.Serializable]
public class TalentArena
{
    /// <summary>
    /// The default lengths are 14, 12 and 13. The constructor replaces each array with the one it
    /// is given, so the real lengths follow the caller.
    /// </summary>
    public ObscuredInt[] talentAttack = new ObscuredInt[14];
    public ObscuredInt[] talentDefense = new ObscuredInt[12];
    public ObscuredInt[] talentSupport = new ObscuredInt [13];
    public TalentArena(ObscuredInt[] talentAttack, ObscuredInt[] talentDefense,ObscuredInt[] talentSupport)
    {
        this.talentAttack = talentAttack;
        this.talentDefense = talentDefense;
        this.talentSupport = talentSupport;
    }
}
public class InfoMedal : MonoBehaviour
{
    public void OnclickBack()
    {
        Destroy(gameObject);
    }
}
