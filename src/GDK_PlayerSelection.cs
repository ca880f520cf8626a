/*
 * Drives the player-selection screen: it shows one player model at a time with its attribute bars
 * and enables the play, purchase and watch-ad buttons according to that player's unlock rule.
 * Unlock state is kept in the list SaveData.Instance.isPlayerUnlocked, indexed the same as the
 * Players array, and Start pads that list to the array length before any lookup. Unlocks come from
 * coin purchases here, from a completed rewarded video, or from the in-app controller calling
 * PlayerPurchased after a store purchase. Each path saves progress and then calls GetPlayerInfo to
 * redraw the screen.
 */
using RavenInteractive.EasyMonetizer;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class GDK_PlayerSelection : MonoBehaviour
{
    #region Public Class Types

    /// <summary>
    /// References to the UI elements that GetPlayerInfo and UpdateCoinsAmount update.
    /// AtrributeFillBars must have as many entries as each player's Attributes array, or no bars
    /// are filled.
    /// </summary>
    [System.Serializable]
    public class Selection_UI
    {
        [Header("Player Attributes")]
        public Text PlayerName;
        public Text PlayerInfoText;
        public GameObject PlayerInfoObject;
        public Text CoinsAmount;
        public Button PurchaseButton;
        public GameObject WatchAdButton;
        public Text PurchaseAmount;
        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, DraggableItems = false)]
        public Image[] AtrributeFillBars;
        [Header("UI Buttons")]
        public Button PlayLevel;
        public Button NextPlayer;
        public Button PreviousPlayer;

    }

    /// <summary>
    /// Inspector data for one selectable player. PurchaseType decides which of the price, index and
    /// level fields apply, and the ShowIf attributes hide the fields that do not.
    /// </summary>
    [System.Serializable]
    public class PlayerAttributes
    {
        [BoxGroup("Player Data", true, false)]
        public string PlayerName;
        [BoxGroup("Player Data", true, false)]
        public GameObject PlayerObject;
        [Multiline]
        [Tooltip("Text to display when this Player is locked.")]
        [BoxGroup("Player Data", true, false)]
        public string PlayerInfo;
        /// <summary>
        /// Each value is shown as a fill bar at value / 100, so 75 fills three quarters of the bar.
        /// </summary>
        [Range(0, 100)]
        [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, DraggableItems = false)]
        [BoxGroup("Player Attributes", true, false)]
        public int[] Attributes;
        [BoxGroup("Player Purchase Meta", true, false)]
        public ItemPurchaseTypes PurchaseType;
        [ShowIf("VirtualItemBasedUnlock")]
        [Tooltip("Price of player in coins.")]
        [BoxGroup("Player Purchase Meta", true, false)]
        public int VirtualItemPrice;
        [ShowIf("CurrencyBasedUnlock")]
        [Tooltip("Price of player in real currency.")]
        [BoxGroup("Player Purchase Meta", true, false)]
        public float CurrencyItemPrice;
        /// <summary>
        /// Index into the NPSettings billing product array, passed to
        /// GDK_InAppController.BuyInAppProduct. It is not a product identifier string.
        /// </summary>
        [ShowIf("CurrencyBasedUnlock")]
        [Tooltip("Item index of player in-app in NPSettings.")]
        [BoxGroup("Player Purchase Meta", true, false)]
        public int CurrencyItemIndex;
        /// <summary>
        /// Compared with SaveData.Instance.Level using &gt;=, so LevelRequired 5 unlocks the player
        /// once level 5 is reached.
        /// </summary>
        [ShowIf("LevelBasedUnlock")]
        [BoxGroup("Player Purchase Meta", true, false)]
        public int LevelRequired;

        public string GetPlayerName()
        {
            return PlayerName;
        }

        public bool LevelBasedUnlock()
        {
            return PurchaseType.Equals(ItemPurchaseTypes.LevelBased);
        }

        public bool VirtualItemBasedUnlock()
        {
            return PurchaseType.Equals(ItemPurchaseTypes.VirtualItem);
        }

        public bool CurrencyBasedUnlock()
        {
            return PurchaseType.Equals(ItemPurchaseTypes.CurrencyItem);
        }
    }

    #endregion Public Class Types

    #region Private Variables
    [VerticalGroup("PlayerSelection", PaddingTop = 5)]
    [BoxGroup("PlayerSelection/Scene Settings", true, false)]
    [SerializeField] private Scenes PreviousScene;
    [BoxGroup("PlayerSelection/Scene Settings", true, false)]
    [SerializeField] private Scenes NextScene;
    [BoxGroup("PlayerSelection/Scene Settings", true, false)]
    [SerializeField] private bool EnableLoadingScreen;
    [VerticalGroup("UI", PaddingTop =5)]
    [FoldoutGroup("UI/UI References")]
    [SerializeField] private Selection_UI SelectionUI;
    [VerticalGroup("Attributes", PaddingTop = 5f)]
    [FoldoutGroup("Attributes/Player Attributes", true)]
    [ListDrawerSettings(Expanded = true, ShowIndexLabels = true, DraggableItems = false, ListElementLabelName = "GetPlayerName", ShowPaging = true, NumberOfItemsPerPage = 10)]
    [SerializeField] private PlayerAttributes[] Players;

    /// <summary>
    /// Read from GDKSettings in InitializeScene. When false, every player is playable and no
    /// purchase UI is shown.
    /// </summary>
    private bool LockPlayers = false;
    private float FadeDuration = 0.5f;
    private bool EnableAd;
    private AdTypes AdType;
    private int SequenceID;
    #endregion Private Variables


    #region Public Variables
    /// <summary>
    /// Zero-based index into Players. NextButton hands it to GameManager as a one-based number.
    /// </summary>
    public int currentPlayer;

    #endregion Public Variables

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from calling
    /// into a disabled or destroyed screen.
    /// </summary>
    private void OnEnable()
    {
        EasyMonetizer.OnRewardedVideoCompleted += RewardedVideoCompleted;
    }

    private void OnDisable()
    {
        EasyMonetizer.OnRewardedVideoCompleted -= RewardedVideoCompleted;
    }

    /// <summary>
    /// Unlocks whichever player is currently shown, whatever its PurchaseType.
    /// </summary>
    private void RewardedVideoCompleted()
    {
        Debug.Log("Rewarded video call back Received. You can give your rewards here !");
        PlayerPurchased();
    }

    /// <summary>
    /// InitializeAds sets CurrentScene here, and Start later reads it for
    /// AdsManager.SceneLoadEvent, so this must run before Start.
    /// </summary>
    private void Awake()
    {
        GameManager.Instance.InitializeGame();
        InitializeAds();
    }

    /// <summary>
    /// Function called when the user clicked the watch Ad button for the specific currency.
    /// </summary>
    public void ShowrewardedVideo()
    {
        // The button is hidden straight away. The unlock itself waits for the
        // OnRewardedVideoCompleted callback.
        EasyMonetizer.Instance.ShowRewardedVideoAd(0);
        SelectionUI.WatchAdButton.gameObject.SetActive(false);
    }

    private bool StartLoadNextScene;
    private Scenes CurrentScene;

    // Use this for initialization
    void Start()
    {
        // InitializeScene loads LockPlayers and InitializePlayers sizes the unlock list, and
        // GetPlayerInfo reads both, so it must come after them.
        InitializeScene();
        InitializePlayers();
        GetPlayerInfo();
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlayMusicLoop(SoundType.MenusMusic);
        }

        AdsManager.SceneLoadEvent(CurrentScene.ToString());
    }

    void InitializeAds()
    {
        CurrentScene = Scenes.PlayerSelection;
        AdType = GDKSettings.GetCurrentSceneAdType(CurrentScene);
        SequenceID = GDKSettings.GetCurrentSceneSequenceID(CurrentScene);
        EnableAd = GDKSettings.GetCurrentSceneAdStatus(CurrentScene);

        AdsManager.ShowAds(SequenceID, EnableAd, AdType, CurrentScene);
    }
    void InitializePlayers()
    {
        // Stores the player count in GDKSettings. The splash screen reads that count to size the
        // unlock list.
        GDKSettings.SetTotalPlayers(Players.Length);
        //Check if unlock count have items
        if (SaveData.Instance.isPlayerUnlocked.Count == 0)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if (i == 0)
                {
                    SaveData.Instance.isPlayerUnlocked.Add(true);
                }
                else
                {
                    SaveData.Instance.isPlayerUnlocked.Add(false);
                }
            }
        }
        else if (SaveData.Instance.isPlayerUnlocked.Count < Players.Length)
        {
            //Check if curently unlocked item count matches then balance items are being added
            for (int i = 0; i < Players.Length; i++)
            {
                if (i > SaveData.Instance.isPlayerUnlocked.Count - 1)
                {
                    SaveData.Instance.isPlayerUnlocked.Add(false);
                }
            }
        }
        GDK_SaveLoad.SaveProgress();
    }

    void InitializeScene()
    {
        UpdateCoinsAmount();

        FadeDuration = GDKSettings.GetFadeDuration();

        LockPlayers = GDKSettings.GetPlayerLockStatus();
    }

    /// <summary>
    /// Activates only the current player's model, fills the attribute bars, sets the lock and
    /// purchase UI, and then updates the navigation buttons. Every action that changes the
    /// selection or the unlock state calls it again.
    /// </summary>
    void GetPlayerInfo()
    {
        for (int i = 0; i < Players.Length; i++)
        {
            if (i == currentPlayer)
            {
                Players[i].PlayerObject.SetActive(true);
                SelectionUI.PlayerName.text = Players[i].PlayerName;
            }
            else if (i != currentPlayer)
            {
                Players[i].PlayerObject.SetActive(false);
            }
        }

        // When the counts differ, only an error is logged and the bars keep their previous fill
        // values.
        if (SelectionUI.AtrributeFillBars.Length != Players[currentPlayer].Attributes.Length)
        {
            Debug.LogError("Quanitity of UI attribute fillbars and Player # " + (currentPlayer + 1) + " atrributes do not match !");
        }
        else
        {
            for (int i = 0; i < SelectionUI.AtrributeFillBars.Length; i++)
            {
                if (i <= Players[currentPlayer].Attributes.Length)
                {
                    SelectionUI.AtrributeFillBars[i].fillAmount = Players[currentPlayer].Attributes[i] / 100f;
                }
            }
        }

        if (LockPlayers == false)
        {
            SelectionUI.PlayerInfoObject.SetActive(false);
            SelectionUI.WatchAdButton.gameObject.SetActive(false);
            SelectionUI.PurchaseButton.gameObject.SetActive(false);
            SelectionUI.PlayLevel.interactable = true;
        }
        else if (LockPlayers == true)
        {
            //If the below condition is true, it means that the current player is unlocked and has been purchased
            if (IsPlayerUnlocked())
            {
                SelectionUI.PlayerInfoObject.SetActive(false);
                SelectionUI.WatchAdButton.gameObject.SetActive(false);    //Hide the watch ad button for currency.
                SelectionUI.PurchaseButton.gameObject.SetActive(false);   //Hide the purchase button for coins
                SelectionUI.PlayLevel.interactable = true;
            }
            //If they are not purchased, check for the item type and enable the appropriate buttons
            else if (!IsPlayerUnlocked())
            {
                // A locked player shows its PlayerInfo text and cannot be played until it is
                // unlocked.
                SelectionUI.PlayerInfoObject.SetActive(true);
                SelectionUI.PlayerInfoText.text = Players[currentPlayer].PlayerInfo;

                SelectionUI.PlayLevel.interactable = false;
                switch (Players[currentPlayer].PurchaseType)
                {
                    // Level-locked players have no purchase option. They unlock only when
                    // IsPlayerUnlocked sees the required level reached.
                    case ItemPurchaseTypes.LevelBased:

                        SelectionUI.PurchaseButton.gameObject.SetActive(false);
                        break;
                    case ItemPurchaseTypes.VirtualItem:

                        // The watch-ad button is shown only when a rewarded video is ready.
                        // Otherwise it keeps its earlier state.
                        if (EasyMonetizer.Instance.IsRewardedVideoAvailable(0))
                        {
                            SelectionUI.WatchAdButton.gameObject.SetActive(true);
                        }
                        SelectionUI.PurchaseButton.gameObject.SetActive(true);
                        SelectionUI.PurchaseAmount.text = Players[currentPlayer].VirtualItemPrice.ToString();

                        break;
                    case ItemPurchaseTypes.CurrencyItem:
                        if (EasyMonetizer.Instance.IsRewardedVideoAvailable(0))
                        {
                            SelectionUI.WatchAdButton.gameObject.SetActive(true);
                        }
                        SelectionUI.PurchaseButton.gameObject.SetActive(true);
                        SelectionUI.PurchaseAmount.text = Players[currentPlayer].CurrencyItemPrice.ToString();
                        break;
                    default:
                        break;
                }
            }
        }

        SetSelectionButtonsState();
    }

    /// <summary>
    /// Level-based players are judged on the saved level alone, so their isPlayerUnlocked entry is
    /// never read. Coin and store players depend on the saved flag, and every other type counts as
    /// unlocked.
    /// </summary>
    bool IsPlayerUnlocked()
    {
        //First we check what is the current player selected as the gameobjects on the scene are always the currently selected player for the selection UI
        switch (Players[currentPlayer].PurchaseType) //We check for the purchase type to check what kind of item purchase defines this player to be unlocked or not
        {
            //Check if player is not to be unlocked by any purchase type. Return true as this player is free.
            case ItemPurchaseTypes.None:
                return true;
            //when the player has a condition to be unlocked based on the level reached condition.
            //and if so check if the condition is valid and return true if the condition is true.
            case ItemPurchaseTypes.LevelBased:
                if (SaveData.Instance.Level >= Players[currentPlayer].LevelRequired)
                {
                    return true;
                }
                return false;
            //when the player has a condition to be unlocked based on the purchase type virtualitem or currencyitem
            //Check if the player is already unlocked and return true if so
            case ItemPurchaseTypes.VirtualItem:
                return SaveData.Instance.isPlayerUnlocked[currentPlayer];
            case ItemPurchaseTypes.CurrencyItem:
                return SaveData.Instance.isPlayerUnlocked[currentPlayer];
            default:
                //For default, incase non of the the defines are meet, we simply return true as player is not defined to be locked, so we return true to prevent locking
                return true;
        }
    }

    /// <summary>
    /// SelectPrevious and SelectNext change currentPlayer without bounds checks and rely on these
    /// buttons being disabled at the ends of the array. With a single player both buttons are
    /// disabled.
    /// </summary>
    void SetSelectionButtonsState()
    {
        if (currentPlayer == 0)
        {
            SelectionUI.PreviousPlayer.interactable = false;
            SelectionUI.NextPlayer.interactable = Players.Length > 1;
        }
        else if (currentPlayer == Players.Length - 1)
        {
            SelectionUI.PreviousPlayer.interactable = true;
            SelectionUI.NextPlayer.interactable = false;
        }
        else
        {
            SelectionUI.PreviousPlayer.interactable = true;
            SelectionUI.NextPlayer.interactable = true;
        }
    }

    /// <summary>
    /// The coin path unlocks at once when Coins &gt;= price. For example, 500 coins and a price of
    /// 300 leave 200 coins. The store path only starts the purchase, and the unlock arrives later
    /// through PlayerPurchased. Saving and redrawing run in every case.
    /// </summary>
    public void PurchasePlayer()
    {
        switch (Players[currentPlayer].PurchaseType)
        {
            case ItemPurchaseTypes.VirtualItem:

                if (SaveData.Instance.Coins >= Players[currentPlayer].VirtualItemPrice)
                {
                    SaveData.Instance.Coins -= Players[currentPlayer].VirtualItemPrice;
                    SaveData.Instance.isPlayerUnlocked[currentPlayer] = true;

                    if (GameManager.Instance.IsSFXControllerAvailable())
                    {
                        GDK_SFXController.Instance.PlaySingleSFX(SoundType.VirtualItemPurchased);
                    }
                    NPBinding.UI.ShowAlertDialogWithSingleButton("Player Unlocked", " You have unlocked " + Players[currentPlayer].PlayerName + ".", "Ok", null);
                }
                else
                {
                    NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase Failed", " You need " + Players[currentPlayer].VirtualItemPrice.ToString() + " coins to buy this item.", "Ok", null);
                }
                break;
            case ItemPurchaseTypes.CurrencyItem:
                GDK_InAppController.Instance.BuyInAppProduct(Players[currentPlayer].CurrencyItemIndex);
                break;
            default:
                break;
        }
        GDK_SaveLoad.SaveProgress();
        UpdateCoinsAmount();
        GetPlayerInfo();
    }

    /// <summary>
    /// This function is called from In-app Module, as soon as the items are unlocked.
    /// During which this function update the player selection screen with unlocked states.
    /// </summary>
    public void PlayerPurchased()
    {
        // Sets the flag for whichever player is shown when the callback arrives.
        SaveData.Instance.isPlayerUnlocked[currentPlayer] = true;
        GDK_SaveLoad.SaveProgress();
        GetPlayerInfo();
    }

    void UpdateCoinsAmount()
    {
        SelectionUI.CoinsAmount.text = SaveData.Instance.Coins.ToString();
    }

    public void SelectPrevious()
    {
        ButtonPressed();
        currentPlayer--;
        GetPlayerInfo();
    }

    public void SelectNext()
    {
        ButtonPressed();
        currentPlayer++;
        GetPlayerInfo();
    }

    /// <summary>
    /// StartLoadNextScene is set on the first press and never cleared here, so repeated taps cannot
    /// start a second scene load.
    /// </summary>
    public void NextButton()
    {
        if (StartLoadNextScene == false)
        {
            ButtonPressed();
            StartLoadNextScene = true;
            // GameManager receives a one-based player number, so index 2 becomes 3.
            GameManager.Instance.CurrentPlayer = currentPlayer + 1;
            GameManager.Instance.SessionStartScene = CurrentScene;
            // With the loading screen on, the target scene is stored in
            // GameManager.NextSceneToLoad and the loading scene is loaded in its place.
            if (EnableLoadingScreen)
            {
                GameManager.Instance.NextSceneToLoad = NextScene;
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.LoadingScreen.ToString()).FadeOut(FadeDuration);
            }
            else
            {
                Fader.Instance.FadeIn(FadeDuration).LoadLevel(NextScene.ToString()).FadeOut(FadeDuration);
            }
        }
    }

    void ButtonPressed()
    {
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
        }
    }

    /// <summary>
    /// Uses the same StartLoadNextScene guard as NextButton, so once either button has started a
    /// load, both are ignored.
    /// </summary>
    public void BackButton()
    {
        if (StartLoadNextScene == false)
        {
            ButtonPressed();
            StartLoadNextScene = true;

            LoadPreviousScene();
        }
    }

    void LoadPreviousScene()
    {
        // Only level mode returns to the configured PreviousScene. Every other game mode goes to
        // the main menu.
        if (GameManager.Instance.CurrentGameMode.Equals(GameMode.LevelMode))
        {
            Fader.Instance.FadeIn(FadeDuration).LoadLevel(PreviousScene.ToString()).FadeOut(FadeDuration);
        }
        else
        {
            Fader.Instance.FadeIn(FadeDuration).LoadLevel(Scenes.MainMenu.ToString()).FadeOut(FadeDuration);
        }
    }

}
