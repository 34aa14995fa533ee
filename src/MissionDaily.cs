/*
 * Runs the daily mission panel. On Start it creates one MissionController row for each of the
 * eleven daily ids in GameManager.idMissionDaily, and shows the special mission when
 * GameManager.idMissionSpecial is not -1. The special mission runs against a 7200-second countdown
 * measured from a saved start time and ticked once a second through InvokeRepeating; reaching zero
 * marks it complete. While time remains and the reward is unclaimed, meeting the target from
 * maxprogressSpecial enables the claim button, which adds a soul to the matching hero. OnclickGet
 * draws a new special mission from the heroes whose level is above zero and restarts the clock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Linq = System.Linq.Enumerable;

public class MissionDaily : MonoBehaviour
{
    public GameObject systemDontHaveMission;
    public GameObject systemHaveMission;
    public Image clipProgress;
    public Image ImageSoulHeroes;
    public Text textProgress;
    public Text textMissionSpecial;
    public Text textTime;
    public Transform content;
    public GameObject bgMission;
    public GameObject btnReceive;
    public GameObject _failed;
    public SystemMissionController _systemMissionCon;
    private List<MissionController> listMission = new List<MissionController>();
    private List<int> listIdMissison = new List<int>();
    private MissionMain _misMain;
    public Sprite[] spriteSoul;
    /// <summary>
    /// Seconds left on the special mission; CheckMissionSpecial recomputes it before each start of
    /// the timer.
    /// </summary>
    private int timeCD = 3600;
    /// <summary>
    /// Target progress for each special mission, indexed by idMission, so it needs an entry for
    /// every id that can be drawn.
    /// </summary>
    int[] maxprogressSpecial = new int[14] { 100, 200, 500, 500, 20, 20000, 30, 30, 20, 20, 15, 500, 20, 100 };

    void Start()
    {
        InstanceMissionWhenStart();
        CheckMissionSpecial();
    }
    void CheckMissionSpecial()
    {
        if ((int)GameManager.idMissionSpecial != -1)
        {
            systemDontHaveMission.SetActive(false);
            systemHaveMission.SetActive(true);
            DateTime now = System.DateTime.Now;
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeMissionSpecial));
            TimeSpan difference = now - oldDate;
            // Elapsed time is rebuilt from its day, hour, minute and second parts: 1 h 10 min 5 s
            // elapsed leaves 7200 - 5 - 600 - 3600 = 2995 seconds. More than 7200 seconds elapsed
            // gives a negative value, which the first tick clamps to 0.
            timeCD = 7200 - difference.Seconds - 60 * difference.Minutes - 3600 * difference.Hours - 86400 * difference.Days;
            RunTimeInvokeShop();
            SetMissionSpecial();
        }
        else
        {
            systemDontHaveMission.SetActive(true);
            systemHaveMission.SetActive(false);
        }
    }
    void RunTimeInvokeShop()
    {
        // Cancelling first stops a second InvokeRepeating from doubling the tick rate when
        // OnclickGet restarts the timer.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0, 1);
    }
    void RunTimeSingle()
    {
        timeCD--;
        // Running out sets isCompleteMissionSpecial to 1, which SetMissionSpecial reads to keep
        // the claim button hidden.
        if (timeCD <= 0)
        {
            timeCD = 0;
            GameManager.isCompleteMissionSpecial = 1;
            CancelInvoke("RunTimeSingle");
            SetMissionSpecial();
        }
        SetTextTime();
    }
    void SetMissionSpecial()
    {
        _misMain = DataController.GetMissionSpecialByID((int)GameManager.idMissionSpecial);
        textMissionSpecial.text = ScriptLocalization.Get("Mission/Des_SpecialMission_" + ((int)_misMain.idMission + 1));
        // An isCompleteMissionSpecial of -1 means time remains, and a starMission below 1 means
        // the single reward is unclaimed. Once the reward is claimed the bar reads target/target.
        // After time runs out the button stays hidden whatever the progress.
        if ((int)GameManager.isCompleteMissionSpecial == -1 )
        {
            if ((int)_misMain.starMission < 1)
            {
                textProgress.text = _misMain.progress + "/" + maxprogressSpecial[(int)_misMain.idMission];
                if ((float)_misMain.progress >= maxprogressSpecial[(int)_misMain.idMission])
                {
                    btnReceive.SetActive(true);
                    clipProgress.fillAmount = 1;
                }
                else
                {
                    btnReceive.SetActive(false);
                    clipProgress.fillAmount = ((float)_misMain.progress / maxprogressSpecial[(int)_misMain.idMission]);
                }
            }
            else
            {
                textProgress.text = maxprogressSpecial[(int)_misMain.idMission] + "/" + maxprogressSpecial[(int)_misMain.idMission];
                btnReceive.SetActive(false);
                clipProgress.fillAmount = 1;
            }
        }
        else
        {
            if ((float)_misMain.progress >= maxprogressSpecial[(int)_misMain.idMission])
            {
                clipProgress.fillAmount = 1;
                textProgress.text = _misMain.progress + "/" + maxprogressSpecial[(int)_misMain.idMission];
            }
            else
            {
                clipProgress.fillAmount = ((float)_misMain.progress / maxprogressSpecial[(int)_misMain.idMission]);
            }
            btnReceive.SetActive(false);
        }
        ImageSoulHeroes.sprite = spriteSoul[(int)_misMain.idMission];
        ImageSoulHeroes.SetNativeSize();
    }
    void SetTextTime()
    {
        int seconds1 = timeCD % 60;
        int minutes1 = (timeCD / 60) % 60;
        // Hours wrap at 24, so 3725 seconds prints as " 1:02:05".
        int hours1 = (timeCD / 3600) % 24;
        textTime.text = String.Format(" {0:0}:{1:00}:{2:00}", hours1, minutes1, seconds1);
        if(timeCD <= 0)
        {
            textTime.color = new Color(1f, (float)60/255, 0);
            _failed.SetActive(true);
        }
        else
        {
            textTime.color = new Color((float)24/255, 1, 0);
            _failed.SetActive(false);
        }
    }
    public void OnclickGet()
    {
        // The candidates are hero indexes with a level above zero; Random.Range's upper bound is
        // exclusive, so each candidate is equally likely.
        List<int> newListIdHero = new List<int>();
        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {
            if (GameManager.levelHero[i] > 0)
            {
                newListIdHero.Add(i);
            }
        }
        GameManager.idMissionSpecial = (newListIdHero[UnityEngine.Random.Range(0, newListIdHero.Count)]);

        GameManager.isCompleteMissionSpecial = -1;
        // The start time is stored as DateTime.ToBinary text, which matches the Convert.ToInt64
        // and FromBinary read in CheckMissionSpecial.
        GameManager._saveTimeMissionSpecial = DateTime.Now.ToBinary().ToString();
        ResetMission();
        CheckMissionSpecial();
        SetMissionSpecial();
    }
    /// <summary>
    /// Clears progress, stars and receive on every special mission, not only the one just drawn.
    /// </summary>
    public void ResetMission()
    {
        for (int i = 0; i < DataController.ListMissionSpecial.Count; i++)
        {
            DataController.ListMissionSpecial[i].progress = 0f;
            DataController.ListMissionSpecial[i].starMission = 0;
            DataController.ListMissionSpecial[i].receive = 0;
        }
    }
    public void OnclickShowInfoBonus()
    {
        GameObject dialog = Instantiate((Resources.Load("_MaterialShow/DialogInfo") as GameObject), transform.root);
        dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(300 + ((int)_misMain.idMission), 0, false);
    }

    /// <summary>
    /// Pays one soul to the hero whose id equals the mission id; raising starMission to 1 then
    /// makes SetMissionSpecial show the claimed state.
    /// </summary>
    public void onclickCollectBonus()
    {
        HeroInfo newHero = DataController.GetHeroByID((int)_misMain.idMission);
        newHero.soul += 1;
        _misMain.starMission += 1;
        GameManager.progressMissionSpecialEvent += 1;
        SetMissionSpecial();
    }
    void InstanceMissionWhenStart()
    {
        // Scans every CSV row for each of the 11 daily ids. A matching type 1 row binds to
        // ListMissionDaily at id minus 1000, so id 1003 uses index 3.
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < CSVReader.dataMission.Length; j++)
            {
                if ((int)CSVReader.dataMission[j].type == 1 && (int)CSVReader.dataMission[j].id == (int)GameManager.idMissionDaily[i])
                {
                    LoadMission(DataController.ListMissionDaily[((int)CSVReader.dataMission[j].id - 1000)], CSVReader.dataMission[j]);
                }
            }
        }
        SapXep();
    }
    /// <summary>
    /// Rows with no star claimed and progress at target move to the top, claimed rows move to the
    /// bottom, and the rest keep their order.
    /// </summary>
    void SapXep()
    {
        for (int i = 0; i < listMission.Count; i++)
        {
            if ((int)listMission[i]._Mission.starMission <= 0)
            {
                if (listMission[i]._Mission.progress >= (int)listMission[i]._ListDataMission[0].maxprogress)
                {
                    listMission[i].transform.SetAsFirstSibling();
                }
            }
            else
            {
                listMission[i].transform.SetAsLastSibling();
            }
        }
    }
    /// <summary>
    /// Sets the row's fields right after creating it, so they are in place before the row's Start
    /// builds its texts and buttons.
    /// </summary>
    void LoadMission(MissionMain _mis, DataMission _data)
    {
        GameObject newMission = Instantiate(bgMission);
        newMission.transform.SetParent(content);
        newMission.transform.localScale = Vector3.one;
        MissionController NewSlot = newMission.GetComponent<MissionController>();
        NewSlot.typeMission = 1;
        NewSlot._Mission = _mis;
        NewSlot._ListDataMission.Add(_data);
        NewSlot._systemMission = _systemMissionCon;
        listMission.Add(NewSlot);
        listIdMissison.Add((int)_data.id);
    }
}
