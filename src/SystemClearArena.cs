/*
 * Builds the end-of-match arena screen: Start reads the competitor from DataController, computes
 * both players' star totals after the match, fills each side's name, power, avatar, hero lineup
 * and medal, then plays a Victory or Defeat Spine animation. When that animation completes,
 * AnimComplete waits briefly, moves the animation away, reveals Board and posts the result to the
 * server behind a loading overlay. SetStar has to run before SetDataMine and SetDataEnemy because
 * those read myStarAfterResult and yourStarAfterResult. A failed post shows Noti, whose OK button
 * resends the result.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemClearArena : MonoBehaviour
{
    /// <summary>
    /// Set to 1 or 0 by SetCoinPVP and sent as the victory form field.
    /// </summary>
    private int victory;
    public GameObject effects;
    public GameObject[] _bgMyHero;
    public GameObject[] _bgYourHero;
    public GameObject[] title;
    public GameObject bgCoin;
    public StarsHeroesArena[] starsMyHero, starsYourHero;
    public RectTransform Board;
    public Transform pointParent;
    public Text textMyName, textMyPower, textCoinPVP;
    public Text textYourName, textYourPower;
    public Image MyMedal, YourMedal;
    public Image MyAvatar, YourAvatar;
    public Image[] ImageMyHero;
    public Image[] ImageYourHero;
    public Image[] ImageMyStar, ImageYouStar;
    public SkeletonGraphic skeletonWin;
    public Sprite[] spriteStar;
    public Sprite[] spriteMedal;
    public Material _Gray;
    /// <summary>
    /// Read in Start, so it must be set before Start runs; it picks the animation, which side is
    /// grayed, the star direction and whether coins show.
    /// </summary>
    public bool isWin;
    DataUserArena _dataCompetitor;
    int bonuscoin;
    /// <summary>
    /// 0 or 1: one extra star moved when the two star counts differ by more than 4 in the loser's
    /// favour.
    /// </summary>
    int bonusStarVuotCap;
    int myStarAfterResult, yourStarAfterResult;

    GameObject Loading;
    public GameObject Noti;

    void Start()
    {
        _dataCompetitor = DataController._DataCompetitor;
        SetStar();
        SetDataMine();
        SetDataEnemy();
        SetCoinPVP();
        Board.gameObject.SetActive(false);

        // Subscribed before SetAnimation so the Complete event of the Victory or Defeat animation
        // reaches AnimComplete.
        skeletonWin.AnimationState.Complete += AnimComplete;
        RectTransform _position = skeletonWin.GetComponent<RectTransform>();
        // The animation starts 200 units above its anchor and bounces down to 0 over 0.5 seconds.
        _position.anchoredPosition = new Vector3(0, 200, 0);
        _position.DOAnchorPosY(0, 0.5f, false).SetEase(Ease.OutBounce);

        if (!isWin)
        {
            SetAnimSkeletonWinLose("Defeat", false);
            title[1].SetActive(true);
        }
        else
        {
            title[0].SetActive(true);
            // The mission event fires only on a win.
            EventManager.TriggerEvent("MissionEvent", MissionSystem.DATA_ID.JoinArena, 1);
            SetAnimSkeletonWinLose("Victory", false);
            StartCoroutine(StartEffectFireWork());
        }
    }

    void SetStar()
    {
        bonusStarVuotCap = 0;
        if (isWin)
        {
            // Example: my 10 stars against 16, 10 < 12 so the bonus is 1, giving me 12 and the
            // competitor 14.
            if (GameManager.starMedalArena < _dataCompetitor.star - 4)
            {
                bonusStarVuotCap = 1;
            }

            myStarAfterResult = GameManager.starMedalArena + 1 + bonusStarVuotCap;
            yourStarAfterResult = _dataCompetitor.star - 1 - bonusStarVuotCap;
            // Only the loser's total is clamped at 0; the winner's total has no upper limit here.
            if (yourStarAfterResult < 0)
            {
                yourStarAfterResult = 0;
            }
        }
        else
        {
            // Example: my 20 stars against 15 on a loss, 20 > 19 so the bonus is 1, giving me 18
            // and the competitor 17.
            if (GameManager.starMedalArena > _dataCompetitor.star + 4)
            {
                bonusStarVuotCap = 1;
            }
            myStarAfterResult = GameManager.starMedalArena - 1 - bonusStarVuotCap;
            yourStarAfterResult = _dataCompetitor.star + 1 + bonusStarVuotCap;
            if(myStarAfterResult < 0)
            {
                myStarAfterResult = 0;
            }
        }
    }

    void SetCoinPVP()
    {
        if (isWin)
        {
            victory = 1;
            // A fixed 3 coins on a win; on a loss the coin panel is hidden and its text is left
            // unset.
            bonuscoin = 3;
            textCoinPVP.text = "+" + bonuscoin.ToString();
        }
        else
        {
            victory = 0;
            bgCoin.SetActive(false);
        }
    }

    public void SetDataMine()
    {
        textMyName.text = GameManager.userName;
        textMyPower.text = GameManager.powerTeam.ToString();
        SetAvatar(MyAvatar, GameManager.idAvatar, !isWin);
        SetMyFormation();
        SetMedal(myStarAfterResult, MyMedal, ImageMyStar);
    }

    public void SetDataEnemy()
    {
        textYourName.text = _dataCompetitor.userName;
        textYourPower.text = _dataCompetitor.power.ToString();
        // The avatar string must parse as an integer, otherwise int.Parse throws FormatException
        // and the rest of Start does not run.
        SetAvatar(YourAvatar, int.Parse(_dataCompetitor.avatar), isWin);
        SetYourFormation();
        SetMedal(yourStarAfterResult, YourMedal, ImageYouStar);
    }

    void SetAvatar(Image _imgAvar, int idAvar, bool Gray)
    {
        // Example: id 7 loads "ImageAvatar/ava7"; the material is set only when Gray is true and
        // is never reset.
        Sprite _avatar = Resources.Load<Sprite>("ImageAvatar/ava" + idAvar);
        _imgAvar.sprite = _avatar;
        _imgAvar.SetNativeSize();
        if (Gray)
        {
            _imgAvar.material = _Gray;
        }
    }

    void SetIconHero(Image _imgIcon, int idIcon, bool Gray)
    {
        Sprite _icon = Resources.Load<Sprite>("IconHero/iconHero-" + idIcon);
        _imgIcon.sprite = _icon;
        _imgIcon.SetNativeSize();
        if (Gray)
        {
            _imgIcon.material = _Gray;
        }
    }

    void SetMyFormation()
    {
        // ImageMyHero.Length drives the loop, so heroesBattle, _bgMyHero and starsMyHero need at
        // least that many entries; -1 marks an empty slot, whose background is hidden.
        for (int i = 0; i < ImageMyHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                _bgMyHero[i].SetActive(true);
                SetIconHero(ImageMyHero[i], GameManager.heroesBattle[i], !isWin);
                HeroInfo _info = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                starsMyHero[i].SetStars(_info.quality);
            }
            else
            {
                _bgMyHero[i].SetActive(false);
            }
        }
    }

    void SetYourFormation()
    {
        // teamInfo is JSON; InfoHero[i] is read for the same slot i as heroesBattle[i], so the two
        // arrays must line up.
        InfoTeamArena _infoTeam = JsonUtility.FromJson<InfoTeamArena>(_dataCompetitor.teamInfo);
        for (int i = 0; i < ImageYourHero.Length; i++)
        {
            if (_infoTeam.heroesBattle[i] != -1)
            {
                _bgYourHero[i].SetActive(true);
                SetIconHero(ImageYourHero[i], _infoTeam.heroesBattle[i] , isWin);
                starsYourHero[i].SetStars(_infoTeam.InfoHero[i].heroInfo.quality);
            }
            else
            {
                _bgYourHero[i].SetActive(false);
            }
        }
    }

    void SetMedal(int star, Image MedalArena, Image[] ImageStar)
    {
        // Every 15 stars is one medal, and the remainder splits into three bands of 5 with sprites
        // 0, 1 and 2; e.g. star 37 gives medal 2 and iStar 7, so indices 0 to 2 get spriteStar[1]
        // and the rest spriteStar[3]. A remainder of 0 still lights one star.
        int iMedal = star / 15;
        int iStar = star % 15;   //  số star 0-14
        MedalArena.sprite = spriteMedal[iMedal];
        MedalArena.SetNativeSize();
        if (iStar < 5)
        {
            for (int i = 0; i < ImageStar.Length; i++)
            {
                if (i <= iStar)
                {
                    ImageStar[i].sprite = spriteStar[0];
                }
                else
                {
                    ImageStar[i].sprite = spriteStar[3];
                }
                ImageStar[i].SetNativeSize();
            }
            return;
        }
        if (iStar < 10)
        {
            for (int i = 0; i < ImageStar.Length; i++)
            {
                if (i <= iStar - 5)
                {
                    ImageStar[i].sprite = spriteStar[1];
                }
                else
                {
                    ImageStar[i].sprite = spriteStar[3];
                }
                ImageStar[i].SetNativeSize();
            }
            return;
        }
        // Remainder 10 to 14: up to five stars use spriteStar[2].
        for (int i = 0; i < ImageStar.Length; i++)
        {
            if (i <= iStar - 10)
            {
                ImageStar[i].sprite = spriteStar[2];
            }
            else
            {
                ImageStar[i].sprite = spriteStar[3];
            }
            ImageStar[i].SetNativeSize();
        }
    }

    IEnumerator StartEffectFireWork()
    {
        // Spawns 10 fireworks with an integer scale from 70 to 199 at random positions, each
        // destroyed after 5 seconds and spaced 0.1 to 0.6 seconds apart.
        for (int i = 0; i < 10; i++)
        {
            GameObject effect = Instantiate(effects);
            effect.transform.SetParent(transform);
            int scale = Random.Range(70, 200);
            effect.transform.localScale = new Vector3(scale, scale, scale);
            effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
            Destroy(effect, 5);
            yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
        }
    }

    void AnimComplete(Spine.TrackEntry entry)
    {
        // Only these two names lead on; a win waits 1 second, a defeat 0.5 seconds.
        if (entry.animation.name == "Victory")
        {
            StartCoroutine(AfterAnim(1f));
        }
        else
        if (entry.animation.name == "Defeat")
        {
            StartCoroutine(AfterAnim(0.5f));
        }
    }

    public void SetAnimSkeletonWinLose(string name, bool loop)
    {
        // Expects track 0 to already have an animation; a name it is already playing is not
        // restarted.
        if (skeletonWin.AnimationState.GetCurrent(0).animation.name != name)
        {
            skeletonWin.AnimationState.SetAnimation(0, name, loop);
        }
    }

    IEnumerator AfterAnim(float time)
    {
        yield return new WaitForSeconds(time);
        // The result is posted only here, after the animation finishes and the delay ends.
        skeletonWin.transform.DOLocalMoveY(1500, 0.5f, false).SetEase(Ease.Linear);
        Board.gameObject.SetActive(true);
        Board.DOScale(1f, 0.25f).SetEase(Ease.Linear);
        Board.DOAnchorPosY(10, 0.25f, false).SetEase(Ease.Linear);
        PostResult();
    }

    public void OnclickHome()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }

    public void OnclickReplay()
    {
        GameManager.indexLoading = 0;
        // Replay differs from Home only by also setting indexMain to 3 before loading the same
        // scene.
        GameManager.indexMain = 3;
        SceneManager.LoadScene("Loading");
    }

    void ShowLoading()
    {
        // SetChild places the overlay under pointParent with unit scale and zero position.
        Loading = Instantiate(Resources.Load("LoadingChaoGate"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        SetChild(Loading);
    }

    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    void PostResult()
    {
        ShowLoading();
        StartCoroutine(PostResultArena());
    }

    IEnumerator PostResultArena()
    {
        // SendResult is sent as an empty field next to the two ids and the 0 or 1 victory value.
        WWWForm form = new WWWForm();
        form.AddField("SendResult", "");
        form.AddField("userID", GameManager.userId);
        form.AddField("comperitID", _dataCompetitor.userID);
        form.AddField("victory", victory);

        string uploadUrl = "https://arena-server.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        // Only the error is checked and the response body is ignored; the overlay is removed in
        // both branches.
        if (w.error != null)
        {
            ShowNotifice();
            if (Loading != null)
                Destroy(Loading);
        }
        else
        {
            if (Loading != null)
                Destroy(Loading);
        }
    }
    void ShowNotifice()
    {
        Noti.SetActive(true);
    }
    public void OnclickOk()
    {
        Noti.SetActive(false);
        // Resends the same result with a new overlay; OnclickNo just closes the notice without
        // resending.
        PostResult();
    }
    public void OnclickNo()
    {
        Noti.SetActive(false);
    }

}
