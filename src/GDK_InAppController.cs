using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using VoxelBusters.NativePlugins;

public class GDK_InAppController : MonoBehaviour
{

    [System.Serializable]
    public class NonConsumeableItem
    {
        public string ItemIdentifier;
        public UnityEvent NonConsumeableItemPurchaseCallback;

        public NonConsumeableItem(string identifier)
        {
            this.ItemIdentifier = identifier;
        }
    }

    #region Private Variables

    [VerticalGroup("InAppController", PaddingTop = 5)]
    [BoxGroup("InAppController/Non-Consumeable Items (Can be purchased only once)", true, false)]
    [SerializeField]
    private List<NonConsumeableItem> NonConsumeableItems = new List<NonConsumeableItem>();



    #endregion Private Variables

    #region Public Variables

    public static GDK_InAppController Instance { get; private set; }

    #endregion Public Variables

    /// <summary>
    /// Function called on click from editor to get current product IDs from NPSettings
    /// </summary>
    [BoxGroup("InAppController/Get Identifiers", false, false)]
    [Button("Get Identifiers from NPSettings", ButtonSizes.Medium)]
    [GUIColor(0.133f, 0.655f, 0.941f, 1f)]
    private void GetIdentifiers()
    {
        BillingProduct[] products = NPSettings.Billing.Products;

        //Remove unused
        if (NonConsumeableItems.Count > 0)
        {
            NonConsumeableItems.Clear();
            NonConsumeableItems.TrimExcess();
        }

        for (int i = 0; i < products.Length; i++)
        {
            // Consumables are not listed; purchases of them are routed to the store manager by
            // identifier instead.
            if (!products[i].IsConsumable)
            {
                NonConsumeableItems.Add(new NonConsumeableItem(products[i].ProductIdentifier));
            }
        }
    }

    private void Awake()
    {
        // Only one controller survives across scenes. A duplicate is destroyed and returns before
        // it can issue a second product request.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // BuyInAppProduct indexes this array, so a player's CurrencyItemIndex is its position in
        // the NPSettings product list.
        m_products = NPSettings.Billing.Products;
        m_productRequestFinished = false;
        // Request for all the products listed in Native Plugin Settings.
        // Information being fetched will be available on DidFinishRequestForBillingProductsEvent.
        RequestBillingProducts(m_products);
    }

