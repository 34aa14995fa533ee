/*
 * Fills an info dialog with a localized name, a localized description and an instantiated icon.
 * Ids below 1000 or from 3000 upward are treated as materials: each uses its own icon prefab and
 * InfoMaterial keys. Ids from 1000 to 2999 index three parallel arrays at idMat - 1000 to get
 * InfoItem keys and an ImageItem sprite. ShowDialogItemShow finds that index from an image name
 * instead. It hands id + 1000 to the icon, so both paths give IconMaterial the same id scheme.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DialogInfoMaterial : MonoBehaviour
{
    public Text _nameMatTxt;
    public Text _desMatTxt;

    /// <summary>
    /// This array runs parallel to keyDesEquipment and nameIconEquipment, so index n belongs to
    /// equipment id 1000 + n. Each array holds 90 entries, covering ids 1000 to 1089. The first 24
    /// entries are six weapon groups of four. After them come 11 sets of six slots, and all slots
    /// of one set share a single name key.
    /// </summary>
    public string[] keyNameEquipment = new string[]
    {
        "Weapon_0_name_1",
        "Weapon_0_name_2",
        "Weapon_0_name_3",
        "Weapon_0_name_4",
        "Weapon_1_name_1",
        "Weapon_1_name_2",
        "Weapon_1_name_3",
        "Weapon_1_name_4",
        "Weapon_2_name_1",
        "Weapon_2_name_2",
        "Weapon_2_name_3",
        "Weapon_2_name_4",
        "Weapon_3_name_1",
        "Weapon_3_name_2",
        "Weapon_3_name_3",
        "Weapon_3_name_4",
        "Weapon_4_name_1",
        "Weapon_4_name_2",
        "Weapon_4_name_3",
        "Weapon_4_name_4",
        "Weapon_5_name_1",
        "Weapon_5_name_2",
        "Weapon_5_name_3",
        "Weapon_5_name_4",
        "Set1_Name",
        "Set1_Name",
        "Set1_Name",
        "Set1_Name",
        "Set1_Name",
        "Set1_Name",
        "Set2_Name",
        "Set2_Name",
        "Set2_Name",
        "Set2_Name",
        "Set2_Name",
        "Set2_Name",
        "Set3_Name",
        "Set3_Name",
        "Set3_Name",
        "Set3_Name",
        "Set3_Name",
        "Set3_Name",
        "Set4_Name",
        "Set4_Name",
        "Set4_Name",
        "Set4_Name",
        "Set4_Name",
        "Set4_Name",
        "Set5_Name",
        "Set5_Name",
        "Set5_Name",
        "Set5_Name",
        "Set5_Name",
        "Set5_Name",
        "Set6_Name",
        "Set6_Name",
        "Set6_Name",
        "Set6_Name",
        "Set6_Name",
        "Set6_Name",
        "Set7_Name",
        "Set7_Name",
        "Set7_Name",
        "Set7_Name",
        "Set7_Name",
        "Set7_Name",
        "Set8_Name",
        "Set8_Name",
        "Set8_Name",
        "Set8_Name",
        "Set8_Name",
        "Set8_Name",
        "Set9_Name",
        "Set9_Name",
        "Set9_Name",
        "Set9_Name",
        "Set9_Name",
        "Set9_Name",
        "Set10_Name",
        "Set10_Name",
        "Set10_Name",
        "Set10_Name",
        "Set10_Name",
        "Set10_Name",
        "Set11_Name",
        "Set11_Name",
        "Set11_Name",
        "Set11_Name",
        "Set11_Name",
        "Set11_Name",
    };

    /// <summary>
    /// Within each set the slots run Ring, Cloak, Body, Shoes, Gloves, Helmet. The icon array uses
    /// the same order, with Armor and Hat in place of Body and Helmet.
    /// </summary>
    public string[] keyDesEquipment = new string[]
    {
        "Weapon_0_des_1",
        "Weapon_0_des_2",
        "Weapon_0_des_3",
        "Weapon_0_des_4",
        "Weapon_1_des_1",
        "Weapon_1_des_2",
        "Weapon_1_des_3",
        "Weapon_1_des_4",
        "Weapon_2_des_1",
        "Weapon_2_des_2",
        "Weapon_2_des_3",
        "Weapon_2_des_4",
        "Weapon_3_des_1",
        "Weapon_3_des_2",
        "Weapon_3_des_3",
        "Weapon_3_des_4",
        "Weapon_4_des_1",
        "Weapon_4_des_2",
        "Weapon_4_des_3",
        "Weapon_4_des_4",
        "Weapon_5_des_1",
        "Weapon_5_des_2",
        "Weapon_5_des_3",
        "Weapon_5_des_4",
        "Set1_Ring",
        "Set1_Cloak",
        "Set1_Body",
        "Set1_Shoes",
        "Set1_Gloves",
        "Set1_Helmet",
        "Set2_Ring",
        "Set2_Cloak",
        "Set2_Body",
        "Set2_Shoes",
        "Set2_Gloves",
        "Set2_Helmet",
        "Set3_Ring",
        "Set3_Cloak",
        "Set3_Body",
        "Set3_Shoes",
        "Set3_Gloves",
        "Set3_Helmet",
        "Set4_Ring",
        "Set4_Cloak",
        "Set4_Body",
        "Set4_Shoes",
        "Set4_Gloves",
        "Set4_Helmet",
        "Set5_Ring",
        "Set5_Cloak",
        "Set5_Body",
        "Set5_Shoes",
        "Set5_Gloves",
        "Set5_Helmet",
        "Set6_Ring",
        "Set6_Cloak",
        "Set6_Body",
        "Set6_Shoes",
        "Set6_Gloves",
        "Set6_Helmet",
        "Set7_Ring",
        "Set7_Cloak",
        "Set7_Body",
        "Set7_Shoes",
        "Set7_Gloves",
        "Set7_Helmet",
        "Set8_Ring",
        "Set8_Cloak",
        "Set8_Body",
        "Set8_Shoes",
        "Set8_Gloves",
        "Set8_Helmet",
        "Set9_Ring",
        "Set9_Cloak",
        "Set9_Body",
        "Set9_Shoes",
        "Set9_Gloves",
        "Set9_Helmet",
        "Set10_Ring",
        "Set10_Cloak",
        "Set10_Body",
        "Set10_Shoes",
        "Set10_Gloves",
        "Set10_Helmet",
        "Set11_Ring",
        "Set11_Cloak",
        "Set11_Body",
        "Set11_Shoes",
        "Set11_Gloves",
        "Set11_Helmet",
    };

    /// <summary>
    /// Holds sprite names under ImageItem. It is also the table that indexOf searches, so a name's
    /// position here selects the keys in the other two arrays.
    /// </summary>
    public string[] nameIconEquipment = new string[]
    {
        "WpDragonWing",
        "WpMorningGlory",
        "WpWasp",
        "WpHitandRun",
        "WpDragonClaw",
        "WpNightmareEdge",
        "WpLegacyofGrace",
        "WpGuardianofAshes",
        "WpDragonScale",
        "WpEdgeofDarkness",
        "WpVictorWhisper",
        "WpEmeraldStone",
        "WpDragonEye",
        "WpIceHeart",
        "WpHopeEnd",
        "WpGiftofUnholyBlight",
        "WpWorldSlayer",
        "WpCreasentMoon",
        "WpRavenWing",
        "WpWarAxe",
        "WpMonsterHunter",
        "WpBlackDeath",
        "WpSabertooth",
        "WpSoulSmasher",
        "WandererRing",
        "WandererCloak",
        "WandererArmor",
        "WandererShoes",
        "WandererGloves",
        "WandererHat",
        "SentryRing",
        "SentryCloak",
        "SentryArmor",
        "SentryShoes",
        "SentryGloves",
         "SentryHat",
        "HunterRing",
        "HunterCloak",
        "HunterArmor",
        "HunterShoes",
        "HunterGloves",
         "HunterHat",
        "FieryFelineRing",
        "FieryFelineCloak",
        "FieryFelineArmor",
        "FieryFelineShoes",
        "FieryFelineGloves",
         "FieryFelineHat",
        "ApprenticeWizardRing",
        "ApprenticeWizardCloak",
        "ApprenticeWizardArmor",
        "ApprenticeWizardShoes",
        "ApprenticeWizardGloves",
         "ApprenticeWizardHat",
        "CloverRing",
        "CloverCloak",
        "CloverArmor",
        "CloverShoes",
        "CloverGloves",
         "CloverHat",
        "DemonBloodRing",
        "DemonBloodCloak",
        "DemonBloodArmor",
        "DemonBloodShoes",
        "DemonBloodGloves",
         "DemonBloodHat",
        "GreenBeetleRing",
        "GreenBeetleCloak",
        "GreenBeetleArmor",
        "GreenBeetleShoes",
        "GreenBeetleGloves",
         "GreenBeetleHat",
        "FrozenPrinceRing",
        "FrozenPrinceCloak",
        "FrozenPrinceArmor",
        "FrozenPrinceShoes",
        "FrozenPrinceGloves",
         "FrozenPrinceHat",
        "LavaStoneRing",
        "LavaStoneCloak",
        "LavaStoneArmor",
        "LavaStoneShoes",
        "LavaStoneGloves",
         "LavaStoneHat",
        "PhoenixRebirthRing",
        "PhoenixRebirthCloak",
        "PhoenixRebirthArmor",
        "PhoenixRebirthShoe",
        "PhoenixRebirthGloves",
        "PhoenixRebirthHat",
    };

    public void ShowDialog(int idMat, int count, bool isClickable)
    {
        // Ids from 1000 through 2999 take the equipment branch; every other id goes through the
        // material branch.
        if (idMat < 1000 || idMat >= 3000)
        {
            // Ids 500 to 599 share the prefab icon500, whose inner image is swapped for a hero
            // portrait below. Any other material id needs a prefab named icon plus the id, for
            // example icon42.
            GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon" + (idMat < 500 || idMat >= 600 ? idMat : 500)) as GameObject);
            _nameMatTxt.text = ScriptLocalization.Get("InfoMaterial/info_mat_" + idMat, true);
            _desMatTxt.text = ScriptLocalization.Get("InfoMaterial/info_des_mat_" + idMat, true);
            if (idMat >= 500 && idMat < 600)
            {
                // For id 503 this loads IconHero/iconHero-3 into the Image found two child levels
                // down the icon.
                icon.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("IconHero/iconHero-" + (idMat - 500));
            }
            // The icon is parented to the dialog, its scale is reset to one, and it is placed at
            // (-200, 80) in anchored coordinates.
            icon.transform.SetParent(transform);
            icon.transform.localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);
            // The icon keeps the id, count and clickability. IconMaterial.ShowInfoItem reopens
            // this dialog with count 0 and not clickable, so the count label stays blank.
            icon.GetComponent<IconMaterial>().SetInfo(idMat, count, isClickable);
        }
        else
        {
            // All equipment shares the icon1000 prefab; only its first child's sprite is changed.
            GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon1000") as GameObject);
            // For example, id 1025 gives index 25. That selects name key Set1_Name, description
            // key Set1_Cloak and sprite WandererCloak.
            _nameMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyNameEquipment[idMat - 1000], true);
            _desMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyDesEquipment[idMat - 1000], true);
            icon.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("ImageItem/" + nameIconEquipment[idMat - 1000]);
            icon.transform.SetParent(transform);
            icon.transform.localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);
            icon.GetComponent<IconMaterial>().SetInfo(idMat, count, isClickable);
        }
    }

    public void ShowDialogItemShow(string nameImage, int count, bool isClickable)
    {
        // An image name that is not in the table gives index 0, so the first weapon's texts are
        // shown.
        int id = indexOf(nameImage);

        GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon1000") as GameObject);
        _nameMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyNameEquipment[id], true);
        _desMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyDesEquipment[id], true);
        // The sprite is loaded from the given name rather than from the table. It matches the
        // texts only when indexOf actually found the name.
        icon.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("ImageItem/" + nameImage);
        icon.transform.SetParent(transform);
        icon.transform.localScale = Vector3.one;
        icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);
        // Adding 1000 turns the array index back into the equipment id that ShowDialog uses.
        icon.GetComponent<IconMaterial>().SetInfo(id + 1000, count, isClickable);
    }

    /// <summary>
    /// Scans the whole table and overwrites id on every match, so with duplicate names the last
    /// index wins. When nothing matches it returns 0, which is also the first entry's index.
    /// </summary>
    private int indexOf(string nameImage)
    {
        int id = 0;
        for (int i = 0; i < nameIconEquipment.Length; i++)
        {
            if (nameIconEquipment[i] == nameImage)
            {
                id = i;
            }
        }
        return id;
    }

    public void CloseDialog()
    {
        // Destroying the dialog also removes any icon that was parented to it.
        Destroy(gameObject);
    }
}
