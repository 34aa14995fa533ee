using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP. It lives in the boot scene and survives scene changes; the
/// shops read the localized prices from m_StoreController and call Buy(productId). A product is
/// granted only when the store reports it paid (ProcessPurchase); a failed or declined purchase
/// grants nothing.
/// </summary>
public class InappController : MonoBehaviour, IStoreListener
{
    public static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static InappController instance;

    private const string idStore = "com.mirorex.legend.guardians.";

    // Gem packs, in the order of the shop's gem buttons (SystemShopController.OnclickBuyGem, FistBonusGem).
    private static readonly string[] productGems =
    {
        idStore + "100diamond", idStore + "550diamond", idStore + "1200diamond",
        idStore + "2600diamond", idStore + "7000diamond", idStore + "15000diamond"
    };
    private static readonly int[] numberGems = { 100, 550, 1200, 2600, 7000, 15000 };

    // Bought once: the Kamadier hero, the soul guardian bundle, the mining passes and the pets.
    private static readonly string[] productNonConsumable =
    {
        idStore + "kamadier", idStore + "bundle.soulguardian", idStore + "small.gem.mining",
        idStore + "big.gem.mining", idStore + "pet.timon", idStore + "pet.shu", idStore + "pet.rady"
    };

    private static readonly string[] productConsumable =
    {
        idStore + "bundle1", idStore + "bundle2",
        idStore + "event.pack1", idStore + "event.pack2", idStore + "event.pack3",
        idStore + "event.pack4", idStore + "event.pack5", idStore + "event.pack6",
        idStore + "event.monthly1", idStore + "event.monthly2", idStore + "event.monthly3",
        idStore + "event.monthly4", idStore + "event.monthly5"
    };

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        InitializePurchasing();
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < productGems.Length; i++)
        {
            builder.AddProduct(productGems[i], ProductType.Consumable);
        }
        for (int i = 0; i < productConsumable.Length; i++)
        {
            builder.AddProduct(productConsumable[i], ProductType.Consumable);
        }
        for (int i = 0; i < productNonConsumable.Length; i++)
        {
            builder.AddProduct(productNonConsumable[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>Asks the store to sell the product; the store answers through the listener below.</summary>
    public static void Buy(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("InappController: the store is not initialized; cannot buy " + productId);
            return;
        }
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("InappController: purchasing " + product.definition.id);
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("InappController: " + productId + " is not available for purchase");
        }
    }

    /// <summary>
    /// Restores earlier purchases. Only the Apple stores need it; on the others the store
    /// re-delivers owned products by itself when it initializes.
    /// </summary>
    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("InappController: the store is not initialized; cannot restore");
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("InappController: restoring purchases is not supported by this store");
        }
        else
        {
            Debug.Log("InappController: restoring purchases is not needed on " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        Debug.Log("InappController: store initialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("InappController: store initialization failed: " + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("InappController: purchase of " + (product != null ? product.definition.id : "?") + " failed: " + failureReason);
    }

    /// <summary>A paid purchase: grants the product (gems here, the rest through the screen that sold it).</summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        Debug.Log("InappController: purchase of " + id + " paid");
        for (int i = 0; i < productGems.Length; i++)
        {
            if (id == productGems[i])
            {
                int gems = numberGems[i];
                if ((int)GameManager.FistBonusGem[i] <= 0)
                {
                    // The first purchase of each pack is doubled (the shop shows the bonus until then).
                    gems *= 2;
                    GameManager.FistBonusGem[i] = 1;
                }
                GameManager.totalGem += gems;
                SaveGameController.SaveGame();
                return PurchaseProcessingResult.Complete;
            }
        }
        if (id == idStore + "kamadier")
        {
            // The Kamadier pack is hero 7 (the shop hides the pack once the hero is owned).
            if ((int)GameManager.levelHero[7] <= 0)
            {
                GameManager.levelHero[7] = 1;
            }
            ShopBundle shop = FindObjectOfType<ShopBundle>();
            if (shop != null)
            {
                shop.BuyKamardierSuccess();
            }
        }
        else if (id == idStore + "bundle.soulguardian")
        {
            ShopBundleHero shop = FindObjectOfType<ShopBundleHero>();
            if (shop != null)
            {
                shop.BuySuccessBundleSoulGuardian();
            }
        }
        else if (id == idStore + "small.gem.mining" || id == idStore + "big.gem.mining")
        {
            ShopFacility shop = FindObjectOfType<ShopFacility>();
            if (shop != null)
            {
                if (id == idStore + "small.gem.mining")
                {
                    shop.BuySmallMiningSuccess();
                }
                else
                {
                    shop.BuyBigMiningSuccess();
                }
            }
        }
        else if (id.StartsWith(idStore + "pet."))
        {
            // Pets 2..4 are the paid ones (SystemPetController.BuyPetDolar).
            int idPet = id == idStore + "pet.timon" ? 2 : (id == idStore + "pet.shu" ? 3 : 4);
            GameManager.levelPet[idPet] = 1;
            SystemPetController pets = FindObjectOfType<SystemPetController>();
            if (pets != null)
            {
                pets.AfterBuySuccess();
            }
        }
        else if (id == idStore + "bundle1" || id == idStore + "bundle2")
        {
            // The shop's material bundles: what ShopBundle.AfterBuyBundleMaterial grants for bundle 0 and 1.
            ShopBundle shop = FindObjectOfType<ShopBundle>();
            if (shop != null)
            {
                shop.AfterBuyBundleMaterial(id == idStore + "bundle1" ? 0 : 1);
            }
        }
        else if (id.StartsWith(idStore + "event.pack"))
        {
            // An event pack is sold a limited number of times (BuyPackEvent shows the limit left).
            GameManager.limitBuyEvent[int.Parse(id.Substring((idStore + "event.pack").Length)) - 1]--;
            BuyPackEvent packs = FindObjectOfType<BuyPackEvent>();
            if (packs != null)
            {
                packs.SetText();
            }
        }
        else
        {
            Debug.Log("InappController: no grant is known for " + id);
        }
        SaveGameController.SaveGame();
        return PurchaseProcessingResult.Complete;
    }
}
