/*
 * Runs a crafting panel: category and colour buttons fill a grid of ItemCraft slots, and picking a
 * slot passes an ItemController to SetItemCraft, which fills the detail view with images, stat
 * texts and material requirements. SetMaterialCraft parses the item's material strings into
 * ListMat and ListNumberMat, which checkCraft, CraftItem and OnlickShowInfo then reuse, so it must
 * run for the current item before those. OnclickCraft checks bag space, coins and materials, then
 * CraftItem spends them, appends a new item to DataController.ItemBags and starts a DOTween chain
 * (particle path, growing reward image, delayed notice). isCraft stays true from the start of that
 * chain until HideItem, blocking further crafts.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Linq;
using DarkTonic.MasterAudio;
public class SystemCraftItem : MonoBehaviour {

    public ItemCraft[] allItemCraft;
    ItemController _itemC;
    public GameObject bgCraft, StSet;
    public GameObject[] systemAllInfoCraftAndItem;
    public GameObject[] btnOn, btnOFF;
    public GameObject selectItemCraft, bulletParticle, BonusItemReceive, PaticleItemReceive;
    public Transform BtnCraft, selectedColor;
    public Transform[] btnColor;
    public Image[] CategoryTypeItem, iconCategoryType;

    public Image ImageItemCraft, ImageBonusItemReceive;
    public Image[] MaterialCondition;
    public Image CS1, CS2;
    public Image[] CSSub,CsSet;
    public Image ImageBgItemCraft, ImageFrameItemCraft;
    public Sprite[] btnCategoryTypeItem, SpriteIconCs;
    public Text[] textNumberMaterial;
    public Text textCs1, textCs2, textDes, nameItem, priceCraft, textLevelRequiedInfo;
    public Text[] textCsSet,textSubStat;
    /// <summary>
    /// Label keys appended to "UIText/txt_" for localization; every lookup reads them by position,
    /// so reordering changes the labels of all stat texts.
    /// </summary>
    string[] DesSpecial = new string[] { "Damage", "HP", "Armor", "CritRate", "Speed", "ResistMagic", "Pene", "Evasion", "DamageSkill", "Exp", "Gold", "CDSkill", "CritDamage", "EffectResist", "BackStab","AttackSpeed" };
    public SystemCraftAndUpgrade _systemCraftAndUpgrade;
    public GameObject[] _effectCraft;
    int idColorCraft;
    int idType;
    public ContentSizeFitter _content;
    bool isCraft;
    GameObject bulletPar;
    public GameObject bgMoCraft;
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Maps a set-bonus stat id from GameManager.idCsSet to a DesSpecial index, e.g. id 6 gives 15,
    /// "AttackSpeed".
    /// </summary>
    int[] IndexCSSet = new int[] { 0,1,4,3,2,5,15,7 };
    /// <summary>
    /// Maps a sub stat id (0–7, as used in SetCSSub) to a SpriteIconCs index, e.g. sub 3 gives icon
    /// 6.
    /// </summary>
    int[] idIconSub = new int[] { 0,1,4,6,2,5,7,3};

    /// <summary>
    /// Required colour-material count, indexed [getLevel result][colour - 1][type]: six level rows,
    /// two colour rows, nine type columns. Example: type 3, levelID 4, colour 2 gives getLevel 2,
    /// row 1, column 3, so 2 are needed.
    /// </summary>
    int[][][]  numberSoulLamp = new int[][][] { new int[][] { new int[] { 1, 0, 0, 1, 1, 1, 1, 1, 1 }, new int[] { 1, 0, 0, 1, 1, 1, 1, 1, 1 } }
                                     ,new int[][] { new int[] { 1, 0, 0, 1, 1, 1, 1, 1, 1 }, new int[] { 2, 0, 0, 1, 2, 1, 2, 1, 1 } }
                                     ,new int[][] { new int[] { 2, 0, 0, 2, 2, 2, 2, 2, 2 }, new int[] { 3, 0, 0, 2, 3, 2, 3, 2, 2 } }
                                     ,new int[][] { new int[] { 2, 0, 0, 2, 2, 2, 2, 2, 2 }, new int[] { 4, 0, 0, 2, 4, 2, 4, 2, 2 } }
                                     ,new int[][] { new int[] { 3, 0, 0, 3, 3, 3, 3, 3, 3 }, new int[] { 5, 0, 0, 3, 5, 3, 5, 3, 3 } }
                                      ,new int[][] { new int[] { 3, 0, 0, 3, 3, 3, 3, 3, 3 }, new int[] { 7, 0, 0, 4, 7, 4, 7, 4, 4 } }
    };
	/// <summary>
	/// Slot count per typeIndex: typeIndex 0 shows 24 slots, 3–8 show 11 each, and 1 and 2 show
	/// none.
	/// </summary>
	int[] lengthItems = new int[] { 24, 0, 0,  11,11,11,11,11,11 };
    /// <summary>
    /// Sub stat ids shown for each item type, in display order; SetTextSub shows one row per entry.
    /// </summary>
    int[][] SubFollowType = new int[][] { new int[] {  0, 3, 7 },new int[] {0},new int[] {0},
                                          new int[] { 1, 2, 3, 4 }, new int[] { 0, 1, 2, 4 }, new int[] { 1, 2, 4, 6 },new int[] { 0, 1, 2, 4 },new int[] { 2, 3, 4,6 },new int[] { 1, 2, 3,6 } };
    /// <summary>
    /// Suffix for set-bonus row i in SetCSSet, matched by index.
    /// </summary>
    string[] stringAfterSet = new string[] { "[2/6]","[4/6]","[6/6]"};
    List<GameObject> _listItem = new List<GameObject>();
    /// <summary>
    /// Material ids (1-based) from idMaterial with zeros dropped; ListNumberMat holds the counts
    /// from numberMaterial in the same order. Zeros are dropped from each string on its own, so the
    /// pairs line up only when both strings have non-zero entries at the same positions.
    /// </summary>
    List<int> ListMat = new List<int>();
    List<ObscuredInt> ListNumberMat = new List<ObscuredInt>();
    /// <summary>
    /// Scale captured in Start so ShowItemReceive can reset the reward image after DOScale has
    /// grown it to 1.2.
    /// </summary>
    Vector3 bonusItemScale;
    /// <summary>
    /// Captures the reward scale before any tween changes it, starts the endless particle spin and
    /// opens category 0 so the grid is filled on first show.
    /// </summary>
    void Start () {
        bonusItemScale = BonusItemReceive.transform.localScale;
        bgCraft.SetActive(false);
        _listItem.Clear();
        RotateParticle();
        OnclickCategoryTypeItem(0);
    }
    /// <summary>
    /// One full turn every 2 seconds, looped forever; Yoyo makes it turn back and forth rather than
    /// always one way.
    /// </summary>
    void RotateParticle(){
        PaticleItemReceive.transform.DORotate(new Vector3(0,0,-360),2,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
    }
    /// <summary>
    /// Switches category: the chosen button gets sprite 0 and loses raycastTarget so it cannot be
    /// clicked again, the rest get sprite 1 and stay clickable. The detail panel and selection
    /// marker are hidden because the selected item may not be in the new grid.
    /// </summary>
    public void OnclickCategoryTypeItem(int id){
        idType = id;
        bgCraft.SetActive(false);
        selectItemCraft.SetActive(false);
        for (int i = 0; i < CategoryTypeItem.Length; i++)
        {
            if (i == id    )
            {
                CategoryTypeItem[i].sprite = btnCategoryTypeItem[0];
                CategoryTypeItem[i].SetNativeSize();
                CategoryTypeItem[i].raycastTarget = false;
            }
            else
            {
                CategoryTypeItem[i].sprite = btnCategoryTypeItem[1];
                CategoryTypeItem[i].SetNativeSize();
                CategoryTypeItem[i].raycastTarget = true;
            }
        }
       checkItemCraft();
    }
    /// <summary>
    /// Category id maps to typeIndex by adding 2 for any id but 0, so id 1 gives 3 and typeIndex 1
    /// and 2 are never reached. For type 0, slot i gets levelID i / 4 and heroID i % 4, e.g. slot
    /// 13 gives levelID 3 and heroID 1; other types use i as levelID. Fields are set before SetInfo
    /// so it reads the new values, and slots past the count are hidden.
    /// </summary>
    void checkItemCraft()
    {
        int typeIndex = 0;
        if (idType == 0)
        {
            typeIndex = 0;
        }
        else
        {
            typeIndex = idType + 2;
        }
        for (int i = 0; i < allItemCraft.Length; i++)
        {
            if (i < lengthItems[typeIndex])
            {
                allItemCraft[i].gameObject.SetActive(true);
                if (typeIndex == 0)
                {
					allItemCraft[i].typeItem = typeIndex;
					allItemCraft[i].levelID = i / 4;
                    allItemCraft[i].heroID = i % 4;
                    allItemCraft[i].idColor = idColorCraft;
                    
                }
                else
                {
                    allItemCraft[i].typeItem = typeIndex;
                    
                    allItemCraft[i].levelID =  i;
                    allItemCraft[i].idColor = idColorCraft;
                }
                allItemCraft[i].SetInfo();
            }
            else
            {
                allItemCraft[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// SetParent keeps the world transform by default, so local position and scale are reset after
    /// moving the highlight under the chosen colour button, then offset 3 units up. The grid is
    /// rebuilt so every slot takes the new idColor.
    /// </summary>
    public void OnclickCategoryColourItem(int id)
    {
        idColorCraft = id;
        bgCraft.SetActive(false);
        selectItemCraft.SetActive(false);
        selectedColor.SetParent(btnColor[idColorCraft]);
        selectedColor.localPosition = Vector3.zero;
        selectedColor.localScale = Vector3.one;
        selectedColor.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3);
        checkItemCraft();
    }
    /// <summary>
    /// Tab switch: only the panel at id and its "on" button are shown. btnOn and btnOFF must be at
    /// least as long as systemAllInfoCraftAndItem.
    /// </summary>
    public void OnclickBtnItemAndInfo(int id)
    {
        for (int i = 0; i < systemAllInfoCraftAndItem.Length; i++)
        {
            if (i == id)
            {
                systemAllInfoCraftAndItem[i].SetActive(true);
                btnOn[i].SetActive(true);
                btnOFF[i].SetActive(false);
            }
            else
            {
                systemAllInfoCraftAndItem[i].SetActive(false);
                btnOn[i].SetActive(false);
                btnOFF[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// _itemC must be set first, since SetMaterialCraft and SetInfoItem read it. The marker is
    /// parented into the clicked slot, the icon loads from Resources "ImageItem/" + nameImage, and
    /// background and frame sprites are picked at colour + 1 (colour 0 uses index 1). Ends on tab
    /// 0.
    /// </summary>
    public void SetItemCraft(ItemController _items, GameObject _obj)
    {
        _itemC = _items;
        bgCraft.SetActive(true);
        selectItemCraft.SetActive(true);
        selectItemCraft.transform.SetParent(_obj.transform);
        selectItemCraft.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        selectItemCraft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 5);
        Sprite img = Resources.Load<Sprite>("ImageItem/" + _itemC.nameImage);
        ImageItemCraft.sprite = img;
        ImageItemCraft.SetNativeSize();

        ImageBgItemCraft.sprite = _systemCraftAndUpgrade.SpriteBg[(int)_itemC.colour + 1];
        ImageBgItemCraft.SetNativeSize();
        ImageFrameItemCraft.sprite = _systemCraftAndUpgrade.SpriteFrame[(int)_itemC.colour + 1];
        ImageFrameItemCraft.SetNativeSize();
        ImageBonusItemReceive.sprite = img;
        ImageBonusItemReceive.SetNativeSize();
        SetMaterialCraft();
        SetInfoItem();
        OnclickBtnItemAndInfo(0);
    }
    /// <summary>
    /// Type 0 items hide the set-bonus panel; every other type fills it from SetCSSet.
    /// </summary>
    void SetInfoItem()
    {
        if(_itemC.type == 0)     StSet.SetActive(false);
        else { StSet.SetActive(true);
            SetCSSet();
        }
        SetTextOther();
        SetTextSub();
        SetState();
    }
    /// <summary>
    /// Row i shows the icon for stat id GameManager.idCsSet[levelID][i] and text "+ value label
    /// [2/6]", the label coming through IndexCSSet and DesSpecial.
    /// </summary>
    void SetCSSet(){
        for (int i = 0; i < CsSet.Length; i++)
        {
            CsSet[i].sprite = SpriteIconCs[(int)GameManager.idCsSet[_itemC.levelID][i]];
            CsSet[i].SetNativeSize();
            textCsSet[i].text = "+ " + GameManager.CsSetItem[_itemC.levelID][i].ToString() + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[IndexCSSet[(int)GameManager.idCsSet[_itemC.levelID][i]]]) +"  <color=#38C017>"+ stringAfterSet[i] +"</color>";
        }
    }
    /// <summary>
    /// Types 3 and up use set keys built from levelID + 1, e.g. levelID 0 gives
    /// "InfoItem/Set1_Name"; lower types build keys from the type name, levelID and heroID + 1.
    /// </summary>
    void SetTextOther()
    {
        if ((int)_itemC.type >= 3)
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + ((int)_itemC.levelID + 1) + "_" + GameManager.nameItemType[(int)_itemC.type]);
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/Set" + ((int)_itemC.levelID + 1) + "_Name");

        }
        else
        {
            textDes.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[(int)_itemC.type] + "_" + _itemC.levelID + "_des_" + ((int)_itemC.heroID + 1));
            nameItem.text = I2.Loc.ScriptLocalization.Get("InfoItem/" + GameManager.nameItemType[(int)_itemC.type] + "_" + _itemC.levelID + "_name_" + ((int)_itemC.heroID + 1));
        }
        // The required level is appended straight after the localized level label, with no
        // separator.
        textLevelRequiedInfo.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Required") + ": "+ I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + _itemC.requied;
    }
    /// <summary>
    /// Example: type 0 lists subs 0, 3, 7, so three rows show with icons 0, 6, 3 and any further
    /// rows are hidden.
    /// </summary>
    void SetTextSub()
    {
        for (int i = 0; i < CSSub.Length; i++)
        {
            if (i < SubFollowType[_itemC.type].Length)
            {
                CSSub[i].gameObject.SetActive(true);
                CSSub[i].sprite = SpriteIconCs[idIconSub[SubFollowType[_itemC.type][i]]];
                CSSub[i].SetNativeSize();
                SetCSSub(textSubStat[i], SubFollowType[_itemC.type][i]);
            }
            else
            {
                CSSub[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sub id picks both the label and the item's preformatted string; sub 3 reads DesSpecial[15]
    /// and sub 7 reads DesSpecial[3]. An id outside 0–7 leaves the text unchanged.
    /// </summary>
    void SetCSSub(Text _text, int idSub)
    {
        switch (idSub)
        {
            case 0:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]) + "(" + _itemC.stringsubATK + ")";
                break;
            case 1:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]) + " (" + _itemC.stringsubHP + ")";
                break;
            case 2:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]) + " (" + _itemC.stringsubArmor + ")";
                break;
            case 3:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]) + " (" + _itemC.stringsubAtkSpeed + ")";
                break;
            case 4:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]) + " (" + _itemC.stringsubSpeed + ")";
                break;
            case 5:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]) + " (" + _itemC.stringsubAntiMagic + ")";
                break;
            case 6:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]) + " (" + _itemC.stringsubDodge + ")";
                break;
            case 7:
                _text.text = I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]) + " (" + _itemC.stringsubCrit + ")";
                break;
        }
    }
    /// <summary>
    /// Main stat icons per type. For type 0 the second stat depends on heroID: 0 gives 3, 1 gives
    /// 6, 2 gives 1, anything else 4. Type 1 only hides CS2 and leaves CS1 as it was; type 2 and
    /// unlisted types change nothing.
    /// </summary>
    void SetState()
    {
        switch ((int)_itemC.type)
        {
            case 0:
                SetSpriteCS1(0);
                if ((int)_itemC.heroID == 0)
                {
                    SetSpriteCS2(3);
                }else
                if ((int)_itemC.heroID == 1)
                {
                    SetSpriteCS2(6);
                }else
                if ((int)_itemC.heroID == 2)
                {
                    SetSpriteCS2(1);
                }
                else
                {
                    SetSpriteCS2(4);
                }
                break;
            case 1:
                CS2.gameObject.SetActive(false);
                break;
            case 3:
                SetSpriteCS1(4);
                SetSpriteCS2(0);
                break;
            case 4:
                SetSpriteCS1(9);
                SetSpriteCS2(0);
                break;
            case 5:
                SetSpriteCS1(4);
                SetSpriteCS2(6);
                break;
            case 6:
                SetSpriteCS1(5);
                SetSpriteCS2(1);
                break;
            case 7:
                SetSpriteCS1(1);
                SetSpriteCS2(4);
                break;
            case 8:
                SetSpriteCS1(4);
                SetSpriteCS2(2);
                    break;
        }
    }
    void SetSpriteCS1(int _CS)
    {
        CS1.sprite = SpriteIconCs[_CS];
        CS1.SetNativeSize();
        StatMainOne(_CS, textCs1);
    }
    /// <summary>
    /// CS2 is re-shown here because type 1 in SetState hides it.
    /// </summary>
    void SetSpriteCS2(int _CS2)
    {
        CS2.gameObject.SetActive(true);
        CS2.sprite = SpriteIconCs[_CS2];
        CS2.SetNativeSize();
        StatMainOne(_CS2, textCs2);
    }
    /// <summary>
    /// The same id chose the icon in SetSpriteCS1/CS2, so icon and text stay in step. Values are
    /// cast to int before display, case 9 adds "%", and id 8 has no case, leaving the text
    /// unchanged.
    /// </summary>
    void StatMainOne(int _stat, Text textCs)
    {
        switch (_stat)
        {
            case 0:
                textCs.text = "+ " + (int)_itemC.ATK + " "+ I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[0]);
                break;
            case 1:
                textCs.text = "+ " + (int)_itemC.HP + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[1]);
                break;
            case 2:
                textCs.text = "+ " + (int)_itemC.Speed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[4]);
                break;
            case 3:
                textCs.text = "+ " + (int)_itemC.Crit + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[3]);
                break;
            case 4:
                textCs.text = "+ " + (int)_itemC.Armor + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[2]);
                break;
            case 5:
                textCs.text = "+ " + (int)_itemC.AntiMagic + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[5]);
                break;
            case 6:
                textCs.text = "+ " + (int)_itemC.AtkSpeed + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[15]);
                break;
            case 7:
                textCs.text = "+ " + (int)_itemC.Dodge + " " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[7]);
                break;
            case 9:
                textCs.text = "+ " + (int)_itemC.CritDamage + "% " + I2.Loc.ScriptLocalization.Get("UIText/txt_" + DesSpecial[12]);
                break;
        }
    }
    /// <summary>
    /// Splits both "_"-separated strings; int.Parse throws on any part that is not a number. Each
    /// used slot shows held/needed, white when enough and red when short; unused slots are hidden
    /// and cleared. Also called after a craft to refresh the counts.
    /// </summary>
    public void SetMaterialCraft()
    {
        ListMat.Clear();
        ListNumberMat.Clear();
        string[] lstrMat = _itemC.idMaterial.Split('_');
        for (int i = 0; i < lstrMat.Length; i++)
        {
            if (int.Parse(lstrMat[i]) > 0)
            {
                ListMat.Add(int.Parse(lstrMat[i]));
            }
        }
        string[] lstrNoMat = _itemC.numberMaterial.Split('_');
        for (int i = 0; i < lstrNoMat.Length; i++)
        {
            if (int.Parse(lstrNoMat[i]) > 0)
            {
                ListNumberMat.Add(int.Parse(lstrNoMat[i]));
            }
        }

        for (int i = 0; i < MaterialCondition.Length; i++)
        {
            if (i < ListMat.Count)
            {
                MaterialCondition[i].gameObject.SetActive(true);
                SetImageMaterial(MaterialCondition[i], ListMat[i] - 1);
                if (GameManager.NumberMaterial[ListMat[i] - 1] >= ListNumberMat[i])
                {
                    textNumberMaterial[i].text = "<color=white>" + GameManager.NumberMaterial[ListMat[i] - 1] + "</color>/" + ListNumberMat[i];
                }
                else
                {
                    textNumberMaterial[i].text = "<color=red>" + GameManager.NumberMaterial[ListMat[i] - 1] + "</color>/" + ListNumberMat[i];
                }
            }
            else
            {
                MaterialCondition[i].gameObject.SetActive(false);
                textNumberMaterial[i].text = string.Empty;

            }
        }

        // Colour above 0 adds one more slot after the listed materials, with sprite id colour +
        // 999 (colour 1 loads "Material1000"). Example: colour 1, type 0, levelID 2 gives getLevel
        // 2 and numberSoulLamp[2][0][0] = 2 needed.
        if (System.Convert.ToInt32(_itemC.colour) > 0)
        {
            MaterialCondition[ListMat.Count].gameObject.SetActive(true);
            SetImageMaterial(MaterialCondition[ListMat.Count], System.Convert.ToInt32(_itemC.colour) + 999);

            if (GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] >= numberSoulLamp[getLevel(_itemC.type,_itemC.levelID)][System.Convert.ToInt32(_itemC.colour) - 1][_itemC.type])
            {
                textNumberMaterial[ListMat.Count].text = "<color=white>" + GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] + "</color>/" + numberSoulLamp[getLevel(_itemC.type,_itemC.levelID)][System.Convert.ToInt32(_itemC.colour) - 1][_itemC.type];
            }
            else
            {
                textNumberMaterial[ListMat.Count].text = "<color=red>" + GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] + "</color>/" + numberSoulLamp[getLevel(_itemC.type,_itemC.levelID)][System.Convert.ToInt32(_itemC.colour) - 1][_itemC.type];
            }
        }

        priceCraft.text = _itemC.priceCraft.ToString();
    }
    /// <summary>
    /// Type 0 uses levelID directly as its row (0–5 from 24 slots / 4). Other types bucket levelID:
    /// 0 gives 0, 1–2 give 1, 3–4 give 2, 5–6 give 3, 7–8 give 4, and 9 or more give 5, e.g.
    /// levelID 10 gives 5.
    /// </summary>
    int getLevel(int _type, int _levelid)
    {
        int level;
        if (_type == 0)
        {
            level = _levelid;
        }
        else if (_levelid == 0) {
            level = 0;
        }
        else if (_levelid < 3) {
            level = 1;
        }
        else if (_levelid < 5) {
            level = 2;
        }
        else if (_levelid < 7) {
            level = 3;
        }
        else if (_levelid < 9) {
            level = 4;
        }
        else {
            level = 5;
        }
        return level;
    }
    /// <summary>
    /// Checks run in order: free bag space (items with isUse == -1 counted against totalSlotBag),
    /// then coins, then materials; each failure shows its own notice id. Mission events fire before
    /// CraftItem spends anything.
    /// </summary>
    public void OnclickCraft()
    {
        if (!isCraft)
        {
            int countInBag = 0;
            for (int i = 0; i < DataController.ItemBags.Count; i++)
            {
                if ((int)DataController.ItemBags[i].isUse == -1)
                {
                    countInBag++;
                }
            }
            if (countInBag < GameManager.totalSlotBag)
            {
                if (GameManager.totalCoin >= _itemC.priceCraft)
                {
                    if (checkCraft())
                    {
                        isCraft = true;
						bgMoCraft.SetActive(true);
						EventManager.TriggerEvent("MissionEvent",11,1);
						EventManager.TriggerEvent("MissionSystem",1004,1);
						EventManager.TriggerEvent("MissionSystem",77,1);
                        CraftItem();
                    }
                    else
                    {
                        _systemCraftAndUpgrade.ShowNotifice(16);
                    }
                }
                else
                {
                    _systemCraftAndUpgrade.ShowNotifice(6);
                }
            }
            else
            {
                _systemCraftAndUpgrade.ShowNotifice(14);
            }
        }
    }
    /// <summary>
    /// Spends coins, listed materials and colour materials with the same amounts checkCraft
    /// compared, then adds the item and refreshes the counts before the animation starts.
    /// </summary>
    void CraftItem()
    {
        GameManager.totalCoin = GameManager.totalCoin - _itemC.priceCraft;
        for (int i = 0; i < ListMat.Count; i++)
        {
            GameManager.NumberMaterial[ListMat[i] - 1] = GameManager.NumberMaterial[ListMat[i] - 1] - ListNumberMat[i];
        }
        if (System.Convert.ToInt32(_itemC.colour) > 0)
        {
            GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] = GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] - numberSoulLamp[getLevel(_itemC.type,_itemC.levelID)][System.Convert.ToInt32(_itemC.colour) - 1][_itemC.type];
        }
        AddItemToList();
        SetMaterialCraft();
        InstanceParticleBullet();
    }
    /// <summary>
    /// The bullet starts at the craft button and follows a 1.5-second Catmull-Rom path through a
    /// random point above the button (x offset -100 to 99, y 100 to 199, as int Random.Range
    /// excludes its maximum) to the item image. pointItemCraft is reused on every craft.
    /// </summary>
    void InstanceParticleBullet()
    {
        bulletPar = Instantiate(bulletParticle);
        bulletPar.transform.SetParent(this.transform);
        bulletPar.transform.position = BtnCraft.position;
        bulletPar.transform.localScale= Vector3.one;
        pointItemCraft[1] = ImageItemCraft.transform.position ;
        pointItemCraft[0] = BtnCraft.position + new Vector3(Random.Range(-100,100), Random.Range(100,200),0);
        bulletPar.transform.DOPath(pointItemCraft, 1.5f, PathType.CatmullRom, PathMode.TopDown2D, 10, null).SetEase(Ease.Linear).OnComplete(DestroyBullet);
    }
    Vector3[] pointItemCraft = new Vector3[2];
    /// <summary>
    /// Runs when the path ends: removes the bullet, plays the success sound, then starts the reward
    /// animation.
    /// </summary>
    void DestroyBullet()
    {
        if (bulletPar != null)
        {
            Destroy(bulletPar);
        }
		MasterAudio.PlaySound("UISFX", 1f, null, 0f, "enhanceSuccess");
        ShowItemReceive();
    }
    /// <summary>
    /// Position and scale are reset first so each craft starts from the same place; the image moves
    /// to anchored position (163, 73) and grows to 1.2 over 2 seconds, and the end of the move
    /// starts the hide.
    /// </summary>
    void ShowItemReceive(){
        BonusItemReceive.transform.position = ImageItemCraft.transform.position;
        BonusItemReceive.transform.localScale = bonusItemScale;
         BonusItemReceive.SetActive(true);
        BonusItemReceive.GetComponent<RectTransform>().DOAnchorPos(new Vector2(163, 73),2).SetEase(Ease.Linear).OnComplete(HideBonusItemReceive);
        BonusItemReceive.transform.DOScale(1.2f,2).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Invoke finds the method by its name string, so renaming HideItem stops the delayed call
    /// without a compile error.
    /// </summary>
    void HideBonusItemReceive()
    {
        Invoke("HideItem",1);
    }
    /// <summary>
    /// Ends the chain: shows the reward notice, hides the reward image and the blocking background,
    /// and clears isCraft so another craft is allowed.
    /// </summary>
    void HideItem()
    {
        ShowNotificeReward();
        BonusItemReceive.SetActive(false);
        isCraft = false;
        bgMoCraft.SetActive(false);
    }

    
    /// <summary>
    /// Reads and writes the "_Glow" float on the item image's material.
    /// </summary>
    private float GlowValue
    {
        get
        {
            return ImageItemCraft.material.GetFloat("_Glow");
        }
        set
        {
            ImageItemCraft.material.SetFloat("_Glow", value);
        }
    }
    /// <summary>
    /// Fails on the first listed material short of its count; the colour-material check runs only
    /// if all listed materials passed.
    /// </summary>
    bool checkCraft()
    {
        bool _isCanCraft = true;
        for (int i = 0; i < ListMat.Count; i++)
        {
            if (GameManager.NumberMaterial[ListMat[i] - 1] < ListNumberMat[i])
            {
                _isCanCraft = false;
                break;
            }
        }
        if (_isCanCraft && System.Convert.ToInt32(_itemC.colour) > 0)
        {
            if (GameManager.MaterialCondition[System.Convert.ToInt32(_itemC.colour) - 1] < numberSoulLamp[getLevel(_itemC.type,_itemC.levelID)][System.Convert.ToInt32(_itemC.colour) - 1][_itemC.type])
            {
                _isCanCraft = false;
            }
        }
        return _isCanCraft;
    }

    /// <summary>
    /// RandomStatItem rolls the stats into _SetIt before they are read below. The new item takes
    /// GameManager.countList as its id, which is then increased so the next craft gets another id;
    /// isUse -1 makes it count in OnclickCraft's bag check, and idslot equals the bag count, the
    /// index it gets when appended.
    /// </summary>
    void AddItemToList()
    {
        _SetIt.RandomStatItem(_itemC);
        ItemController _c= ItemController.Create((int)GameManager.countList, // id
												(int)_itemC.type, //type
												(int)_itemC.levelID, //levelallid
												(int)_itemC.colour, //colour
												(int)_itemC.heroID,
												0, // idgroup
												(int)_itemC.requied, //requied
												-1, //isUs
												DataController.ItemBags.Count, //idslot
												_itemC.nameImage, // nameIcon
												_SetIt.HP,
												_SetIt.ATK,
												_SetIt.Armor,
												_SetIt.AntiMagic,
												_SetIt.Speed,
												_SetIt.AtkSpeed,
												_SetIt.Dodge,
												_SetIt.Crit,
												_SetIt.CritDamage,
												_SetIt.subHP,
												_SetIt.subATK,
												_SetIt.subArmor,
												_SetIt.subAntiMagic,
												_SetIt.subSpeed,
												_SetIt.subAtkSpeed,
												_SetIt.subDodge,
												_SetIt.subCrit,
												"0",
												"0",
												"0",
												"0",
												"0",
												"0",
												"0",
												"0",
											 	_itemC.priceUp, //priceup
												_itemC.priceUpGem,//priceUpGem
												(int)_itemC.priceSell,//priceSell
											 	_SetIt.idSubStat,//idsubStat
											 	_SetIt.idSubStat2,//idsubStat2
											 	_SetIt.idSpecial, 
											 	_SetIt.percentSpecial,
                                                "0",
                                                "0",
                                                0,
												0f,0,0);
        DataController.ItemBags.Add(_c);
        GameManager.countList++;
    }

    /// <summary>
    /// Positions below the material count show that material's info with type 0 and a zero-based
    /// id; any higher position shows the colour material with type 2 and id colour - 1.
    /// </summary>
    public void OnlickShowInfo(int idPos)
    {
        if (idPos < ListMat.Count)
        {
            _systemCraftAndUpgrade.ShowInfoMateral(0, ListMat[idPos] - 1);
        }
        else
        {
            _systemCraftAndUpgrade.ShowInfoMateral(2, System.Convert.ToInt32(_itemC.colour) - 1);
        }
    }
    /// <summary>
    /// Loads "ImageMaterial/Material" + id from Resources; callers pass zero-based material ids, or
    /// colour + 999.
    /// </summary>
    void SetImageMaterial(Image ImageItem, int _typeMat)
    {
        Sprite img = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
        ImageItem.sprite = img;
        ImageItem.SetNativeSize();
    }
    /// <summary>
    /// Instantiates the "NotificeReward" prefab from Resources, passes the crafted item's colour
    /// and image name, and hands it to SetChild.
    /// </summary>
    void ShowNotificeReward()
    {
        var noti = Instantiate(Resources.Load("NotificeReward")) as GameObject;
        noti.GetComponent<NotificeReward>().SetReward(4, System.Convert.ToInt32(_itemC.colour), 0,  0, _itemC.nameImage);
        _systemCraftAndUpgrade.SetChild(noti);
    }
}
