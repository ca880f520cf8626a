// The example's scenes and prefabs: what Unity's scene and prefab files would hold, with only what the scripts use.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static class GameScenes
{
    /// <summary>
    /// Scenes and prefabs are registered by name as builder callbacks. The scene names match the
    /// Scenes values that scripts load by ToString, such as "SplashScreen" and "GamePlay".
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("SplashScreen", SplashScreen);
        Engine.RegisterScene("Lobby", Lobby);
        Engine.RegisterScene("GamePlay", GamePlay);
        // Their scripts are not part of this code: each shows only its name.
        Engine.RegisterScene("MainMenu", () => Label(Make("Canvas"), "Scene").text = "Main menu");
        Engine.RegisterScene("LoadingScreen", () => Label(Make("Canvas"), "Scene").text = "Loading screen");
        // Registers four soldier prefabs, "Players/Soldier-1" to "Players/Soldier-4".
        for (int n = 1; n <= 4; n++)
        {
            // The for variable is shared across iterations, so a lambda capturing n would see 5
            // after the loop; this per-iteration copy gives each prefab its own id.
            int id = n;
            Engine.RegisterPrefab("Players/Soldier-" + id, () => Soldier(id));
        }
        Engine.RegisterPrefab("Bot", Bot);
    }

    static void SplashScreen()
    {
        // NextScene and WaitTime are set through Set because the splash script keeps them as
        // non-public serialized fields.
        GDK_SplashScreen splash = Make("SplashScreen").AddComponent<GDK_SplashScreen>();
        Set(splash, "NextScene", Scenes.Lobby);
        Set(splash, "WaitTime", 2f);

        GDK_SFXController sfx = Make("SFXController").AddComponent<GDK_SFXController>();
        sfx.Source = sfx.gameObject.AddComponent<AudioSource>();
        // The array has one clip per SoundType value, and each clip is named after the value at
        // its index. GDK_SFXController indexes Clips by (int)sound, so index 2 holds the clip
        // named "ButtonPressed".
        sfx.Clips = new AudioClip[5];
        for (int i = 0; i < sfx.Clips.Length; i++)
        {
            sfx.Clips[i] = Asset<AudioClip>(((SoundType)i).ToString());
        }

        GDK_StoreManager store = Make("StoreManager").AddComponent<GDK_StoreManager>();
        // "coins_1000" matches the consumable billing product declared in Host.Start, so buying it
        // credits 1000 coins through CurrencyItemPurchased.
        store.CoinPacks = new List<GDK_StoreManager.CoinPack> { new GDK_StoreManager.CoinPack { ItemID = "coins_1000", Coins = 1000 } };

        GDK_InAppController inApp = Make("InAppController").AddComponent<GDK_InAppController>();
        // These ids match the non-consumable billing products in Host.Start. PlayerUnlocked(2) is
        // called with the index of "Soldier 3", the third entry of the Lobby's Players array,
        // which is also its CurrencyItemIndex.
        Set(inApp, "NonConsumeableItems", new List<GDK_InAppController.NonConsumeableItem>
        {
            Product("remove_ads", inApp.AdsRemoved),
            Product("unlock_soldier_3", () => inApp.PlayerUnlocked(2)),
        });
    }

    /// <summary>
    /// Wraps a plain callback in a new UnityEvent, so each product gets its own event with one
    /// listener.
    /// </summary>
    static GDK_InAppController.NonConsumeableItem Product(string id, UnityAction callback)
    {
        GDK_InAppController.NonConsumeableItem item = new GDK_InAppController.NonConsumeableItem(id);
        item.NonConsumeableItemPurchaseCallback = new UnityEvent();
        item.NonConsumeableItemPurchaseCallback.AddListener(callback);
        return item;
    }

    /// <summary>
    /// Builds the lobby's UI on one canvas and wires each button to a method on the player
    /// selection or connection manager. These buttons are created active and interactable.
    /// </summary>
    static void Lobby()
    {
        GameObject canvas = Make("Canvas");
        GDK_PlayerSelection selection = Make("PlayerSelection").AddComponent<GDK_PlayerSelection>();
        PUN_ConnectionManager connection = Make("ConnectionManager").AddComponent<PUN_ConnectionManager>();
        GameObject info = Make("PlayerInfo", canvas);
        // Selection_UI stores the watch-ad control as a GameObject, not as a Button.
        GameObject watchAd = Button(canvas, "WatchAd", selection.ShowrewardedVideo).gameObject;
        // The price label becomes a child of the Buy button, so it is found under that button
        // rather than directly on the canvas.
        Button buy = Button(canvas, "Buy", selection.PurchasePlayer);
        GameObject bars = Make("AttributeBars", canvas);
        // The three fill bars are always ordered Speed, Armor, Power, matching the three numbers
        // in each player's Attributes. Host.Screen prints only images whose parent is named
        // "AttributeBars".
        Set(selection, "SelectionUI", new GDK_PlayerSelection.Selection_UI
        {
            PlayerName = Label(canvas, "PlayerName"),
            PlayerInfoObject = info,
            PlayerInfoText = Label(info, "PlayerInfoText"),
            CoinsAmount = Label(canvas, "Coins"),
            PurchaseButton = buy,
            PurchaseAmount = Label(buy.gameObject, "Price"),
            WatchAdButton = watchAd,
            AtrributeFillBars = new[] { Add<Image>(bars, "Speed"), Add<Image>(bars, "Armor"), Add<Image>(bars, "Power") },
            PlayLevel = Button(canvas, "Connect", connection.ConnectToServer),
            NextPlayer = Button(canvas, "Next", selection.SelectNext),
            PreviousPlayer = Button(canvas, "Previous", selection.SelectPrevious),
        });
        Set(selection, "PreviousScene", Scenes.MainMenu);
        Set(selection, "NextScene", Scenes.GamePlay);
        // The four players cover each purchase type: Soldier 1 is free, Soldier 2 costs 500 coins,
        // Soldier 3 is a 0.99 store item, and Soldier 4 needs level 5. Each PlayerObject is a
        // separate root object.
        Set(selection, "Players", new[]
        {
            Player("Soldier 1", "", ItemPurchaseTypes.None, 80, 40, 60),
            new GDK_PlayerSelection.PlayerAttributes { PlayerName = "Soldier 2", PlayerObject = Make("Soldier 2"), PlayerInfo = "Buy with coins.", PurchaseType = ItemPurchaseTypes.VirtualItem, VirtualItemPrice = 500, Attributes = new[] { 75, 60, 50 } },
            new GDK_PlayerSelection.PlayerAttributes { PlayerName = "Soldier 3", PlayerObject = Make("Soldier 3"), PlayerInfo = "Buy in the store.", PurchaseType = ItemPurchaseTypes.CurrencyItem, CurrencyItemPrice = 0.99f, CurrencyItemIndex = 2, Attributes = new[] { 90, 80, 70 } },
            new GDK_PlayerSelection.PlayerAttributes { PlayerName = "Soldier 4", PlayerObject = Make("Soldier 4"), PlayerInfo = "Reach level 5.", PurchaseType = ItemPurchaseTypes.LevelBased, LevelRequired = 5, Attributes = new[] { 60, 90, 80 } },
        });
        // GDK_InAppController.Instance is read when the button is clicked, not when the lobby is
        // built.
        Button(canvas, "Restore", () => GDK_InAppController.Instance.RestorePurchases());
        Button(canvas, "Back", selection.BackButton);
        Button(canvas, "Play", selection.NextButton);

        // The connection status panel holds the animator, icon, text and Abort button. StatusIcons
        // are ordered Working, Failed, Complete.
        GameObject status = Make("ConnectionStatus", canvas);
        connection.ConnectionStatus = status;
        connection.ConnectionStatusAnim = status.AddComponent<Animator>();
        connection.ConnectionStatusIcon = Add<Image>(status, "StatusIcon");
        connection.ConnectionStatusText = Label(status, "StatusText");
        connection.StatusIcons = new[] { Asset<Sprite>("Working"), Asset<Sprite>("Failed"), Asset<Sprite>("Complete") };
        Button(status, "Abort", connection.AbortConnection);
    }

    /// <summary>
    /// Builds a player with no prices or level requirement. The params array becomes Attributes
    /// directly, so Soldier 1 gets {80, 40, 60}.
    /// </summary>
    static GDK_PlayerSelection.PlayerAttributes Player(string name, string info, ItemPurchaseTypes type, params int[] attributes)
    {
        return new GDK_PlayerSelection.PlayerAttributes { PlayerName = name, PlayerObject = Make(name), PlayerInfo = info, PurchaseType = type, Attributes = attributes };
    }

    /// <summary>
    /// Builds the match scene with the network manager, a spectate camera 10 units up, and a main
    /// camera. The main camera starts inactive and carries the "MainCamera" tag, a Camera and a
    /// PlayerCamera.
    /// </summary>
    static void GamePlay()
    {
        PUN_NetworkManager manager = Make("NetworkManager").AddComponent<PUN_NetworkManager>();
        Make("SpawnPoint", manager.gameObject);
        manager.SpectateObjects = new[] { Make("SpectateCamera", y: 10f) };
        manager.MainCamObj = Make("MainCamera", active: false);
        manager.MainCamObj.tag = "MainCamera";
        manager.MainCamObj.AddComponent<Camera>();
        PlayerCamera camera = manager.MainCamObj.AddComponent<PlayerCamera>();
        camera.HorizontalSpeed = 5f;
        camera.VerticalSpeed = 5f;
        // AimTarget sits 20 units ahead along the camera's local z axis, so it follows the camera.
        Make("AimTarget", manager.MainCamObj, z: 20f);

        GameObject canvas = Make("Canvas");
        GameObject state = Make("GameState", canvas, active: false);
        // The spawner starts inactive, so, as in Unity, AISpawner.Awake does not run yet. Awake
        // reads BotPrefab and SpawnPoints, and both are filled below before anything activates the
        // object.
        GameObject spawner = Make("AISpawner", active: false);
        AISpawner ai = spawner.AddComponent<AISpawner>();
        // Loads the prefab by the same name, "Bot", under which Register placed the Bot builder.
        ai.BotPrefab = Resources.Load<GameObject>("Bot");
        // There are two spawn points, 15 and 25 units along z, so AISpawner creates "Bot 1" and
        // "Bot 2", and winning takes two DecreaseBot calls.
        ai.SpawnPoints = new[] { Make("BotSpawn1", spawner, 0f, 0f, 15f).transform, Make("BotSpawn2", spawner, 0f, 0f, 25f).transform };
        // The win and lose panels are inactive children of the inactive GameState object, so each
        // shows only once both it and GameState are activated.
        GameObject win = Make("GameWin", state, active: false);
        GameObject lose = Make("GameLose", state, active: false);
        Label(win, "WinText").text = "YOU WIN";
        Label(lose, "LoseText").text = "YOU LOSE";
        manager.UIObjects = new PUN_NetworkManager.UIComponents
        {
            GameStateObj = state,
            GameWin = win,
            GameLoose = lose,
            AISpanwnerObj = spawner,
            TDMMode = Make("TDMMode", active: false),
            CTFMode = Make("CTFMode", active: false),
        };
        manager.TotalPlayers = Label(canvas, "TotalPlayers");
        manager.GameLog = Label(canvas, "GameLog");
        Button(canvas, "Leave", manager.LeaveGame);
        Make("MiniMap", y: 50f).AddComponent<bl_MiniMap>();

        // Rifle and pistol pickups get ItemIDs 1 and 2, the same WeaponIDs the soldier's own
        // weapons use. The health pickup is consumable, so its category and id 0 create no weapon,
        // and it carries ItemAmount 25.
        PickUp("RiflePickUp", 0f, 3f, InventoryItem.ItemTypes.NonConsumeable, WeaponMeta.WeaponCategories.Rifle, 1);
        PickUp("PistolPickUp", -3f, 0f, InventoryItem.ItemTypes.NonConsumeable, WeaponMeta.WeaponCategories.Pistol, 2);
        PickUp("HealthPickUp", 3f, 0f, InventoryItem.ItemTypes.Consumeable, WeaponMeta.WeaponCategories.Pistol, 0).ItemAmount = 25;
    }

    /// <summary>
    /// Each pickup is tagged "PickUp" and has a PhotonView and a trigger capsule of radius 1 around
    /// the object's origin.
    /// </summary>
    static InventoryItem PickUp(string name, float x, float z, InventoryItem.ItemTypes type, WeaponMeta.WeaponCategories category, int id)
    {
        GameObject go = Make(name, x: x, z: z);
        go.tag = "PickUp";
        go.AddComponent<PhotonView>();
        CapsuleCollider trigger = go.AddComponent<CapsuleCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1f;
        InventoryItem item = go.AddComponent<InventoryItem>();
        item.ItemType = type;
        item.ItemCategory = category;
        item.ItemID = id;
        // Only non-consumable pickups carry a WeaponMeta child.
        if (type == InventoryItem.ItemTypes.NonConsumeable)
        {
            Weapon(go, id, category);
        }
        return item;
    }

    /// <summary>
    /// Adds a weapon as a child named after its category. Only Rifle gets rifle stats (clip 30,
    /// fire rate 0.1, range 100, damage 25); every other category gets the pistol numbers (12, 0.3,
    /// 50, 15).
    /// </summary>
    static WeaponMeta Weapon(GameObject parent, int id, WeaponMeta.WeaponCategories category)
    {
        WeaponMeta weapon = Add<WeaponMeta>(parent, category.ToString());
        bool rifle = category == WeaponMeta.WeaponCategories.Rifle;
        weapon.WeaponID = id;
        weapon.WeaponCategory = category;
        // Asset names join the category and a suffix, giving names such as "RifleIcon" and
        // "PistolFire".
        weapon.WeaponIcon = Asset<Sprite>(category + "Icon");
        weapon.ClipSize = rifle ? 30 : 12;
        weapon.FireRate = rifle ? 0.1f : 0.3f;
        weapon.WeaponRange = rifle ? 100f : 50f;
        weapon.WeaponDamage = rifle ? 25f : 15f;
        weapon.EmptyClip = Asset<AudioClip>("EmptyClip");
        weapon.WeaponFire = Asset<AudioClip>(category + "Fire");
        weapon.MuzzleFlash = Add<ParticleSystem>(weapon.gameObject, "MuzzleFlash");
        return weapon;
    }

    /// <summary>
    /// Builds a network player: a root tagged "Enemy" with movement, input, animation, health, IK,
    /// inventory and weapon scripts. The PhotonView observes only health, weapon and IK.
    /// </summary>
    static GameObject Soldier(int n)
    {
        GameObject root = Make("Soldier-" + n);
        root.tag = "Enemy";
        PhotonView view = root.AddComponent<PhotonView>();
        root.AddComponent<CharacterController>().radius = 0.3f;
        Animator animator = root.AddComponent<Animator>();
        root.AddComponent<AudioSource>();
        PlayerManager manager = root.AddComponent<PlayerManager>();
        root.AddComponent<PlayerInputs>();
        root.AddComponent<PlayerMovement>();
        // PlayerAnimator is given the root's own Animator rather than one on a child.
        root.AddComponent<PlayerAnimator>().m_Animator = animator;
        PlayerHealth health = root.AddComponent<PlayerHealth>();
        PlayerIK ik = root.AddComponent<PlayerIK>();
        ik.AimWeight = 1f;
        PlayerInventory inventory = root.AddComponent<PlayerInventory>();
        PlayerWeapon weapon = root.AddComponent<PlayerWeapon>();
        root.AddComponent<bl_MiniMapItem>().Icon = Make("MiniMapIcon", root);
        view.ObservedComponents = new List<Component> { health, weapon, ik };

        // The world canvas floats 2.2 units above the root and carries the name label and health
        // bar seen by others; PlayerCanvas below holds the local HUD.
        GameObject world = Make("WorldCanvas", root, y: 2.2f);
        world.AddComponent<Canvas>();
        manager.WorldCanvas = world;
        manager.PlayerName = Label(world, "NameLabel");
        health.WorldHealthSlider = Add<Slider>(world, "WorldHealth");
        health.WorldHealthFill = Add<Image>(world, "WorldHealthFill");

        GameObject local = Make("PlayerCanvas", root);
        manager.PlayerCanvas = local;
        manager.PlayerKills = Label(local, "Kills");
        manager.KillLog = Label(local, "KillLog");
        manager.KillLog.gameObject.AddComponent<Animator>();
        Add<bl_IndicatorManager>(local, "DamageIndicator");
        health.LocalHealthSlider = Add<Slider>(local, "Health");
        health.LocalHealthFill = Add<Image>(local, "HealthFill");
        // Max health is green (0,1,0) and zero health is red (1,0,0).
        health.MaxHealthColor = new Color(0f, 1f, 0f);
        health.ZeroHealthColor = new Color(1f, 0f, 0f);
        inventory.InventoryMessage = Label(local, "InventoryMessage");
        inventory.SlotDefault = Asset<Sprite>("SlotDefault");
        inventory.SlotSelected = Asset<Sprite>("SlotSelected");
        // Creates Slot1 to Slot3. Each slot's own Image is its background, with an Icon child and
        // an "Ammo" label numbered like the slot.
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = Make("Slot" + i, local);
            slot.AddComponent<InventorySlot>().ItemSlot = new InventorySlot.Slot
            {
                SlotImage = slot.AddComponent<Image>(),
                WeaponIcon = Add<Image>(slot, "Icon"),
                AmmoAmount = Label(slot, "Ammo" + i),
            };
        }
        weapon.CrosshairHit = Add<Animator>(local, "Crosshair");

        // Weapons sit in a container offset (0.3, 1.2, 0.3) from the root. Rifle id 1 and pistol
        // id 2 match the pickups' ItemIDs.
        GameObject container = Make("WeaponContainer", root, 0.3f, 1.2f, 0.3f);
        Weapon(container, 1, WeaponMeta.WeaponCategories.Rifle);
        Weapon(container, 2, WeaponMeta.WeaponCategories.Pistol);
        return root;
    }

    /// <summary>
    /// Builds the AI bot that AISpawner instantiates. It is tagged "Enemy" like the soldiers and
    /// has a navigation agent, physics body and collider.
    /// </summary>
    static GameObject Bot()
    {
        GameObject root = Make("Bot");
        root.tag = "Enemy";
        root.AddComponent<Animator>();
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<AudioSource>();
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<Rigidbody>();
        BotAI bot = root.AddComponent<BotAI>();
        bot.BotName = "Bot";
        bot.AttackRange = 10f;
        bot.Health = 100f;
        bot.AttackDelay = 1f;
        bot.IdleTime = 1f;
        bot.HurtClip = Asset<AudioClip>("Hurt");
        bot.DeadClip = Asset<AudioClip>("Dead");
        GameObject canvas = Make("BotCanvas", root, y: 2.2f);
        canvas.AddComponent<Slider>();
        bot.PlayerNameText = Label(canvas, "BotName");
        // Overrides the rifle's damage of 25 set by Weapon, so bots deal 10 per hit.
        Weapon(root, 1, WeaponMeta.WeaponCategories.Rifle).WeaponDamage = 10f;
        return root;
    }
}
