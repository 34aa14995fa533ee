/*
 * Runs the main mission screen as tabs. Opening a tab highlights its button, moves the Selected
 * marker under it and builds the tab's rows only the first time; later openings just redraw them.
 * Building collects the CSV rows of type 0 whose type2 equals the tab index and groups them by id.
 * Each mission gets one MissionController that holds its rows for every star and is tied to
 * DataController.ListMissionSystem at that id. SetPointRed counts, per type2, the missions whose
 * current star has reached its target and shows those counts on the tab badges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Linq = System.Linq.Enumerable;

public class MissionSystem : MonoBehaviour
{
    /// <summary>Event key the main missions listen on (AllMissionManager).</summary>
    public static string nameMission = "MissionSystem";

    /// <summary>
    /// Mission ids passed with a mission event. The first group goes with nameMission
    /// ("MissionSystem"), the second with "MissionEvent".
    /// </summary>
    public static class DATA_ID
    {
        public const int COLLECT_GOLD_GODSTONE = 50;
        public const int COLLECT_GOLD_IN_1_RUN = 51;
        public const int COLLECT_PEARL_GEM = 52;
        public const int COLLECT_SEED_BREATH = 53;
        public const int LevelUpEquip = 1006;

        public const int CraftSequence = 2;
        public const int PLAY_NORMAL_LEVEL = 6;
        public const int JoinArena = 8;
    }

    public Transform Selected;
    public Transform[] content;
    public Image[] btnTypeMission;
    public GameObject[] posBtn;
    public GameObject[] typeMission;
    public GameObject[] pointRed;
    public GameObject bgMission;
    public Text[] textPointRed;
    public int idBtnMission = 0;
    public Material _gray;
    public SystemMissionController _systemMissionCon;
    private DataMission _MissionCheck;
    private DataMission _MissionA;
    private List<GameObject> listAllMission = new List<GameObject>();
    /// <summary>
    /// listMission and listIdMissison grow in step, so an id's position in one finds its row in the
    /// other.
    /// </summary>
    private List<MissionController> listMission = new List<MissionController>();
    private List<int> listIdMissison = new List<int>();
    /// <summary>
    /// Claimable counts per tab, indexed by a row's type2, so type2 must stay below 6.
    /// </summary>
    private int[] numberpointRed = new int[6];
    private List<DataMission> _ListData = new List<DataMission>();
    int[] maxTypeMission = new int[6] { 13, 42, 8, 5, 6, 4 };
    void Awake()
    {
    }
    void Start()
    {
        OnclickBtnMissionSystem(0);
    }
    public void OnclickBtnMissionSystem(int idBtn)
    {
        idBtnMission = idBtn;
        for (int i = 0; i < btnTypeMission.Length; i++)
        {
            if (i == idBtn)
            {
                btnTypeMission[i].color = new Color(1, 1, 1, 1);
                typeMission[i].SetActive(true);
            }
            else
            {
                btnTypeMission[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
                typeMission[i].SetActive(false);
            }
        }
        // An empty tab is built once; after that its rows are only redrawn so that changed
        // progress shows.
        if (content[idBtnMission].childCount == 0)
        {
            InstanceMission();
        }
        else
        {
            foreach (Transform child in content[idBtnMission])
            {
                MissionController newMis = child.gameObject.GetComponent<MissionController>();
                newMis.SetBtnAndBonus();
            }
        }
        SetSelect();
        SetPointRed();
    }
    void DeleteChildInContent()
    {
        // The lists must describe only the tab being built; ids left over from another tab would
        // send new rows into the wrong controllers.
        listMission.Clear();
        listIdMissison.Clear();
        _ListData.Clear();
        foreach (Transform child in content[idBtnMission])
        {
            Destroy(child.gameObject);
        }
    }
    void InstanceMission()
    {
        DeleteChildInContent();
        for (int j = 0; j < CSVReader.dataMission.Length; j++)
        {
            if ((int)CSVReader.dataMission[j].type == 0 && (int)CSVReader.dataMission[j].type2 == idBtnMission)
            {
                _ListData.Add(CSVReader.dataMission[j]);
            }
        }
        InstanceMissionTrust();
    }
    /// <summary>
    /// Returns the first row with that id and star, or null when no row matches.
    /// </summary>
    DataMission GetMissionCheck(List<DataMission> _list ,int _id, int _star)
    {
        DataMission _data = null;
        for (int i = 0; i < _list.Count; i++)
        {
            if ((int)_list[i].id == _id && (int)_list[i].star == _star)
            {
                _data = _list[i];
                break;
            }
        }
        return _data;
    }
    void InstanceMissionTrust()
    {
        for (int i = 0; i < _ListData.Count; i++)
        {
            // The first row of an id creates the mission row and later rows with the same id are
            // appended to it, so the controller receives its stars in CSV order.
            if (!listIdMissison.Contains((int)_ListData[i].id))
            {
                // While a star is open, the row for the current starMission decides placement:
                // progress 40 against maxprogress 40 puts the row first in the tab, while finished
                // or incomplete missions stay in load order.
                if ((int)DataController.ListMissionSystem[(int)_ListData[i].id].starMission < Linq.Count(_ListData, x => (int)x.id == (int)_ListData[i].id))
                {
                    _MissionCheck = GetMissionCheck(_ListData , (int)_ListData[i].id, (int)DataController.ListMissionSystem[(int)_ListData[i].id].starMission);
                    if (DataController.ListMissionSystem[(int)_ListData[i].id].progress >= (int)_MissionCheck.maxprogress)
                    {
                        LoadMission(DataController.ListMissionSystem[(int)_ListData[i].id], _ListData[i], true);
                    }
                    else
                    {
                        LoadMission(DataController.ListMissionSystem[(int)_ListData[i].id], _ListData[i], false);
                    }
                }
                else
                {
                    LoadMission(DataController.ListMissionSystem[(int)_ListData[i].id], _ListData[i] , false);
                }
            }
            else
            {
                listMission[listIdMissison.IndexOf((int)_ListData[i].id)]._ListDataMission.Add(_ListData[i]);
            }
        }
    }
    /// <summary>
    /// Counts restart from zero on each call and cover all main missions, not just the open tab.
    /// </summary>
    public void SetPointRed()
    {
        for (int i = 0; i < numberpointRed.Length; i++)
        {
            numberpointRed[i] = 0;
        }

        for (int j = 0; j < DataController.ListMissionSystem.Count; j++)
        {
            if ((int)DataController.ListMissionSystem[j].typeMission == 0)
            {
                // Only missions with an open star are counted; Find looks up the row for the
                // current star, and a null result is skipped.
                if ((int)DataController.ListMissionSystem[j].starMission < Linq.Count(CSVReader.dataMission, x => (int)x.id == (int)DataController.ListMissionSystem[j].idMission))
                {
                    _MissionA = Linq.ToList(CSVReader.dataMission).Find(x => ((int)x.id == (int)DataController.ListMissionSystem[j].idMission && (int)x.star == (int)DataController.ListMissionSystem[j].starMission));
                    if (_MissionA != null && DataController.ListMissionSystem[j].progress >= (int)_MissionA.maxprogress)
                    {
                        numberpointRed[(int)_MissionA.type2] += 1;
                    }
                }
            }
        }
        for (int i = 0; i < numberpointRed.Length; i++)
        {
            if (numberpointRed[i] > 0)
            {
                pointRed[i].SetActive(true);
                textPointRed[i].text = numberpointRed[i].ToString();
            }
            else
            {
                pointRed[i].SetActive(false);
            }
        }
    }
    void SetSelect()
    {
        // Reparenting and zeroing both the position and the anchoredPosition place the marker over
        // the chosen button; SetAsFirstSibling draws it behind the button's other children.
        Selected.SetParent(posBtn[idBtnMission].transform);
        Selected.localPosition = Vector3.zero;
        Selected.localScale = new Vector3(1.04f, 1.04f, 1.04f);
        Selected.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Selected.SetAsFirstSibling();
    }
    /// <summary>
    /// isComplete puts the row first in the content; the row's fields are set right after
    /// Instantiate so they are ready before its Start runs.
    /// </summary>
    void LoadMission(MissionMain _mis, DataMission _data , bool isComplete)
    {
        GameObject newMission = Instantiate(bgMission);
        newMission.transform.SetParent(content[idBtnMission]);
        if (isComplete)
        {
            newMission.transform.SetAsFirstSibling();
        }
        newMission.transform.localScale = Vector3.one;
        MissionController NewSlot = newMission.GetComponent<MissionController>();
        NewSlot.typeMission = 0;
        NewSlot._Mission = _mis;
        NewSlot._ListDataMission.Add(_data);
        NewSlot._systemMission = _systemMissionCon;
        listMission.Add(NewSlot);
        listIdMissison.Add((int)_data.id);
    }
}
