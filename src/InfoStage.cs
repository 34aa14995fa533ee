/*
 * Fills a stage preview panel. SetDataStage parses the stage's spawn string into monster ids,
 * shows one InfoEnemiesStage slot per id at the difficulty's monster level, lists material drop
 * icons and sets the item drop label. It can be called again for another stage, since the scratch
 * lists are cleared and the old drop icons destroyed first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InfoStage : MonoBehaviour
{
    public int Monsterlevel;
    public GameObject MaterialDropStage;
    public Transform pointMaterial;
    private SpawnEnemiesStg _SpawnData;
    /// <summary>
    /// Scratch data rebuilt on each SetDataStage call.
    /// </summary>
    List<int> ListIDMonster = new List<int>(); 
    private string[] IDAndQltEnemyAll;
    private string[] IDAndQltEnemy;
    List<string> ListStringTam = new List<string>();
    List<string> ListStringTam2 = new List<string>();
    private string[] _nameResourcePrefabs = new string[]
    {
         "monster_00_ChoGiap","monster_01_CanVeHauAn","monster_02_RiuChienPhiNhieu","monster_03_CungBungBu",
        "monster_04_PhapSuMepMap","monster_05_ChuotKhoeo","monster_06_XuongRongAmUot","monster_07_ThanLanCucSuc",
        "monster_08_HoaBaDau","monster_09_CuPhuThuy","monster_10_ChuotBun","monster_11_RuaSatThu","monster_12_BoMongDocDuoc",
        "monster_13_NamMatSo","monster_14_PhuThuyMunCoc","monster_15_HaiCauMomBua","monster_16_MrRoiRac","monster_17_BoXuLong",
        "monster_18_ThoSanXuongCa","monster_19_MrXuongTo","monster_20_PhuThuyXuongCa","monster_21_TacKeSacSo","monster_22_CaoTauTau",
        "monster_23_ChanChuongKhongLo","monster_24_ChonDien","monster_25_RongDaDo","monster_26","monster_27","monster_28","monster_29","monster_30",
        "monster_31","32","33","34","35","36","37","38","39","40","41","42","43","44","45","46","47","48","49",
        "50","51","52","53","54","55","56","57","58","59","60","61","62","63","64","65","66","67","68","69",
        "70","71","72","73","74","75","76","77","78","79","Boss_AnhSang","Boss_RungRam","Boss_DamLay","Boss_Bang","Boss_SaMac"
    };
    public GameObject[] Enemies;
    public Text textDropItem;
    public void SetDataStage(int crrStage)
    {
        ListIDMonster.Clear();
        ListStringTam.Clear();
        ListStringTam2.Clear();
        DeleteChild();
        _SpawnData = DataController.GetStageInfoSpawnByIDStage(crrStage);
        // MonsterSpawn is a comma-separated list of id_value pairs. Flattening them and keeping
        // the even positions yields the ids; e.g. "3_5,7_2" gives 3 and 7. Each entry must have
        // exactly two parts, or the parity shifts and a value is parsed as an id.
        IDAndQltEnemyAll = _SpawnData.MonsterSpawn.Split(',');
        for (int i = 0; i < IDAndQltEnemyAll.Length; i++)
        {
            ListStringTam.Add(IDAndQltEnemyAll[i]);
        }
        for (int i = 0; i < ListStringTam.Count; i++)
        {
            IDAndQltEnemy = ListStringTam[i].Split('_');

            for (int j = 0; j < IDAndQltEnemy.Length; j++)
            {
                ListStringTam2.Add(IDAndQltEnemy[j]);
            }

        }
        for (int i = 0; i < ListStringTam2.Count; i++)
        {
            if (i % 2 == 0)
            {
                ListIDMonster.Add(int.Parse(ListStringTam2[i]));
            }
        }
       switch((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                Monsterlevel = _SpawnData.MonsterlevelAP;
                break;
            case 1:
                Monsterlevel = _SpawnData.MonsterlevelAPHard;
                break;
            case 2:
                Monsterlevel = _SpawnData.MonsterlevelAPHell;
                break;
        }
       
        // Slots beyond the id count are hidden, and ids beyond the slot count get no slot.
        for (int i = 0; i < Enemies.Length; i++)
        {
            if (i < ListIDMonster.Count)
            {
                Enemies[i].SetActive(true);
                Enemies[i].GetComponent<InfoEnemiesStage>().SetInfoEnemies(ListIDMonster[i], Monsterlevel);              
            }
            else
            {
                Enemies[i].SetActive(false);
            }


        }
        SetMaterial();
        SetTextEquipment(crrStage / 12);
    }
    void DeleteChild()
    {
        // Destroy takes effect at the end of the frame, so the old icons are still children while
        // the new ones are added.
        foreach (Transform child in pointMaterial)
        {
            Destroy(child.gameObject);
        }
    }
    void SetMaterial()
    {
        for (int i = 0; i < ListIDMonster.Count; i++)
        {
            // Ids below 80 always show a drop; ids 80 and above only on hell difficulty.
            if (ListIDMonster[i] < 80)
            {
                InstanceMaterialDrop(ListIDMonster[i]);
            }
            else
            {
                if((int)GameManager.key_EasyHardHelll==2)
                {
                    InstanceMaterialDrop(ListIDMonster[i]);
                }
            }
        }
        // Hard and hell add fixed extra drop types: hard gets 2000, 100–102 and 1000, while hell
        // gets 2000, 100–105, 1000 and 1001. Easy adds none.
        if ((int)GameManager.key_EasyHardHelll == 1)
        {
            InstanceMaterialDrop(2000);
            for (int i = 0; i<3 ; i++)
            {
                InstanceMaterialDrop(100+ i);
            }
            InstanceMaterialDrop(1000);
        }
        else if ((int)GameManager.key_EasyHardHelll == 2)
        {
            InstanceMaterialDrop(2000);
            for (int i = 0; i < 6; i++)
            {
                InstanceMaterialDrop(100 + i);
            }
            for (int i = 0; i < 2; i++)
            {
                InstanceMaterialDrop(1000 +i);
            }
        }
    }
    void InstanceMaterialDrop(int type)
    {
        // Each icon is configured from its type, then parented under pointMaterial at unit scale.
        GameObject _a =Instantiate(MaterialDropStage);
        _a.GetComponent<MaterialDropShowWin>().SetDataMaterialDropStage(type);
        _a.transform.SetParent(pointMaterial);
        _a.transform.localScale = Vector3.one;
    }

    void SetTextEquipment(int idMap)
    {
        // Stages share a drop label per group of twelve: stage 25 uses key
        // txt_InfoStage_ItemDrop_2.
        textDropItem.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_ItemDrop") +": <color=blue>"+I2.Loc.ScriptLocalization.Get("UIText/txt_InfoStage_ItemDrop_"+ idMap )+"</color>";
    }
}
