/*
 * In-game settings dialog for music and sound volume, graphics quality, joystick style and
 * language, plus resume, retreat, surrender, back and exit buttons whose visibility depends on
 * type. While enabled it lowers the quality level by one and restores the earlier level when
 * disabled, unless the player picked a level in between. Retreat closes the dialog and calls Lose
 * on whichever game-mode UI reference is set. Settings are written straight into GameManager
 * statics, and the language dialog it spawns calls back into Refresh.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Framework.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemSettingController : MonoBehaviour
{
    public int type;
    public Transform board, pointMid;
    public Slider sliderMusic;
    public Slider sliderSound;
    public GameObject btnBack, btnResume, btnRetreat, btnSurrender, btnExit, bgMo;
    public UIGamePlayTest _UIGamePlay;
    public UIChaoGateController _UIChaoGate;
    public DeadCityGamePlay _UIDeadCity;
    public UIArshaTower _UIArshaTower;
    public UIArena _UIArena;
    public UIGoldDungeon _UIGoldDungeon;
    public UIWorldBoss _UIWorldBoss;
    public UIBossEvent _UIBossEvent;
    public MainController _Main;
    public Toggle _toggle;
    /// <summary>
    /// Runs before Start, so the joystick toggle shows the stored setting before the dialog first
    /// appears.
    /// </summary>
    public void Awake()
    {
        Refresh();
    }
    private void Start()
    {
        Debug.Log(gameObject.name);
        board.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetUpdate(true);
        // type selects the button layout. 1 shows Back and Exit and hides the rest. 2 shows
        // Surrender and leaves Resume as set in the scene. 5 centers Resume horizontally and hides
        // the others. Any other value hides Surrender, Back and Exit.
        if (type == 1)
        {
            btnBack.SetActive(true);
            btnExit.SetActive(true);
            btnResume.SetActive(false);
            btnRetreat.SetActive(false);
            btnSurrender.SetActive(false);
        }
        else if (type == 2)
        {
            btnSurrender.SetActive(true);
            btnRetreat.SetActive(false);
            btnBack.SetActive(false);
            btnExit.SetActive(false);
        }
        else if (type == 5)
        {
            btnResume.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, btnResume.GetComponent<RectTransform>().anchoredPosition.y);
            btnSurrender.SetActive(false);
            btnBack.SetActive(false);
            btnRetreat.SetActive(false);
            btnExit.SetActive(false);
        }
        else
        {
            btnSurrender.SetActive(false);
            btnBack.SetActive(false);
            btnExit.SetActive(false);
        }
        sliderMusic.value = GameManager.key_music;
        sliderSound.value = GameManager.key_sound;
    }
    /// <summary>
    /// A true toggle stores joystick type 1 and false stores 0. A joystick in the scene, if there
    /// is one, is told to reload the setting at once.
    /// </summary>
    public void SettingJoystick(bool type)
    {
        if (type)
        {
            GameManager.joystickType = 1;
        }
        else
        {
            GameManager.joystickType = 0;
        }
        if (FindObjectOfType<HybirdJoystick>() != null)
        {
            FindObjectOfType<HybirdJoystick>().RefreshJoystick();
        }
    }
    /// <summary>
    /// Quality level recorded when the dialog is enabled; -1 means there is nothing to restore.
    /// </summary>
    private int qualityBeforeOpen = -1;
    private void OnEnable()
    {
        qualityBeforeOpen = QualitySettings.GetQualityLevel();
        // Drops one quality level while the dialog is open. The true argument applies expensive
        // changes such as anti-aliasing right away.
        QualitySettings.DecreaseLevel(true);
    }
    private void OnDisable()
    {
        if (qualityBeforeOpen >= 0)
        {
            QualitySettings.SetQualityLevel(qualityBeforeOpen, true);
        }
        qualityBeforeOpen = -1;
    }
    public void changeValueMusic()
    {
        GameManager.key_music = sliderMusic.value;
        // Music volume is scaled down: a slider value of 1 gives a playlist volume of about 0.71.
        MasterAudio.PlaylistMasterVolume = GameManager.key_music / 1.4f;
    }

    public void changeValueSound()
    {
        GameManager.key_sound = sliderSound.value;
        MasterAudio.MasterVolumeLevel = sliderSound.value;
    }
    public void OpenFacebookPage()
    {
        Application.OpenURL("fb://page/100000000000001");
    }

    public void OpenFacebookGroup()
    {
        Application.OpenURL("fb://group/100000000000002");
    }
    public void RateGame()
    {
        GameManager.isRate = 1;
        AdsVideoController.singleton.RateGame();
    }
    public void OnclickResume()
    {
        MasterAudio.PlaySound("UISFX", variationName: "closeDialog");
        // Blocks further background clicks while the 0.25 second close tween runs.
        bgMo.GetComponent<Button>().interactable = false;
        board.DOScale(0.1f, 0.25f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(DestroyGOBJ);
    }

    public void OnclickSurrender()
    {
        SceneManager.LoadScene("SelectArmy");
    }
    public void SettingQuality(int typeQuality)
    {
        QualitySettings.SetQualityLevel(typeQuality);
        // Clearing qualityBeforeOpen keeps OnDisable from overwriting the level the player just
        // picked.
        qualityBeforeOpen = -1;
    }
    public void OnclickExitGame()
    {
        Application.Quit();
    }
    public void OnlickLanguage()
    {
        // The new dialog gets this one so it can call Refresh after a language pick. It is
        // parented under pointMid, and its local position and scale are reset so it sits centered
        // at full size wherever it was spawned.
        GameObject obj = Instantiate(Resources.Load("UIGP/systemLanguage")) as GameObject;
        obj.GetComponent<SystemLanguageController>().dialogSetting = this;
        obj.transform.SetParent(pointMid);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

    }
    public void Refresh()
    {
        if (GameManager.joystickType == 1)
        {
            _toggle.isOn = true;
        }
        else
        {
            _toggle.isOn = false;
        }
    }
    /// <summary>
    /// Called when the close tween ends. It restores normal time, lets MainController update when
    /// one is assigned, then destroys the dialog.
    /// </summary>
    void DestroyGOBJ()
    {
        Time.timeScale = 1;
        if (_Main != null)
        {
            _Main.SetAboutLevelTeam();
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Starts closing first, then ends the match through the first non-null mode UI in this fixed
    /// order. Only one Lose call happens even if several references are set.
    /// </summary>
    public void OnclickRetreat()
    {
        OnclickResume();
        if (_UIGamePlay != null)
        {
            _UIGamePlay.Lose(1f);
        }
        else if (_UIChaoGate != null)
        {
            _UIChaoGate.Lose(1f);
        }
        else if (_UIDeadCity != null)
        {
            _UIDeadCity.Lose(1f);
        }
        else if (_UIArena != null)
        {
            _UIArena.Lose(1f);
        }
        else if (_UIArshaTower != null)
        {
            _UIArshaTower.Lose(1f);
        }
        else if (_UIGoldDungeon != null)
        {
            _UIGoldDungeon.Lose(1f);
        }
        else if (_UIWorldBoss != null)
        {
            _UIWorldBoss.Lose(1f);
        }
        else if (_UIBossEvent != null)
        {
            _UIBossEvent.Lose(1f);
        }
    }
}
