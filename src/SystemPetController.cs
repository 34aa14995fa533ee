/*
 * Runs the pet screen. It shows the chosen pet's Spine animation, localized texts and an Equipped
 * marker, and fills the store prices of three paid pets. idPet is the pet on display, and
 * GameManager.idPet is the equipped pet. checkIdPet compares an id against the equipped pet, and
 * each InfoPerPet card uses it to set its button. Equipping writes GameManager.idPet and then
 * refreshes every card. Buying goes through ShowQuestion and OnclickOk for gem pets, or through
 * BuyPetDolar for store pets. idPetBuy holds which card AfterBuySuccess refreshes.
 */
using DG.Tweening;
using Spine.Unity;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

public class SystemPetController : MonoBehaviour
{

    private int idPet;

    public InfoPerPet[] _infoPerPet;
    public Material _gray;

    public SkeletonGraphic _skeletonPet;
    public GameObject Equipped;

    public GameObject _questionSure, _dola, _diamond;
    public Text _textNamePet, _textDesPet, _textSpecialPet, _textPrice;

    public Text textCoin, textGem, textSoul;

    public RectTransform top, left, right;

    public Text pricePetTimo, pricePetShu, pricePetRady;

    // Use this for initialization
    void Start()
    {
        AnimStart();
        showInfoPet(GameManager.idPet);
        // The store returns its price as text. The n0 pattern has no effect on a string argument,
        // so the localized price appears as the store gives it.
        pricePetTimo.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.pet.timon").metadata.localizedPriceString));
        pricePetShu.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.pet.shu").metadata.localizedPriceString));
        pricePetRady.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.pet.rady").metadata.localizedPriceString));
    }


    private void Update()
    {
        // Writing the totals every frame shows changes made elsewhere, such as gem spending in
        // OnclickOk, with no extra call.
        SetTextGemCoinSoul();
    }

    private void SetTextGemCoinSoul()
    {
        textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalCoin);
        textGem.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalGem);
        textSoul.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", (int)GameManager.totalStone);
    }

    private void AnimStart()
    {
        top.DOAnchorPosY(467, 0.5f).SetEase(Ease.OutBack);
        left.DOAnchorPosX(-615, 0.5f).SetEase(Ease.OutBack);
        right.DOAnchorPosX(342, 0.5f).SetEase(Ease.OutBack);
    }


    public void OnclickBack()
    {
        AnimEnd();
    }

    private void AnimEnd()
    {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.InBack);
        left.DOAnchorPosX(-1500, 0.25f).SetEase(Ease.InBack);
        right.DOAnchorPosX(1800, 0.25f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }

    //Destroy Object 
    private void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void showInfoPet(int typePet)
    {
        // idPet is stored before the other steps, because checkEquipedPet reads it.
        idPet = typePet;
        SetSkeleton(idPet);
        checkEquipedPet();
        _textNamePet.text = ScriptLocalization.Get("HeroDescription/Pet_name" + typePet);
        _textSpecialPet.text = ScriptLocalization.Get("HeroDescription/Pet_special" + typePet);
        _textDesPet.text = ScriptLocalization.Get("HeroDescription/Pet_description" + typePet);
    }

    private void checkEquipedPet()
    {
        if (checkIdPet(idPet))
        {
            Equipped.SetActive(true);
        }
        else
        {
            Equipped.SetActive(false);
        }
    }

    private void SetSkeleton(int idSke)
    {
        // Loads PetSkeleton/<id> from Resources and rebuilds the graphic with that skeleton. It
        // then updates the pose and mesh before looping the "idle" animation on track 0.
        SkeletonDataAsset _skeleton = Resources.Load("PetSkeleton/" + idSke) as SkeletonDataAsset;
        _skeletonPet.skeletonDataAsset = _skeleton;
        _skeletonPet.Initialize(true);
        _skeletonPet.Skeleton.UpdateWorldTransform();
        _skeletonPet.UpdateMesh();
        _skeletonPet.AnimationState.SetAnimation(0, "idle", true);
    }

    //Check Idhero
    public bool checkIdPet(int typePet)
    {
        bool check = false;
        if (GameManager.idPet == typePet)
        {
            check = true;
        }
        return check;
    }

    public void CheckPetEquip(int typePet)
    {
        // After the equipped id changes, the panel is redrawn and every card is refreshed, so the
        // previously equipped pet goes back to an active "Equip" button.
        GameManager.idPet = typePet;
        showInfoPet(typePet);
        for (int i = 0; i < _infoPerPet.Length; i++)
        {
            _infoPerPet[i].SetInfoAgain();
        }
    }

    int idPetBuy;
    /// <summary>
    /// Indexed by pet id. For example, ShowQuestion(1) shows "800" with the diamond icon, and ids 2
    /// and above show the dollar icon.
    /// </summary>
    private string[] priceGem = { "200", "800", "0.99", "4.99", "9.99" };
    public void ShowQuestion(int typePet)
    {
        idPetBuy = typePet;
        _questionSure.SetActive(true);
        _textPrice.text = ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + priceGem[typePet];
        if (typePet < 2)
        {
            _dola.SetActive(false);
            _diamond.SetActive(true);
        }
        else
        {
            _dola.SetActive(true);
            _diamond.SetActive(false);
        }
    }


    public void BuyPetDolar(int typePet)
    {
        idPetBuy = typePet;
        switch (typePet)
        {
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.pet.timon");
                break;
            case 3:
                InappController.Buy("com.mirorex.legend.guardians.pet.shu");
                break;
            case 4:
                InappController.Buy("com.mirorex.legend.guardians.pet.rady");
                break;
        }
    }

    public void OnclickOk()
    {
        // Pets below id 2 need at least 800 gems. The cost is deducted, added to the gem-spend
        // event progress, and the pet is set to level 1, which makes it owned. With fewer gems
        // nothing happens and the question stays open.
        if (idPetBuy < 2)
        {
            if (GameManager.totalGem >= 800)
            {
                GameManager.totalGem -= 800;
                GameManager.progressSpendGemEvent += 800;
                GameManager.levelPet[idPetBuy] = 1;
                AfterBuySuccess();
            }
        }
        else
        {
            AfterBuySuccess();
        }
    }

    public void AfterBuySuccess()
    {
        // Refreshes the card at index idPetBuy, so _infoPerPet is expected to be ordered by pet
        // id.
        _infoPerPet[idPetBuy].SetInfoAgain();
        _questionSure.SetActive(false);
    }

    public void OnclickNo()
    {
        _questionSure.SetActive(false);
    }
}
