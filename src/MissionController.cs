/*
 * Drives one mission row, either a main mission (typeMission 0) or a daily one (1). Its owner
 * fills _Mission and the DataMission rows, one per star, right after creating it, before Start
 * runs. Start writes the localized name and description, the icon and the frame. SetBtnAndBonus
 * then draws the progress bar, the reward and the claim button for the current star, using
 * _Mission.starMission as the index into _ListDataMission. Claiming grants that star's reward,
 * advances starMission, redraws the row and asks SystemMissionController to refresh its red
 * badges. Once starMission reaches the row count, the mission shows as finished.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class MissionController : MonoBehaviour
{
    public int typeMission; //0 == Mission , 1 = Mission Daily
    public MissionMain _Mission;
    public SystemMissionController _systemMission;
    public GameObject btnReceive;
    public GameObject btnNotReceive;
    public Transform pointstar;
    public Image ImageBonus;
    public Image clipProgress;
    public Image IconMission;
    public Image ImageFrame;
    public Image ImageChe;
    public Text textNameMission;
    public Text textDesMission;
    public Text textBonus;
    public Text textProgress;
    public Transform posCoin;
    public Sprite starLight, starGray;
    public Sprite[] SpriteBonus;
    public Sprite[] SpriteFrame;
    /// <summary>
    /// One entry per star, in the order the owner adds them: a daily row gets a single entry, a
    /// main row gets every CSV row that shares its id.
    /// </summary>
    public List<DataMission> _ListDataMission = new List<DataMission>();
    private void Start()
    {
        if (typeMission == 0)
        {
            SetTextNameMission();
        }
        else if(typeMission == 1)
        {
            SetTextNameMissionDaily();
        }
        SetIconQuest();
        SetBtnAndBonus();
    }
    void SetIconQuest()
    {
        // The icon and the frame come from the first row only, so every star of a mission shares
        // them; type2 indexes SpriteFrame.
        var newSprite = Resources.Load<Sprite>("IconQuest/" + _ListDataMission[0].nameicon);
        IconMission.sprite = newSprite;
        IconMission.SetNativeSize();
        ImageFrame.sprite = SpriteFrame[(int)_ListDataMission[0].type2];
        ImageFrame.ToString();
    }
    void DeleteChildStar()
    {
        foreach (Transform child in pointstar)
        {
            Destroy(child.gameObject);
        }
    }
    void SetTextNameMission()
    {
        // Missions 26 and 27 have a localization key per star: with starMission 2 and rows left,
        // the key ends "_26_3"; once all stars are claimed it ends with starMission itself, the
        // last star's number. Other missions use one key and format the current star's maxprogress
        // into it, or the last row's once finished.
        if ((int)_Mission.idMission == 26 || (int)_Mission.idMission == 27)
        {
            if ((int)_Mission.starMission < _ListDataMission.Count)
            {
                textNameMission.text = ScriptLocalization.Get("Mission/Name_MainMission_" + (int)_Mission.idMission + "_" + (int)(_Mission.starMission + 1));
                textDesMission.text = ScriptLocalization.Get("Mission/Des_MainMission_" + (int)_Mission.idMission + "_" + (int)(_Mission.starMission + 1));
            }
            else
            {
                textNameMission.text = ScriptLocalization.Get("Mission/Name_MainMission_" + (int)_Mission.idMission + "_" + _Mission.starMission);
                textDesMission.text = ScriptLocalization.Get("Mission/Des_MainMission_" + (int)_Mission.idMission + "_" + _Mission.starMission);
            }
        }
        else
        {
            textNameMission.text = ScriptLocalization.Get("Mission/Name_MainMission_" + (int)_Mission.idMission);
            if ((int)_Mission.starMission < _ListDataMission.Count)
            {
                textDesMission.text = string.Format(ScriptLocalization.Get("Mission/Des_MainMission_" + (int)_Mission.idMission), _ListDataMission[(int)_Mission.starMission].maxprogress);
            }
            else
            {
                textDesMission.text = string.Format(ScriptLocalization.Get("Mission/Des_MainMission_" + (int)_Mission.idMission), _ListDataMission[(_ListDataMission.Count - 1)].maxprogress);
            }
        }
    }
    void SetTextNameMissionDaily()
    {
        // Daily keys count from idMission minus 999, so id 1000 reads
        // "Mission/Name_DailyMission_1".
        textNameMission.text = ScriptLocalization.Get("Mission/Name_DailyMission_" + ((int)_Mission.idMission - 999));
        textDesMission.text = ScriptLocalization.Get("Mission/Des_DailyMission_" + ((int)_Mission.idMission - 999));
    }
    public void SetBtnAndBonus()
    {
        // A starMission below the row count means a star is still open; otherwise the else branch
        // hides both buttons and the texts and shows a full bar.
        if ((int)_Mission.starMission < _ListDataMission.Count)
        {
            if (_Mission.progress >= (int)_ListDataMission[(int)_Mission.starMission].maxprogress)
            {
                btnReceive.SetActive(true);
                clipProgress.fillAmount = 1;                
            }
            else
            {
                btnReceive.SetActive(false);
                // The float cast keeps the division fractional: progress 30 against maxprogress
                // 120 fills 0.25.
                clipProgress.fillAmount = ((float)_Mission.progress / (int)_ListDataMission[(int)_Mission.starMission].maxprogress);
            }
            textProgress.text = _Mission.progress + "/" + (int)_ListDataMission[(int)_Mission.starMission].maxprogress;
            btnNotReceive.SetActive(true);
            textBonus.text = _ListDataMission[(int)_Mission.starMission].bonus.ToString();
            SetColorText((int)_ListDataMission[(int)_Mission.starMission].idbonus);
            ImageBonus.sprite = SpriteBonus[(int)_ListDataMission[(int)_Mission.starMission].idbonus];
            ImageBonus.SetNativeSize();
            // Bonus types 6 and 5 are shrunk to 0.65 and 0.85 after SetNativeSize; every other
            // type resets to scale one, which matters because the same row is redrawn for each
            // star.
            if ((int)_ListDataMission[(int)_Mission.starMission].idbonus == 6)
            {
                ImageBonus.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
            }
            else if ((int)_ListDataMission[(int)_Mission.starMission].idbonus == 5)
            {
                ImageBonus.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
            else
            {
                ImageBonus.transform.localScale = Vector3.one;
            }
        }
        else
        {
            btnReceive.SetActive(false);
            btnNotReceive.SetActive(false);
            clipProgress.fillAmount = 1;
            textProgress.gameObject.SetActive(false);
            textBonus.gameObject.SetActive(false);
        }
    }

    public void OnclickReceive()
    {
        // AddBonus and the coin animation read starMission before it is incremented, so they pay
        // the star just claimed; moving the increment earlier would pay the next star instead.
        AddBonus();

        if((int)_ListDataMission[(int)_Mission.starMission].idbonus < 3)
        {
            // Only bonus types 0 to 2 get the flying coin effect.
            _systemMission.MakeCoinFly(posCoin, (int)_ListDataMission[(int)_Mission.starMission].idbonus);
        }
        _Mission.starMission++;

        if(typeMission == 0)
        {
            SetTextNameMission();

            // For missions 26 and 27, each new star counts up from zero again, as long as another
            // star remains.
            if ((int)_Mission.idMission == 26 || (int)_Mission.idMission == 27)
            {
                if ((int)_Mission.starMission < _ListDataMission.Count)
                {
                    _Mission.receive = 0;
                    _Mission.progress = 0f;
                }
            }
        }
        else if (typeMission == 1)
        {
            SetTextNameMissionDaily();
            EventManager.TriggerEvent("MissionSystem", 36, 1);
            EventManager.TriggerEvent("MissionSystem", 1014, 1);
        }
        SetBtnAndBonus();
        // Runs after SetBtnAndBonus so the owner's badge counts no longer include the star just
        // claimed.
        _systemMission.SetPointRedAgain();
    }
    void SetColorText(int idBonus)
    {
        // Bonus type 1 is tinted green, type 2 cyan and every other type yellow.
        switch (idBonus)
        {
            case 1:
                textBonus.color = new Color(170f/255, 1, 64f/255);
                break;
            case 2:
                textBonus.color = new Color(14f / 255, 1, 239f / 255);
                break;
            default:
                textBonus.color = new Color(1, 233f/255, 42f/255);
                break;
        }
    }

    void AddBonus()
    {
        // The reward goes to the GameManager total chosen by idbonus. Types 0 to 2 also raise a
        // MissionSystem collection event with the same amount. An idbonus outside 0 to 6 adds
        // nothing.
        ObscuredInt bonus = _ListDataMission[(int)_Mission.starMission].bonus;

            switch ((int)_ListDataMission[(int)_Mission.starMission].idbonus)
            {
                case 0:
                    GameManager.totalCoin += bonus;
                    EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, bonus);
                    break;
                case 1:
                    GameManager.totalGem += bonus;
                    EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_PEARL_GEM, bonus);
                    break;
                case 2:
                    GameManager.totalStone += bonus;
                    EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_SEED_BREATH, bonus);
                    break;
                case 3:
                    GameManager.MaterialCondition[0] += bonus;
                    break;
                case 4:
                    GameManager.MaterialCondition[1] += bonus;
                    break;
                case 5:
                    GameManager.totalTicketRaid += bonus;
                    break;
                case 6:
                    GameManager.totalTicket += bonus;
                    break;
            }
    }
}
