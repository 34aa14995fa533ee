/*
 * Runs the cup-reward screen for a stage. Start loads the cup reward table for the current
 * difficulty and slides a placeholder cup in; a Spine cup animation then breaks and deals the
 * face-down cards. Opening a card draws a reward entry, credits it to GameManager and flips the
 * card to show it. After two cards are opened, the rest lock: the unopened card either offers a
 * rewarded video or turns gray, and the OK button appears a second later. idBonusCup and _listTam
 * carry the draw state between the random pick, the crediting and the flip.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class CollectCup : MonoBehaviour
{
    public int curstage;
    public Image[] card;//tấm thẻ bài
    /// <summary>
    /// Number of cards opened so far. CalculateReceive acts when it reaches two and again when it
    /// goes past two.
    /// </summary>
    private int countReceive;
    public Image BGMo;
    public Image[] IconBonus;//phần thưởng
    public Text[] textBonus;
    public Material _matGray;
    public GameObject[] allHideCard; // Ẩn đi toàn bộ thông tin bên trong mỗi tấm thẻ
    public GameObject[] btnvideo;//button watch video to open
    int idBonusCup;
    /// <summary>
    /// Amount credited for the latest draw, after difficulty scaling.
    /// </summary>
    ObscuredFloat value;
    CupData _cupData;
    public StageInfo _stageInfo;
    public GameObject _WindowStage;
    public GameObject CupFake;
    public GameObject skeletonCup;
    private GameObject _skeletonCup;
    public GameObject particleCupBroken;
    public GameObject btnOK;
    public Sprite spriteCardShow;
    public Sprite spriteCardGem;
    public Sprite[] spriteBonus;
    /// <summary>
    /// Per card slot, 1 once that card was opened. Read to decide which unopened card gets a video
    /// button or the gray material.
    /// </summary>
    int[] isReceive = new int[3];
    /// <summary>
    /// Reward entries not yet drawn, filled with 0..allHideCard.Length-1 in Start. Each draw
    /// removes one, so no entry is given twice and the list stays in ascending order.
    /// </summary>
    List<int> _listTam = new List<int>();
    public int typeItem;
    int levelID;
    int idColor;
    float randomColor;
    ItemController itemGet;
    /// <summary>
    /// Next card for ScaleCardMove to settle, advanced once per finished deal tween.
    /// </summary>
    int countId;
    public SetDataItemsInGame _SetIt;
    void Start ()
    {
        btnOK.SetActive(false);
        string _modeStage = "easy";
        // Picks the cup table for the difficulty; easy, hard and hell each keep their own JSON on
        // StageInfo.
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                _modeStage = "easy";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupData);

                break;
            case 1:
                _modeStage = "hard";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupDataHard);

                break;
            case 2:
                _modeStage = "hell";
                _cupData = JsonUtility.FromJson<CupData>(_stageInfo.cupDataHell);

                break;
        }

        for (int i = 0; i < allHideCard.Length; i++)
        {
            allHideCard[i].SetActive(false);
            _listTam.Add(i);
        }

        MasterAudio.FireCustomEvent("CollectCup", transform, true);

        // The cup slide-in finishing is what spawns the Spine cup, which starts the rest of the
        // reveal chain.
        CupFake.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.Linear).OnComplete(InstanceSkeletonCup);
        BGMo.DOFade(0.4f, 0.5f).SetEase(Ease.Linear);
    }
    void InstanceSkeletonCup()
    {

        Destroy(CupFake);
        _skeletonCup = Instantiate(skeletonCup);
        _skeletonCup.transform.SetParent(transform);
        _skeletonCup.transform.localScale = Vector3.one;
        _skeletonCup.transform.localPosition = Vector3.zero;
        // The spawned cup removes itself once its animation completes, while any Spine event
        // raised during it spawns the break effect and deals the cards.
        _skeletonCup.GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate (TrackEntry entry)
        {
            Destroy(_skeletonCup.gameObject);
        };
        _skeletonCup.GetComponent<SkeletonGraphic>().AnimationState.Event += delegate (TrackEntry entry, Spine.Event _event)
        {
            InstanceBreakCup();
        }; ;
    }
    void InstanceBreakCup()
    {

        GameObject _particleCupBroken = Instantiate(particleCupBroken);
        _particleCupBroken.transform.SetParent(transform);
        _particleCupBroken.transform.localPosition = Vector3.zero;
        _particleCupBroken.transform.localScale = new Vector3(150, 150, 150);
        Destroy(_particleCupBroken, 2.5f);
        StartCoroutine(ShowCard());
    }
    /// <summary>
    /// Deals cards 0.1 s apart to x = -600 + 600·i, that is -600, 0 and 600 for three cards. Each
    /// card also dips to 0.95 scale and back through a two-loop yoyo.
    /// </summary>
    IEnumerator ShowCard()
    {
        for (int i = 0; i < card.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);
            card[i].transform.DOLocalMove(new Vector3((-600 + (600 * i)), 50f), 0.3f).SetEase(Ease.OutBack).OnComplete(
              delegate ()
              {
                  ScaleCardMove();
              }
              );
            card[i].transform.DOScale(0.95f, 0.3f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo);
        }
    }
    /// <summary>
    /// Order matters. RandomBonusCup sets idBonusCup and credits the reward. isReceive must be
    /// marked before CalculateReceive decides which cards stay unopened. OpenCard then uses the
    /// type just drawn. The clicked card stops taking raycasts so it can't be opened twice.
    /// </summary>
    public void OnclickOpenCard(int id)
    {
        MasterAudio.FireCustomEvent("OpenCard", transform, true);
        RandomBonusCup(id);
        isReceive[id] = 1;
        CalculateReceive();
        card[id].raycastTarget = false;
        OpenCard(id, _cupData.cup[idBonusCup].type);
    }
    //random giải thưởng từ rương
    private void RandomBonusCup(int id)
    {
        // The drawn entry does not depend on which card was clicked. The roll is 0–99: with all
        // three entries left, entries 0 and 1 take 45 values each and entry 2 only rolls 90–99.
        int _randomBonusCup = UnityEngine.Random.Range(0, 100);
        if (_listTam.Count == 3)
        {
            if (_randomBonusCup < 45)
            {
                idBonusCup = 0;
            }
            else if (_randomBonusCup < 90)
            {
                idBonusCup = 1;
            }
            else
            {
                idBonusCup = 2;
            }
        }
        // When entry 2 is still left, it sits at _listTam[1] and gets only rolls 90–99; e.g. with
        // {1,2} left, a roll of 30 gives entry 1. Without entry 2, the remaining two split 50/50.
        if (_listTam.Count == 2)
        {
            bool cardTwoLeft = false;
            for(int i = 0; i < 2; i++)
            {
                if(_listTam[i] == 2)
                {
                    cardTwoLeft = true;
                }
            }
            if (cardTwoLeft)
            {
                if (_randomBonusCup < 90)
                {
                    idBonusCup = _listTam[0];
                }
                else
                {
                    idBonusCup = _listTam[1];
                }
            }
            else
            {
                if (_randomBonusCup < 50)
                {
                    idBonusCup = _listTam[0];
                }
                else
                {
                    idBonusCup = _listTam[1];
                }
            }
                
        }
        else if (_listTam.Count == 1)
        {
            // The last card gets whichever entry is left.
            idBonusCup = _listTam[0];
        }
        _listTam.Remove(idBonusCup);


        // Types below 4 scale by difficulty and truncate: a value of 10 gives 10, 15 and 25 for
        // easy, hard and hell, and a value of 3 on hard gives 4 (4.5 truncated). Types 4 and up
        // keep the base value.
        if (_cupData.cup[idBonusCup].type < 4)
        {
            switch ((int)GameManager.key_EasyHardHelll)
            {
                case 0:
                    value = (float)_cupData.cup[idBonusCup].value;
                    break;
                case 1:
                    value = (int)(_cupData.cup[idBonusCup].value * 1.5f);
                    break;
                case 2:
                    value = (int)(_cupData.cup[idBonusCup].value * 2.5f);
                    break;
            }
        }
        else
        {
            value = (float)_cupData.cup[idBonusCup].value;
        }


        // Types 0–3 add to the coin, gem, energy and stone totals, and all but energy also report
        // to the mission system. Types 4 and 5 add to the two MaterialCondition counters. Any
        // other type credits nothing here.
        switch (_cupData.cup[idBonusCup].type)
        {
            case 0:
                GameManager.totalCoin += (int)value;

                EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_GOLD_IN_1_RUN, (int)value);
                break;
            case 1:
                GameManager.totalGem += (int)value;
                EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_PEARL_GEM, (int)value);
                break;
            case 2:
                GameManager.totalEnergy += (int)value;

                break;
            case 3:
                GameManager.totalStone += (int)value;
                EventManager.TriggerEvent("MissionSystem", MissionSystem.DATA_ID.COLLECT_SEED_BREATH, (int)value);
                break;
            case 4:
                GameManager.MaterialCondition[0] += (int)value;
                break;
            case 5:
                GameManager.MaterialCondition[1] += (int)value;
                break;
        }
        // Types 0–5 show the spriteBonus icon at that type index with the value as text, and 4 and
        // 5 are enlarged 2.5×. A higher type shows itemGet's image from Resources/ImageItem with a
        // count of 1.
        if (_cupData.cup[idBonusCup].type < 6)
        {
            IconBonus[id].sprite = spriteBonus[_cupData.cup[idBonusCup].type];
            IconBonus[id].SetNativeSize();
            textBonus[id].text = value.ToString();
            if (_cupData.cup[idBonusCup].type >= 4)
            {
                IconBonus[id].gameObject.transform.localScale = new Vector3(2.5f, 2.5f,2.5f);
            }
            
        }
        else
        {
            Sprite lo = Resources.Load<Sprite>("ImageItem/" + itemGet.nameImage);
            IconBonus[id].sprite = lo;
            IconBonus[id].SetNativeSize();
            IconBonus[id].gameObject.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
            textBonus[id].text = "1";
        }
    }
    /// <summary>
    /// Stores the item parameters and adds the item. The hero id is taken only for item types 0 and
    /// 2; otherwise heroID keeps its previous value.
    /// </summary>
    void GetType(int _type, int _levelID, int _idHr, int _idcolor)
    {
        typeItem = _type;
        levelID = _levelID;
        idColor = _idcolor; 
        if (typeItem == 0 || typeItem == 2)
        {
            heroID = _idHr;
        }
        AddItemToList();
    }
    /// <summary>
    /// Looks up the item template, rolls its stats through _SetIt, then builds an ItemController
    /// from them. Its first argument is GameManager.countList and its bag position is the current
    /// ItemBags.Count. countList is advanced after adding, so the next item gets a new number.
    /// </summary>
    public void AddItemToList()//add thông tin itemGet vào Itembags
    {

        itemGet = DataController.GetInfoItemBytype(typeItem, levelID, idColor, heroID);

        _SetIt.RandomStatItem(itemGet);

        ItemController Item1 = ItemController.Create((int)GameManager.countList, typeItem,
          levelID,
          idColor,
          heroID,
          0,
          (int)itemGet.requied, -1,
         DataController.ItemBags.Count,
        itemGet.nameImage,
           _SetIt.HP,
          (float)_SetIt.ATK,
           (float)_SetIt.Armor,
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
         "0", "0", "0", "0", "0", "0", "0", "0",
         itemGet.priceUp, itemGet.priceUpGem, (int)itemGet.priceSell,
         _SetIt.idSubStat, _SetIt.idSubStat2,
         _SetIt.idSpecial, _SetIt.percentSpecial,
         "0", "0", 0, 0f, 0, 0);
        DataController.ItemBags.Add(Item1);
        GameManager.countList++;
    }
    void CalculateReceive()
    {
        countReceive++;
        // On the second opening, every card stops taking clicks.
        if(countReceive == 2)
        {
            for (int j = 0; j < card.Length; j++)
            {
                card[j].raycastTarget = false;
                
            }
            // Past tutorial step 8, an unopened card gets a video button when either ad source has
            // a rewarded video ready, and is grayed otherwise. Before that step it is always
            // grayed.
            if ((int)GameManager.Tutorial > 8)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (isReceive[i] != 1)
                    {

                        if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || Advertisement.IsReady("rewardedVideo"))
                        {
                            btnvideo[i].SetActive(true);
                        }
                        else
                        {
                            card[i].material = _matGray;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    if (isReceive[i] != 1)
                    {
                        card[i].material = _matGray;
                    }
                }
            }
           
            Invoke("ShowBtn", 1.0f);
        }
        else if(countReceive > 2)
        {
            for (int i = 0; i < 3; i++)
            {
                btnvideo[i].SetActive(false);
            }
        }
        // Marks the stage bonus as collected for the current difficulty on every opening, so the
        // first card already records it.
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case 0:
                GameManager.bonusEasy[curstage] = 1;
                break;
            case 1:
                GameManager.bonusHard[curstage] = 1;
                break;
            case 2:
                GameManager.bonusHell[curstage] = 1;
                break;

        }

        if ((int)GameManager.Tutorial == 4)
        {
            GameManager.Tutorial = 5;
            GameManager.TutorialNoSave = 10;
        }
    }

    void ScaleCardMove()
    {

        // Uses countId rather than a card index. All deal tweens last 0.3 s and start in order, so
        // they finish in order and cards 0, 1 and 2 are settled in turn.
        card[countId].transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBounce);

        countId++;
    }
    /// <summary>
    /// Fakes a flip: the card narrows to 0.2 width while stretching to 1.2 height, then
    /// RotateSmooth swaps the face and springs back to full size.
    /// </summary>
    void OpenCard(int id, int _idBonus)
    {
        card[id].gameObject.transform.DOScaleX(0.2f, 0.25f).OnComplete(delegate ()
        {
            RotateSmooth(id, _idBonus);
        });
        card[id].gameObject.transform.DOScaleY(1.2f, 0.25f);
    }

    void RotateSmooth(int id, int _idBonus)
    {
        allHideCard[id].SetActive(true);
        // Only reward type 1 uses the gem card face.
        if (_idBonus == 1)
        {
            card[id].sprite = spriteCardGem;
        }
        else
        {
            card[id].sprite = spriteCardShow;
        }
        card[id].gameObject.transform.DOScaleX(1, 0.2f);
        card[id].gameObject.transform.DOScaleY(1, 0.7f).SetEase(Ease.OutBack);
    }

    void ShowBtn()
    {
        btnOK.SetActive(true);
    }
    public void OnclickOk()
    {
        // Lets the stage window react before this screen destroys itself.
        if (_WindowStage != null)
        {
            _WindowStage.GetComponent<WindowStageController>().AfterCollectBonus();
        }
        Destroy(gameObject);
    }
    int idOpenCardVideo;
    public void WatchVideo(int id)
    {
        // Remembers which card the ad is for. OpenCardVideo later opens that card through the
        // normal path, which draws the last remaining entry.
        idOpenCardVideo = id;
        AdsVideoController.ShowAds(transform.root);
    }
    public void OpenCardVideo()
    {
        OnclickOpenCard(idOpenCardVideo);
    }

    /// <summary>
    /// Stays -1 unless GetType receives an item of type 0 or 2.
    /// </summary>
    int heroID = -1;
}