    private void OnEnable()
    {
        // Billing Events
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;

        // Restore Events
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    private void OnDisable()
    {
        // Billing Events
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;

        // Restore Events
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// Function called to hand a purchased consumeable item over to the store manager.
    /// </summary>
    public void ConsumeableItemPurchasedCallback(string itemid)
    {
        GDK_StoreManager.Instance.CurrencyItemPurchased(itemid);
    }

    public void AdsRemoved()
    {
        AdsManager.PermenantRemoveAds();
    }

    /// <summary>
    /// This function unlocks the player based on the purchase done by the ID of the player.
    /// </summary>
    /// <param name="PlayerID"></param>
    public void PlayerUnlocked(int PlayerID)
    {
        // PlayerID is a 0-based index into isPlayerUnlocked, and the unlock is saved straight
        // away.
        SaveData.Instance.isPlayerUnlocked[PlayerID] = true;
        GDK_SaveLoad.SaveProgress();

        //If the player selection manager is available, this function will update the UI to show that the player is unlocked.
        if (FindObjectOfType<GDK_PlayerSelection>())
            FindObjectOfType<GDK_PlayerSelection>().PlayerPurchased();
    }

    /// <summary>
    /// Function called to display the confirmation message when a purchase and unlock happens
    /// </summary>
    public void PurchaseAlertMessage(string Message)
    {
        NPBinding.UI.ShowAlertDialogWithSingleButton("Item Purchased", Message, "Ok", null);
    }

    #region Billing Events

    // This method is called once RequestBillingProducts is called. Response raised by
    // SKProductsRequestDidReceiveResponse for iOS.
    private void OnDidFinishRequestForBillingProducts(BillingProduct[] _products, string _error)
    {
        // The flag is set only when a product list arrives; an error string alone leaves it false.
        if (_products != null && !m_productRequestFinished)
        {
            m_productRequestFinished = true;
        }
    }

    // This method is called On Payment transaction update. Response raised by
    // UpdatedTransactions for iOS.
    private void OnDidFinishProductPurchase(BillingTransaction _transaction)
    {
        // Unverified transactions are ignored without any message.
        if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
        {
            if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {
                bool valid_ProductID = false;

                // Each matching non-consumable runs its inspector callback and plays the purchase
                // sound.
                foreach (NonConsumeableItem item in NonConsumeableItems)
                {
                    if (_transaction.ProductIdentifier.Equals(item.ItemIdentifier))
                    {
                        valid_ProductID = true;
                        if (item.NonConsumeableItemPurchaseCallback != null)
                        {
                            item.NonConsumeableItemPurchaseCallback.Invoke();
                        }
                        else
                        {
                            Debug.LogError("No callback have been defined for item " + item.ItemIdentifier);
                        }

                        if (GameManager.Instance.IsSFXControllerAvailable())
                        {
                            GDK_SFXController.Instance.PlaySingleSFX(SoundType.CurrencyItemPurchase);
                        }
                    }
                }

                // Any purchased identifier not in the non-consumable list is treated as a
                // consumable and handed to the store manager.
                if (!valid_ProductID)
                {
                    ConsumeableItemPurchasedCallback(_transaction.ProductIdentifier);
                }
            }
            else if (_transaction.TransactionState == eBillingTransactionState.FAILED)
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase Failed", "Unable to purchase item at this time, please try again later.", "Ok", null);
            }
        }
    }

    // This method is called once RestorePurchases is called. Response raised by
    // RestoreCompletedTransactionsFinished for iOS.
    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        // A restore that returns an error shows nothing.
        if (_error == null)
        {
            if (_transactions.Length > 0)
            {
                for (int i = 0; i < _transactions.Length; i++)
                {
                    if (_transactions[i].VerificationState == eBillingTransactionVerificationState.SUCCESS)
                    {
                        // Only non-consumables are restored; verified consumable transactions
                        // match nothing here and are skipped.
                        foreach (NonConsumeableItem item in NonConsumeableItems)
                        {
                            if (_transactions[i].ProductIdentifier.Equals(item.ItemIdentifier))
                            {
                                if (item.NonConsumeableItemPurchaseCallback != null)
                                {
                                    item.NonConsumeableItemPurchaseCallback.Invoke();
                                }
                                else
                                {
                                    Debug.LogError("No callback have been defined for item " + item.ItemIdentifier);
                                }

                                if (GameManager.Instance.IsSFXControllerAvailable())
                                {
                                    GDK_SFXController.Instance.PlaySingleSFX(SoundType.CurrencyItemPurchase);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty restore result is reported as having nothing to restore.
                NPBinding.UI.ShowAlertDialogWithSingleButton("Restored Failed", "You have not purchased any items.", "Ok", null);
            }
        }
    }

    #endregion Billing Events

    #region Billing Methods
    private BillingProduct[] m_products;
    private BillingProduct GetCurrentProduct(int id)
    {
        // An index outside the NPSettings product list throws.
        return m_products[id];
    }

    private void BuyProduct(BillingProduct _product)
    {
        NPBinding.Billing.BuyProduct(_product);
    }

    private void RequestBillingProducts(BillingProduct[] _products)
    {
        NPBinding.Billing.RequestForBillingProducts(_products);
    }

    private bool m_productRequestFinished;

    private bool IsProductPurchased(BillingProduct _product)
    {
        return NPBinding.Billing.IsProductPurchased(_product);
    }

    /// <summary>
    /// Function used to initiate in-app purchase in the game scripts.
    /// </summary>
    /// <param name="item_id"></param>
    public void BuyInAppProduct(int item_id)
    {
        BuyProduct(GetCurrentProduct(item_id));
    }

    public void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    #endregion Billing Methods
}
