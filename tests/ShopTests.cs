// The splash screen, player selection, the shop and the in-app controller.
using System.Reflection;
using RavenInteractive.EasyMonetizer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the splash screen, the lobby's player selection and shop, and the in-app controller, then
/// checks what a player would see and hear along with what was saved. Most tests start in the
/// lobby, click buttons by name, and read progress back through GDK_SaveLoad.LoadProgress, so each
/// purchase is shown to be persisted and not only held in SaveData.Instance. Sounds are checked
/// through the SFX controller's played clips, and alerts through the last title and message shown
/// by NPBinding.UI.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Name of the most recently played sound effect.
    /// </summary>
    static string LastSound()
    {
        // The always-true predicate makes FindLast return the last clip in the list.
        return GDK_SFXController.Instance.Source.PlayedClips.FindLast(c => true).name;
    }

    [Fact]
    public void SplashPadsUnlockListPlaysSoundAndFadesIntoNextScene()
    {
        // Two unlock flags are saved, but the total is then set to three players, so the splash
        // screen has to pad the list to three, with the added entry locked.
        SaveData.Instance.isPlayerUnlocked.AddRange(new[] { true, true });
        GDK_SaveLoad.SaveProgress();
        GDKSettings.SetTotalPlayers(3);
        Host.Start(gameModes.vsAI);
        Engine.Frame();
        Assert.Equal(new[] { true, true, false }, GDK_SaveLoad.LoadProgress().isPlayerUnlocked);
        Assert.Equal("GameSplash", LastSound());
        // After 1.9 s the fade has not started; by 2.3 s it is past half, yet player selection
        // only appears within the next 0.3 s.
        Engine.Run(1.9f);
        Assert.Equal(0f, Fader.Instance.Alpha);
        Engine.Run(0.4f);
        Assert.True(Fader.Instance.Alpha > 0.5f);
        Assert.Null(Find<GDK_PlayerSelection>());
        RunUntil(() => Find<GDK_PlayerSelection>(), 0.3f);
    }

    [Fact]
    public void BrowsingShowsOnePlayerWithItsBarsAndEndButtons()
    {
        ToLobby();
        Assert.Equal("Soldier 1", Screen("PlayerName"));
        Assert.Equal("0", Screen("Coins"));
        Assert.False(Get<Button>("Previous").interactable);
        Host.Click("Next");
        Assert.Equal("Soldier 2", Screen("PlayerName"));
        // Compared to three decimal places, since fillAmount is a float.
        Assert.Equal(0.75f, Get<Image>("Speed").fillAmount, 3);
        // Only the player currently on show has its object in the scene.
        Assert.Null(Get<Transform>("Soldier 1"));
        Assert.NotNull(Get<Transform>("Soldier 2"));
        Host.Click("Next");
        Host.Click("Next");
        Assert.Equal("Soldier 4", Screen("PlayerName"));
        Assert.False(Get<Button>("Next").interactable);
        Assert.True(Get<Button>("Previous").interactable);
        AudioSource music = GDK_SFXController.Instance.Source;
        Assert.True(music.loop && music.isPlaying && music.clip.name == "MenusMusic");
        Assert.Contains("Interstitial 1", EasyMonetizer.Instance.Requested);
        Assert.Contains("Interstitial 1", EasyMonetizer.Instance.Shown);

        // Reloading the lobby with a single player checks that Next stays disabled when the first
        // player is also the last.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
        Engine.Frame();
        Build.Set(Find<GDK_PlayerSelection>(), "Players", new[] { new GDK_PlayerSelection.PlayerAttributes { PlayerName = "Solo", PlayerObject = new GameObject("Solo"), Attributes = new[] { 50, 50, 50 } } });
        Engine.Frame();
        Assert.False(Get<Button>("Next").interactable);
    }

    [Fact]
    public void CoinPurchaseUnlocksTheLockedPlayer()
    {
        ToLobby();
        // With a price of 500, 600 coins leave 100, which is checked both in the reloaded save and
        // on screen.
        SaveData.Instance.Coins = 600;
        Host.Click("Next");
        Assert.Equal("Buy with coins.", Screen("PlayerInfoText"));
        Assert.Equal("500", Screen("Price"));
        Assert.False(Get<Button>("Connect").interactable);
        Host.Click("Buy");
        Assert.Equal(100, GDK_SaveLoad.LoadProgress().Coins);
        Assert.True(GDK_SaveLoad.LoadProgress().isPlayerUnlocked[1]);
        Assert.Equal("100", Screen("Coins"));
        Assert.Equal("Player Unlocked", NPBinding.UI.LastAlertTitle);
        Assert.Equal("VirtualItemPurchased", LastSound());
        Assert.True(Get<Button>("Connect").interactable);
        // Once the player is unlocked, the Buy button and the info text are removed rather than
        // disabled.
        Assert.Null(Get<Button>("Buy"));
        Assert.Null(Get<Text>("PlayerInfoText"));
    }

    [Fact]
    public void TooFewCoinsChangeNothingAndTheAlertNamesThePrice()
    {
        ToLobby();
        // 499 is one coin below the price, so the purchase must leave the coins and the lock
        // unchanged.
        SaveData.Instance.Coins = 499;
        Host.Click("Next");
        Host.Click("Buy");
        Assert.Equal(499, SaveData.Instance.Coins);
        Assert.False(SaveData.Instance.isPlayerUnlocked[1]);
        Assert.Contains("500 coins", NPBinding.UI.LastAlertMessage);
        Assert.False(Get<Button>("Connect").interactable);
    }

    [Fact]
    public void LevelPlayerUnlocksAtItsLevelAndLockingOffLetsAllPlay()
    {
        ToLobby();
        // The fourth soldier needs level 5, and level 4 is one short.
        SaveData.Instance.Level = 4;
        for (int i = 0; i < 3; i++)
        {
            Host.Click("Next");
        }
        Assert.Equal("Reach level 5.", Screen("PlayerInfoText"));
        Assert.Null(Get<Button>("Buy"));
        Assert.False(Get<Button>("Connect").interactable);
        SaveData.Instance.Level = 5;
        // Raising the level does not refresh the page, so the test steps away and back to show the
        // player again.
        Host.Click("Previous");
        Host.Click("Next");
        Assert.True(Get<Button>("Connect").interactable);

        // With locking turned off, a fresh lobby shows the second player as playable with no Buy
        // button.
        GDKSettings.LockPlayers = false;
        ToLobby();
        Host.Click("Next");
        Assert.True(Get<Button>("Connect").interactable);
        Assert.Null(Get<Button>("Buy"));
    }

    [Fact]
    public void RealMoneyPurchaseUnlocksOnlyWhenPaid()
    {
        ToLobby();
        Host.Click("Next");
        Host.Click("Next");
        // The third soldier is a real-money product, so a Buy before the product is marked paid
        // has to fail and leave it locked.
        Host.Click("Buy");
        Assert.Equal("Purchase Failed", NPBinding.UI.LastAlertTitle);
        Assert.False(SaveData.Instance.isPlayerUnlocked[2]);
        Assert.False(Get<Button>("Connect").interactable);
        NPBinding.Billing.MarkProductPaid("unlock_soldier_3");
        Host.Click("Buy");
        Assert.True(GDK_SaveLoad.LoadProgress().isPlayerUnlocked[2]);
        Assert.True(Get<Button>("Connect").interactable);
    }

    [Fact]
    public void WatchingARewardedVideoUnlocksThePlayerShown()
    {
        ToLobby();
        Host.Click("Next");
        // The WatchAd button only appears once a rewarded video is available, and only after the
        // player is shown again.
        Assert.Null(Get<Button>("WatchAd"));
        EasyMonetizer.Instance.SetRewardedVideoAvailable(0, true);
        Host.Click("Previous");
        Host.Click("Next");
        Host.Click("WatchAd");
        Assert.True(GDK_SaveLoad.LoadProgress().isPlayerUnlocked[1]);
        Assert.True(Get<Button>("Connect").interactable);
        Assert.Null(Get<Button>("WatchAd"));
    }

    [Fact]
    public void NextButtonStoresThePlayerAndStartsOneLoadOnly()
    {
        ToLobby();
        Host.Click("Next");
        // Play and Back are clicked straight after each other; only the Play load should take
        // effect.
        Host.Click("Play");
        Host.Click("Back");
        // The second soldier is stored as player 2.
        Assert.Equal(2, GameManager.Instance.CurrentPlayer);
        RunUntil(() => Find<PUN_NetworkManager>(), 1f);
        Engine.Run(1f);
        // No further scene has loaded a second after the network manager appeared, so Back did not
        // start a load of its own.
        Assert.Null(Screen("Scene"));
    }

    [Fact]
    public void BackButtonGoesToPreviousSceneInLevelModeElseToMainMenu()
    {
        ToLobby();
        Host.Click("Back");
        RunUntil(() => Screen("Scene") == "Main menu", 1f);

        UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
        Engine.Frame();
        // In level mode, Back goes to the stored previous scene instead of the main menu.
        GameManager.Instance.CurrentGameMode = GameMode.LevelMode;
        Build.Set(Find<GDK_PlayerSelection>(), "PreviousScene", Scenes.LoadingScreen);
        Host.Click("Back");
        RunUntil(() => Screen("Scene") == "Loading screen", 1f);
    }

    [Fact]
    public void InAppControllerHandsOnPaidProductsRestoresAndAlerts()
    {
        ToLobby();
        GDK_InAppController controller = GDK_InAppController.Instance;
        // Reads the private request flag by reflection to confirm the product list was fetched
        // before any purchase is tried.
        Assert.True((bool)typeof(GDK_InAppController).GetField("m_productRequestFinished", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller));
        controller.RestorePurchases();
        Assert.Equal("You have not purchased any items.", NPBinding.UI.LastAlertMessage);
        NPBinding.Billing.MarkProductPaid("coins_1000");
        NPBinding.Billing.MarkProductPaid("remove_ads");
        // Index 0 is taken to be coins_1000 and index 1 remove_ads, as the checks that follow
        // expect.
        controller.BuyInAppProduct(0);
        Assert.Equal(1000, GDK_SaveLoad.LoadProgress().Coins);
        controller.BuyInAppProduct(1);
        Assert.True(GDK_SaveLoad.LoadProgress().AdsRemoved);
        // With ads removed, asking for an interstitial must not even request it.
        AdsManager.ShowAdvertisement(2, "GamePlay");
        Assert.DoesNotContain("Interstitial 2", EasyMonetizer.Instance.Requested);
        Assert.Equal("CurrencyItemPurchase", LastSound());
        GameObject duplicate = new GameObject("Duplicate");
        duplicate.AddComponent<GDK_InAppController>();
        // A destroyed Unity object compares as false, so the duplicate controller removed itself
        // and the original instance was kept.
        Assert.False(duplicate);
        Assert.Same(controller, GDK_InAppController.Instance);
        controller.PurchaseAlertMessage("Thanks");
        Assert.Equal("Item Purchased", NPBinding.UI.LastAlertTitle);
    }
}
