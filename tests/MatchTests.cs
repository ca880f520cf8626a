// The match, its players, weapons, pick-ups, bots and network sync.
using RavenInteractive.EasyMonetizer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// The rifle goes to the first slot; choosing slot 1 makes it the weapon in hand, and
    /// Weapons[0] is returned.
    /// </summary>
    static WeaponMeta TakeRifle(PlayerManager player)
    {
        PickUp(player, "RiflePickUp");
        Host.Command("slot 1");
        return player.PlayerWeapon.Weapons[0];
    }

    /// <summary>
    /// Bots are told apart by BotName, "Bot 1" and "Bot 2" in the vsAI match. The result is null
    /// once that bot's object is inactive or gone.
    /// </summary>
    static BotAI Bot(int n)
    {
        return System.Array.Find(Object.FindObjectsOfType<BotAI>(), b => b.BotName == "Bot " + n);
    }

    [Fact]
    public void GamePlayStartsByConnectionAndMode()
    {
        Host.Start(gameModes.vsAI);
        // GamePlay loaded straight after the start, with no room, ends with the player-selection
        // lobby present after 0.04 seconds.
        SceneManager.LoadScene("GamePlay");
        Engine.Run(0.04f);
        Assert.NotNull(Find<GDK_PlayerSelection>());

        PlayerManager player = ToMatch();
        Assert.Equal("Soldier-1(Clone)", player.name);
        // The vsAI match has the local Soldier-1 clone, a player camera and no spectate camera,
        // with two bots.
        Assert.Null(Get<Transform>("SpectateCamera"));
        Assert.NotNull(Get<PlayerCamera>("MainCamera"));
        Assert.Equal(2, Object.FindObjectsOfType<BotAI>().Length);

        Engine.Reset();
        PhotonNetwork.Reset();
        // Both engine and network are reset before the TDM half, so the first half leaves no room
        // behind. With a rival the TDM mode object appears, yet no local PlayerManager is found
        // after one more frame.
        ToLobby(gameModes.TDM);
        Host.Click("Connect");
        RunUntil(() => PhotonNetwork.room != null, 0.1f);
        PhotonNetwork.AddRemotePlayer("Rival");
        RunUntil(() => Find<PUN_NetworkManager>(), 13f);
        Engine.Frame();
        Assert.NotNull(Get<Transform>("TDMMode"));
        Assert.Null(Find<PlayerManager>());
    }

    [Fact]
    public void OwnPlayerIsSetUpAndFollowsInput()
    {
        PlayerManager player = ToMatch();
        Transform body = player.transform;
        Assert.Equal("Player", player.tag);
        Assert.NotNull(Get<Text>("Kills"));
        // The own player shows the HUD kill text, while no WorldCanvas is active on it.
        Assert.Null(Get<Canvas>("WorldCanvas"));
        Assert.Same(body, Find<PlayerCamera>().PlayerObject);
        Assert.Same(body, Find<bl_IndicatorManager>().LocalPlayer);
        Assert.Same(body, Find<bl_MiniMap>().Target);
        Assert.False(player.GetComponent<bl_MiniMapItem>().enabled);
        Animator animator = player.GetComponent<Animator>();
        Transform aim = Find<PlayerCamera>().transform.GetChild(0);
        // The animator looks within 1 unit of the camera's first child.
        Assert.True(Vector3.Distance(animator.LookAtPosition, aim.position) < 1f);

        Host.Command("move 1 1");
        Engine.Run(0.5f);
        // Moving diagonally for 0.5 seconds must take the body past 1 on x and past 2 on z and set
        // the V parameter above 0.5.
        Assert.True(body.position.x > 1f && body.position.z > 2f);
        Assert.True(animator.GetFloat("V") > 0.5f);
        float z = body.position.z;
        Host.Command("move 0 1");
        Host.Command("sprint on");
        Engine.Run(0.5f);
        // With sprint, forward travel over 0.5 seconds must exceed 3.5 units, so above 7 units per
        // second.
        Assert.True(body.position.z - z > 3.5f);
        Host.Command("move 0 0");
        Host.Command("jump");
        Engine.Run(0.2f);
        // 0.2 seconds after the jump the body is above 0.3 while IsJumping already reads false.
        // After 1.5 seconds more it is back at exactly 0.
        Assert.True(body.position.y > 0.3f && animator.GetBool("IsJumping") == false);
        Engine.Run(1.5f);
        Assert.Equal(0f, body.position.y);
        body.position += Vector3.up * 2f;
        Engine.Frame();
        // Lifted 2 units, the body drops less than 0.02 in a single frame.
        Assert.True(body.position.y > 1.98f);
        for (int i = 0; i < 20; i++)
        {
            Host.Command("look 1 1");
        }
        Engine.Run(2f);
        // Twenty look commands end at a yaw of 100 degrees and a camera pitch of 330. Pitch 330 is
        // -30 degrees, which eulerAngles wraps into 0 to 360 as (-30 + 360) % 360.
        Assert.Equal(100f, body.rotation.eulerAngles.y, 0);
        Assert.Equal(330f, Find<PlayerCamera>().transform.rotation.eulerAngles.x, 0);

        GameObject rival = AddRival(10f, 0f);
        Assert.Equal("Rival", rival.GetComponent<PlayerManager>().PlayerName.text);
        // Only remote players show a minimap icon: the own player's item is disabled while the
        // rival's is enabled.
        Assert.True(rival.GetComponent<bl_MiniMapItem>().enabled);
    }

    [Fact]
    public void WeaponPickUpGoesToTheFirstEmptySlotWithItsAmmo()
    {
        PlayerManager player = ToMatch();
        InventoryItem rifle = Get<InventoryItem>("RiflePickUp");
        // The rifle pick-up holds from 30 to 89 rounds.
        Assert.InRange(rifle.ItemAmount, 30, 89);
        player.transform.position = rifle.transform.position;
        Engine.Frame();
        Assert.Equal("Pick Up : Rifle", Screen("InventoryMessage"));
        player.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.Equal("", Screen("InventoryMessage"));
        int ammo = rifle.ItemAmount;
        PickUp(player, "RiflePickUp");
        InventorySlot[] slots = player.PlayerInventory.InventorySlots;
        Assert.Equal(1, slots[0].ItemSlot.Weapon.WeaponID);
        Assert.Equal(ammo, slots[0].ItemSlot.Weapon.AmmoAmount);
        // The pick-up object is destroyed once taken, so it converts to false.
        Assert.False(rifle);
    }

    [Fact]
    public void PickUpOfAHeldCategoryAddsAmmoAndHealingIsClamped()
    {
        PlayerManager player = ToMatch();
        // Copies are cloned from the scene's pick-ups. The two snipers come from the pistol
        // pick-up at x = 6 * i - 3, so at -3 and 3 with z -3, and get the Sniper category.
        InventoryItem second = Object.Instantiate(Get<InventoryItem>("RiflePickUp"), new Vector3(0f, 0f, -3f), Quaternion.identity);
        second.name = "SecondRifle";
        InventoryItem[] snipers = new InventoryItem[2];
        for (int i = 0; i < 2; i++)
        {
            snipers[i] = Object.Instantiate(Get<InventoryItem>("PistolPickUp"), new Vector3(6f * i - 3f, 0f, -3f), Quaternion.identity);
            snipers[i].name = "Sniper" + i;
            snipers[i].ItemCategory = WeaponMeta.WeaponCategories.Sniper;
        }
        Engine.Frame();
        int ammo = Get<InventoryItem>("RiflePickUp").ItemAmount + second.ItemAmount;
        PickUp(player, "RiflePickUp");
        PickUp(player, "SecondRifle");
        InventorySlot[] slots = player.PlayerInventory.InventorySlots;
        // The second rifle adds its rounds to slot 0 instead of filling slot 1. For example, 40
        // and 55 give 95 in slot 0, and slot 1 stays empty.
        Assert.Equal(ammo, slots[0].ItemSlot.Weapon.AmmoAmount);
        Assert.Null(slots[1].ItemSlot.Weapon);

        PickUp(player, "PistolPickUp");
        PickUp(player, "Sniper0");
        PickUp(player, "Sniper1");
        // After the pistol and the first sniper, the second sniper pick-up is left in the world.
        Assert.True(snipers[1]);

        player.PlayerHealth.CurrentHealth = 90f;
        PickUp(player, "HealthPickUp");
        // Health at 90 plus the health pick-up stops at 100.
        Assert.Equal(100f, player.PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void FiringSpendsARoundDamagesTheBotAndShowsEffects()
    {
        PlayerManager player = ToMatch();
        WeaponMeta rifle = TakeRifle(player);
        Animator animator = player.GetComponent<Animator>();
        Assert.True(rifle.gameObject.activeSelf);
        Assert.Equal(1, animator.GetInteger("WeaponID"));
        Host.Command("fire 0.1");
        // A 0.1 second burst fires one round: the clip drops from 30 to 29, the label reads
        // reserve/29, and Bot 1 falls from 100 to 75.
        Assert.Equal(29, rifle.CurrentAmmo);
        Assert.Equal(rifle.AmmoAmount + "/29", Screen("Ammo1"));
        Assert.Equal(75f, Bot(1).Health);
        Assert.Equal(1, rifle.MuzzleFlash.PlayCount);
        Assert.Contains(rifle.WeaponFire, player.GetComponent<AudioSource>().PlayedClips);
        Assert.Contains("Fire", animator.Triggers);
        Host.Command("fire 1");
        // A full second of firing leaves 19 to 21 rounds, so about 8 to 10 more shots.
        Assert.InRange(rifle.CurrentAmmo, 19, 21);
        Host.Command("slot 2");
        // Switching to the empty slot 2 hides the rifle and clears hasWeapon.
        Assert.False(rifle.gameObject.activeSelf);
        Assert.False(animator.GetBool("hasWeapon"));
    }

    [Fact]
    public void HittingAnOnlineEnemySendsDamageAndFlashesTheCrosshair()
    {
        PlayerManager player = ToMatch();
        // The rival stands at x 0.4, z 6, and one round takes it from 100 to 75 while the
        // crosshair plays Hit.
        GameObject rival = AddRival(0.4f, 6f);
        TakeRifle(player);
        Host.Command("fire 0.1");
        Assert.Equal(75f, rival.GetComponent<PlayerHealth>().CurrentHealth);
        Assert.Contains("Hit", player.PlayerWeapon.CrosshairHit.Triggers);
    }

    [Fact]
    public void EmptyClipReloadsFromAmmoAndNoAmmoClicksEmpty()
    {
        PlayerManager player = ToMatch();
        WeaponMeta rifle = TakeRifle(player);
        Animator animator = player.GetComponent<Animator>();
        rifle.CurrentAmmo = 0;
        rifle.AmmoAmount = 40;
        Host.Command("fire 0.1");
        Assert.True(rifle.isReloading && animator.GetBool("IsReloading"));
        Engine.Run(1.5f);
        Assert.False(rifle.isReloading || animator.GetBool("IsReloading"));
        Assert.Equal(30, rifle.CurrentAmmo);
        // A reload from 40 in reserve fills the clip to 30 and leaves 40 - 30 = 10. While
        // reloading, both the weapon flag and the animator flag are set.
        Assert.Equal(10, rifle.AmmoAmount);

        rifle.CurrentAmmo = 0;
        rifle.AmmoAmount = 0;
        Host.Command("fire 0.1");
        Assert.False(rifle.isReloading);
        // With no reserve the weapon plays the empty-clip sound and does not reload.
        Assert.Contains(rifle.EmptyClip, player.GetComponent<AudioSource>().PlayedClips);

        rifle.CurrentAmmo = 5;
        rifle.InfiniteAmmo = true;
        Engine.Run(0.3f);
        Host.Command("fire 0.1");
        // With infinite ammo the clip stays at 5 and the label shows the infinity sign.
        Assert.Equal(5, rifle.CurrentAmmo);
        Assert.Equal("∞", Screen("Ammo1"));
    }

    [Fact]
    public void OnlineDamageMovesBarsShowsIndicatorAndDeathRemovesTheOwner()
    {
        PlayerManager player = ToMatch();
        GameObject rival = AddRival(10f, 0f);
        string attacker = rival.GetComponent<PhotonView>().ownerId.ToString();
        PlayerHealth health = player.PlayerHealth;
        player.PhotonView.RPC("ReceiveDamage", PhotonTargets.All, 40f, attacker);
        // 40 damage leaves 60: the slider reads 60, and the fill's green channel reads 0.6 to 3
        // places.
        Assert.Equal(60f, health.LocalHealthSlider.value);
        Assert.Equal(0.6f, health.LocalHealthFill.color.g, 3);
        bl_IndicatorManager indicator = player.GetComponentInChildren<bl_IndicatorManager>();
        Assert.Same(rival.transform, indicator.Attacker);
        // The rival placed at x 10 shows in the indicator at 90 degrees.
        Assert.Equal(90f, indicator.Angle, 0);
        player.PhotonView.RPC("ReceiveDamage", PhotonTargets.All, 60f, attacker);
        Assert.Contains("Death", player.GetComponent<Animator>().Triggers);
        Assert.Equal(1, rival.GetComponent<PlayerManager>().KillCount);
        // The second 60 damage brings health to 0. The death trigger fires and the rival is
        // credited one kill. After 2.1 seconds the lose text and ad are shown, the room is left
        // and the player object is destroyed.
        Engine.Run(2.1f);
        Assert.Equal("YOU LOSE", Screen("LoseText"));
        Assert.Contains("Interstitial 2", EasyMonetizer.Instance.Shown);
        Assert.Null(PhotonNetwork.room);
        Assert.False(player);
    }

    [Fact]
    public void BotsHuntThePlayerAndTheLastBotsDeathWinsTheMatch()
    {
        PlayerManager player = ToMatch();
        // Bot 1 has 5 seconds to start attacking the player and 5 more to do damage, after which
        // the indicator points at that bot.
        RunUntil(() => Bot(1).AIState == BotAI.AIStates.Attacking, 5f);
        Assert.Same(player.transform, Bot(1).Target);
        RunUntil(() => player.PlayerHealth.CurrentHealth < 100f, 5f);
        Assert.Same(Bot(1).gameObject, player.GetComponentInChildren<bl_IndicatorManager>().Attacker.gameObject);
        BotAI first = Bot(1);
        first.ApplyDamage(100f, true);
        Assert.Equal(BotAI.AIStates.Dead, first.AIState);
        Assert.Equal("You killed <color=#bf2424>Bot 1(Bot)</color>", player.KillLog.text);
        // No win while Bot 2 is alive. Killing it brings the kill count to 2 and shows the win
        // text. The first bot's object is gone 3.1 seconds later.
        Assert.Null(Screen("WinText"));
        Bot(2).ApplyDamage(100f, true);
        Assert.Equal("2", player.PlayerKills.text);
        Assert.Equal("YOU WIN", Screen("WinText"));
        Engine.Run(3.1f);
        Assert.False(first);
    }

    [Fact]
    public void BotStatesFollowTargetRangeHitsAndDeathWithoutCredit()
    {
        PlayerManager player = ToMatch();
        BotAI bot = Bot(1);
        RunUntil(() => bot.AIState == BotAI.AIStates.Attacking, 5f);
        player.transform.position = new Vector3(0f, 0f, -40f);
        Engine.Run(0.1f);
        // With the player moved 40 units back, the bot goes from attacking to chasing within 0.1
        // seconds.
        Assert.Equal(BotAI.AIStates.Chasing, bot.AIState);
        bot.ApplyDamage(30f, true);
        Assert.Equal(70f, bot.GetComponentInChildren<Slider>().value);
        Assert.Contains("Hit", bot.GetComponent<Animator>().Triggers);
        // Damage passed with false kills the bot but credits no kill. Once the player object is
        // destroyed, the other bot falls back to idle.
        bot.ApplyDamage(100f, false);
        Assert.Equal(BotAI.AIStates.Dead, bot.AIState);
        Assert.Equal(0, player.KillCount);
        Object.Destroy(player.gameObject);
        Engine.Run(0.1f);
        Assert.Equal(BotAI.AIStates.Idle, Bot(2).AIState);
    }

    [Fact]
    public void MatchKeepsPlayersAndKillFeedAndWinsWhenTheLastRivalLeaves()
    {
        PlayerManager player = ToMatch();
        PUN_NetworkManager match = PUN_NetworkManager.Instance;
        // TotalPlayers counts only others: "0" when alone and "1" with the rival, while
        // PlayersData holds both.
        Assert.Equal("0", match.TotalPlayers.text);
        PhotonPlayer rival = AddRival(10f, 0f).GetComponent<PhotonView>().owner;
        Assert.Equal("1", match.TotalPlayers.text);
        Assert.Equal(2, match.PlayersData.Count);
        match.IncreaseKillsOffline("1", "Bot 9");
        Assert.Contains("BOT 9</COLOR> KILLED BY", match.GameLog.text);
        // A kill credited to player "1" shows in the log with the victim's name upper-cased and
        // raises the own kill label to 1. The log is empty again 3.1 seconds later.
        Assert.Equal("1", player.PlayerKills.text);
        Engine.Run(3.1f);
        Assert.Equal("", match.GameLog.text);
        PhotonNetwork.RemoveRemotePlayer(rival);
        // The last rival leaving wins the match: it logs the departure, pays 2000 coins into saved
        // progress and shows the ad. Leave then returns to the main menu and disconnects.
        Assert.Contains("RIVAL</COLOR> LEFT THE BATTLE", match.GameLog.text);
        Assert.Equal("0", match.TotalPlayers.text);
        Assert.Equal("YOU WIN", Screen("WinText"));
        Assert.Equal(2000, GDK_SaveLoad.LoadProgress().Coins);
        Assert.Contains("Interstitial 2", EasyMonetizer.Instance.Shown);
        Host.Command("click Leave");
        Assert.Equal("Main menu", Screen("Scene"));
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void RemotePlayerKilledByOwnerLosesItsMinimapIcon()
    {
        PlayerManager player = ToMatch();
        GameObject rival = AddRival(10f, 0f);
        GameObject icon = rival.GetComponent<bl_MiniMapItem>().Icon;
        // Damage credited to "1", the own player, kills the rival. Its minimap icon is destroyed
        // within 2.1 seconds and the match is won.
        rival.GetComponent<PhotonView>().RPC("ReceiveDamage", PhotonTargets.All, 100f, "1");
        Assert.Equal("You killed <color=#bf2424>Rival</color>", player.KillLog.text);
        Engine.Run(2.1f);
        Assert.False(icon);
        Assert.Equal("YOU WIN", Screen("WinText"));
    }

    [Fact]
    public void ALoserGetsNoWinAndAWinIsPaidOnce()
    {
        PlayerManager player = ToMatch();
        GameObject rival = AddRival(10f, 0f);
        player.PhotonView.RPC("ReceiveDamage", PhotonTargets.All, 100f, rival.GetComponent<PhotonView>().ownerId.ToString());
        Engine.Run(2.1f);
        Assert.Equal("YOU LOSE", Screen("LoseText"));
        Assert.Null(Screen("WinText"));
        // A lost match pays nothing.
        Assert.Equal(0, GDK_SaveLoad.LoadProgress().Coins);

        // The save folder is set only in the constructor, so progress carries into this half.
        // Killing the rival wins, and its leaving afterwards still leaves 2000 coins in total, not
        // 4000.
        Engine.Reset();
        PhotonNetwork.Reset();
        ToMatch();
        PhotonView killed = AddRival(10f, 0f).GetComponent<PhotonView>();
        killed.RPC("ReceiveDamage", PhotonTargets.All, 100f, "1");
        Engine.Run(2.1f);
        PhotonNetwork.RemoveRemotePlayer(killed.owner);
        Assert.Equal(2000, GDK_SaveLoad.LoadProgress().Coins);
    }

    [Fact]
    public void OwnersHealthWeaponAndLookAreAppliedOnARemoteCopy()
    {
        PlayerManager player = ToMatch();
        TakeRifle(player);
        player.PlayerHealth.CurrentHealth = 70f;
        Engine.Frame();
        GameObject copy = AddRival(10f, 0f);
        // The copy is fed what the own player's view sent, so it applies the owner's state. 0.04
        // seconds later it shows health 70 and holds the rifle from the first slot, active.
        copy.GetComponent<PhotonView>().Incoming = player.PhotonView.Sent;
        Engine.Run(0.04f);
        Assert.Equal(70f, copy.GetComponent<PlayerHealth>().WorldHealthSlider.value);
        PlayerWeapon weapon = copy.GetComponent<PlayerWeapon>();
        Assert.Same(weapon.Weapons[0], weapon.CurrentWeapon);
        Assert.True(weapon.Weapons[0].gameObject.activeSelf);
        Vector3 look = (Vector3)player.PhotonView.Sent[2];
        // Item 2 of the sent data is a look vector, and the copy's animator looks within 0.01 of
        // that vector times 0.16.
        Assert.True(Vector3.Distance(copy.GetComponent<Animator>().LookAtPosition, look * 0.16f) < 0.01f);
    }
}
