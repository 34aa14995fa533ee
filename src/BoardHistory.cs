/*
 * Defines a serializable arena player record and two wrapper classes that hold arrays of it.
 * BoardHistory fills one arena UI row from either a player record or a match-history entry. In the
 * player-record case, the row's position among its siblings gives the rank number. In the history
 * case, the row shows win or lose and an attack icon. Both paths parse the teamInfo JSON into
 * InfoTeamArena to draw three hero slots with quality stars and icons. Both also set the rank
 * medal from the star total, load the avatar from Resources, and start a coroutine that downloads
 * the country flag. Shared sprites come from the ArenaController in _arena, while the downloaded
 * flag sprite and its texture belong to this row and are freed by it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A flat record of one arena player; the constructor copies each argument into the field of the
/// same name. BoardHistory reads teamInfo as InfoTeamArena JSON and parses avatar as an integer,
/// and star drives the medal display.
/// </summary>
[System.Serializable]
public class DataUserArena
{
    public string userID;
    public string userName;
    public string avatar;
    public int levelTeam;
    public int power;
    public string teamInfo;
    public string talent;
    public string country;
    public string timeZone;
    public int keyEnergy;
    public int winStreak;
    public int topWinStreak;
    public int totalTopWinStreak;
    public int winCurrent;
    public int loseCurrent;
    public int winTotal;
    public int loseTotal;
    public string competitor;
    public string pvpHistory;
    public int coinPVP;
    public int star;
    public int isBoss;
    public int isBlock;
    public int rank;
    public int currentSeason;
    public int starOldSeason;

    public DataUserArena(string userID,string userName, string avatar, int levelTeam, int power, string teamInfo, string talent, string country, string timeZone, int keyEnergy, int winStreak, int topWinStreak, int totalTopWinStreak, int winCurrent, int loseCurrent, int winTotal, int loseTotal, string competitor, string pvpHistory, int coinPVP, int star, int isBoss, int isBlock, int rank,int currentSeason, int starOldSeason
    )
    {
        this.userID = userID;
        this.userName = userName;
        this.avatar = avatar;
        this.levelTeam = levelTeam;
        this.power = power;
        this.teamInfo = teamInfo;
        this.talent = talent;
        this.country = country;
        this.timeZone = timeZone;
        this.keyEnergy = keyEnergy;
        this.winStreak = winStreak;
        this.topWinStreak = topWinStreak;
        this.totalTopWinStreak = totalTopWinStreak;
        this.winCurrent = winCurrent;
        this.loseCurrent = loseCurrent;
        this.winTotal = winTotal;
        this.loseTotal = loseTotal;
        this.competitor = competitor;
        this.pvpHistory = pvpHistory;
        this.coinPVP = coinPVP;
        this.star = star;
        this.isBoss = isBoss;
        this.isBlock = isBlock;
        this.rank = rank;
        this.currentSeason = currentSeason;
        this.starOldSeason = starOldSeason;

    }
}

/// <summary>
/// Wraps an array of players in a named field, listCompetitor.
/// </summary>
[System.Serializable]
public class ListCompetitor
{
    public DataUserArena[] listCompetitor;

}
/// <summary>
/// Wraps an array of players in a named field, topRank.
/// </summary>
[System.Serializable]
public class TopRanking
{
    public DataUserArena[] topRank;

}

public class BoardHistory : MonoBehaviour
{
    public GameObject[] bgHero;
    public GameObject[] starHr1;
    public GameObject[] starHr2;
    public GameObject[] starHr3;
    public Image imgBg;
    public Image avatar;
    public Image[] iconHero;
    public Image Flag;
    public Image MedalArena;
    public Image iconBattle;
    public Image[] ImageStar;
    public GameObject starThua;
    public GameObject starRank;

    public Text textName;
    public Text textLevel;
    public Text textBattleForce;
    public Text WinLose;
    public Text textStt;
    public Text textStarThua;

    public ArenaController _arena;
    /// <summary>
    /// In arena rows, stt holds the sibling index. In history rows, it holds the victory flag.
    /// </summary>
    int stt = 1;

    /// <summary>
    /// Holds the most recent flag download so OnDisable can stop it. A newer download overwrites
    /// it, so only the latest one can be stopped.
    /// </summary>
    IEnumerator coroutine;
    /// <summary>
    /// A sprite that this row builds from a downloaded texture. The row destroys both the sprite
    /// and its texture on replacement and in OnDestroy.
    /// </summary>
    Sprite flagSprite;
    public void SetBoardArena(DataUserArena _data)
    {
        textName.text = _data.userName.ToString();
        textLevel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level")+_data.levelTeam;
        textBattleForce.text = _data.power.ToString();

        // The shown rank comes from the row's place under its parent: the first child shows 1.
        // Rows must therefore be ordered to match the ranking.
        stt = transform.GetSiblingIndex();
        textStt.text = (stt + 1).ToString();

        // teamInfo must parse with at least three entries in both heroesBattle and InfoHero. A -1
        // in heroesBattle marks an empty slot and hides its background.
        InfoTeamArena _in = JsonUtility.FromJson<InfoTeamArena>(_data.teamInfo);
        for (int i = 0; i < 3; i++)
        {
            if (_in.heroesBattle[i] != -1)
            {
                bgHero[i].SetActive(true);
                switch (i)
                {
                    case 0:
                    // Lights quality+1 of the five star objects for this slot. For example,
                    // quality 2 turns on stars 0 to 2 and turns off 3 and 4. The switch only picks
                    // which slot's star array to use.
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < _in.InfoHero[i].heroInfo.quality + 1)
                        {
                            starHr1[j].SetActive(true);
                        }
                        else
                        {
                            starHr1[j].SetActive(false);
                        }
                    }
                    break;
                    case 1:
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < _in.InfoHero[i].heroInfo.quality + 1)
                        {
                            starHr2[j].SetActive(true);
                        }
                        else
                        {
                            starHr2[j].SetActive(false);
                        }
                    }
                    break;
                   case 2:
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < _in.InfoHero[i].heroInfo.quality + 1)
                        {
                            starHr3[j].SetActive(true);
                        }
                        else
                        {
                            starHr3[j].SetActive(false);
                        }
                    }
                    break;
                }

                // The hero icon is loaded by id from "IconHero/iconHero-<id>" and shown at native
                // size.
                Sprite sprite = Resources.Load<Sprite>("IconHero/iconHero-"+_in.heroesBattle[i]);
                iconHero[i].sprite = sprite;
                iconHero[i].SetNativeSize();   
            }
            else
            {
                bgHero[i].SetActive(false);
            }
        }
        SetMedal(_data.star);
        // The avatar field must hold an integer string, because int.Parse throws on anything else.
        SetAvatar(int.Parse(_data.avatar));
        coroutine = SetFlag(_data.country);
        StartCoroutine(coroutine); 
    }
    public void SetBoardHistory(InfoHistoryArena _InfoHistory)
    {
        textName.text = _InfoHistory.name.ToString();
        textLevel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level")+_InfoHistory.levelTeam;
        textBattleForce.text = _InfoHistory.power.ToString();
        // A victory of 0 shows the lose title in red; any other value shows the win title in
        // green.
        stt = _InfoHistory.victory;
        if (stt == 0)
        {
            WinLose.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleLose");
            WinLose.color = new Color(1,0.22f,0.22f,1f);
        }
        else
        {
            WinLose.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleWin");
             WinLose.color = new Color(0.1f,1f,0,1f);
        }
       
       

        InfoTeamArena _in = JsonUtility.FromJson<InfoTeamArena>(_InfoHistory.teamInfo);
        for (int i = 0; i < 3; i++)
        {
            if (_in.heroesBattle[i] != -1)
            {
                bgHero[i].SetActive(true);
                switch (i)
                {
                    case 0:
                    for (int j = 0; j < 5; j++)
                    {
                        if (j<_in.InfoHero[i].heroInfo.quality+1)
                        {
                            starHr1[j].SetActive(true);
                        }
                        else
                        {
                            starHr1[j].SetActive(false);
                        }
                    }
                    break;
                    case 1:
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < _in.InfoHero[i].heroInfo.quality + 1)
                        {
                            starHr2[j].SetActive(true);
                        }
                        else
                        {
                            starHr2[j].SetActive(false);
                        }
                    }
                    break;
                   case 2:
                    for (int j = 0; j < 5; j++)
                    {
                        if (j < _in.InfoHero[i].heroInfo.quality + 1)
                        {
                            starHr3[j].SetActive(true);
                        }
                        else
                        {
                            starHr3[j].SetActive(false);
                        }
                    }
                    break;
                }

                Sprite sprite = Resources.Load<Sprite>("IconHero/iconHero-"+_in.heroesBattle[i]);
                iconHero[i].sprite = sprite;
                iconHero[i].SetNativeSize();
            }
            else
            {
                bgHero[i].SetActive(false);
            }
        }
        SetMedal(_InfoHistory.star);
        // isAttack is used directly as an index into _arena.spriteIconBattle.
        SetIconBattle(_InfoHistory.isAttack);
        SetAvatar(int.Parse(_InfoHistory.avatar));
        Debug.Log(_InfoHistory.country);
        coroutine = SetFlag(_InfoHistory.country);
        StartCoroutine(coroutine); 
    }
    /// <summary>
    /// Both helpers instantiate an effect prefab from _arena, parent it under posParent at unit
    /// scale and centre it on its anchor. They differ only in which prefab they use.
    /// </summary>
    void InstanceIconEff3Star(Transform posParent)
    {
        GameObject gob = Instantiate(_arena.EffIcon3Star);
        gob.transform.SetParent(posParent);
        gob.transform.localScale = Vector3.one;
        gob.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    void InstanceIconEff2Star(Transform posParent)
    {
        GameObject gob = Instantiate(_arena.EffIcon2Star);
        gob.transform.SetParent(posParent);
        gob.transform.localScale = Vector3.one;
        gob.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    /// <summary>
    /// Every 15 stars make one medal tier. Within a tier there are three groups of five, drawn with
    /// spriteStars[0], [1] and [2], and spriteStars[3] marks an empty star. Example: star 37 gives
    /// tier 2 and numStar 7, which falls in the second group; j&lt;=2 lights three stars with
    /// spriteStars[1]. Star 0 gives tier 0 and lights one star.
    /// </summary>
    void SetMedal(int star)
    {
        int _start = star;
        int numWinring = 0;
        // 104 is 6*15+14, the last star of tier 6. Capping there keeps idMedal at most 6, and the
        // excess goes to numWinring. Example: star 110 gives numWinring 6, so the star row is
        // hidden and "6" is shown instead.
        if (_start >= 105)
        {
            numWinring = _start - 104;
            _start = 104;
        }
        int idMedal = _start /15;
        int numStar = _start%15;
        MedalArena.sprite = _arena.spriteMedal[idMedal];
        MedalArena.SetNativeSize();
        if (numWinring == 0)
        {
            starRank.SetActive(true);
            starThua.SetActive(false);
            if (numStar < 5)
            {
                for (int j = 0; j < ImageStar.Length; j++)
                {
                    if (j <= numStar)
                    {
                        ImageStar[j].sprite = _arena.spriteStars[0];
                    }
                    else
                    {
                        ImageStar[j].sprite = _arena.spriteStars[3];
                    }
                    ImageStar[j].SetNativeSize();
                }
                     
            }
            else if (numStar < 10)
            {
                for (int j = 0; j < ImageStar.Length; j++)
                {              
                    if (j <= numStar-5)
                    {
                        ImageStar[j].sprite = _arena.spriteStars[1];
                    }
                    else
                    {
                        ImageStar[j].sprite = _arena.spriteStars[3];
                    }
                        ImageStar[j].SetNativeSize();              
                }   
            }
            else
            {
                
                for (int j = 0; j < ImageStar.Length; j++)
                {              
                    if (j <= numStar-10)
                    {
                        ImageStar[j].sprite = _arena.spriteStars[2];
                    }
                    else
                    {
                        ImageStar[j].sprite =  _arena.spriteStars[3];
                    }
                    ImageStar[j].SetNativeSize();               
                }   
            }
        }
        else
        {
            starRank.SetActive(false);
            starThua.SetActive(true);
            textStarThua.text = numWinring.ToString();
        }
    }
    void SetAvatar(int idAvar)
    {
        Sprite spriteAvatar = Resources.Load<Sprite>("ImageAvatar/ava"+idAvar);
        avatar.sprite = spriteAvatar;
        avatar.SetNativeSize();
    }
    /// <summary>
    /// Row prefabs that have no battle icon leave iconBattle null and skip this step.
    /// </summary>
    void SetIconBattle(int idBattle)
    {
        if (iconBattle != null)
        {
            iconBattle.sprite = _arena.spriteIconBattle[idBattle];
            iconBattle.SetNativeSize();
        }
      
    }
    /// <summary>
    /// id 0 selects spriteBg[0]; any other id selects spriteBg[1].
    /// </summary>
    public void ChangeColor(int id)
    {
        if (id == 0)
        {
            imgBg.sprite = _arena.spriteBg[0];
        }
        else
        {
            imgBg.sprite = _arena.spriteBg[1];
        }
    }
    /// <summary>
    /// Builds the flag address from the upper-cased country code, so a null code throws at ToUpper.
    /// It waits for the download, then replaces any earlier flag sprite with a new one made from
    /// the full texture, pivoted at the bottom-left, and shows it at native size.
    /// </summary>
    IEnumerator SetFlag(string countryCode)
    {
        string url = "https://flags.example/Flags/" + countryCode.ToUpper() + ".png";
        using (WWW www = new WWW (url ))
        {

          yield return www;

        Texture2D sprite = www.texture ;
        // The old sprite and its texture were created at runtime, so they are destroyed explicitly
        // before being replaced.
        if (flagSprite != null)
        {
            Destroy(flagSprite.texture);
            Destroy(flagSprite);
        }
        flagSprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0,0) );
        Flag.sprite = flagSprite;
        Flag.SetNativeSize();
        }
    } 
    /// <summary>
    /// Stops any pending flag download when the row is disabled, so it does not complete later.
    /// </summary>
    void OnDisable()
    {
        if (!ReferenceEquals(coroutine, null))
        {
            StopCoroutine(coroutine);
        }
    }
    /// <summary>
    /// Frees the runtime-created flag sprite and its texture along with the row.
    /// </summary>
    void OnDestroy()
    {
        if (flagSprite != null)
        {
            Destroy(flagSprite.texture);
            Destroy(flagSprite);
        }
    }
}
