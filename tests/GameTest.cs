// The tests' shared start: a clean engine, stand-ins and save folder for each test, and the example's scenes.
using System;
using System.IO;
using RavenInteractive.EasyMonetizer;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so this constructor clears the static engine,
/// network, ads and input state before each one. The assembly attribute stops tests from running in
/// parallel, which would otherwise share that static state.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        NPBinding.Reset();
        EasyMonetizer.Reset();
        CrossPlatformInputManager.Reset();
        GDKSettings.LockPlayers = true;
        // A fresh GUID folder per test means no saved prefs from an earlier test or run are read.
        // Setting Folder also drops the cached dictionary, so the next read comes from the new,
        // empty place.
        PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        SaveData.Instance = null;
    }

    /// <summary>
    /// Gives null when no active object holds one. Because engine objects convert to bool, the
    /// RunUntil lambdas can pass the result straight back as their condition.
    /// </summary>
    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // The component on screen (on an active object) whose object has this name.
    protected static T Get<T>(string name) where T : Component
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    protected static string Screen(string name)
    {
        // Null when no active Text has that name, so a hidden label reads as null rather than as
        // its last text.
        return Get<Text>(name)?.text;
    }

    protected static void RunUntil(Func<bool> done, float seconds)
    {
        // done is checked before each frame, so a condition that already holds costs no frame. At
        // most seconds / Engine.Step frames run, and the final assert fails the test if the
        // condition never came true.
        for (int i = 0; i < seconds / Engine.Step && !done(); i++)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }

    protected static GDK_PlayerSelection ToLobby(gameModes mode = gameModes.vsAI)
    {
        Host.Start(mode);
        // The lobby has up to 4 seconds of frames to appear after the start.
        RunUntil(() => Find<GDK_PlayerSelection>(), 4f);
        Engine.Frame();
        return Find<GDK_PlayerSelection>();
    }

    protected static PlayerManager ToMatch()
    {
        // ToMatch always goes through the vsAI lobby, then allows up to 14 seconds for the match's
        // PlayerManager to appear.
        ToLobby();
        Host.Click("Connect");
        RunUntil(() => Find<PlayerManager>(), 14f);
        Engine.Frame();
        return Find<PlayerManager>();
    }

    protected static GameObject AddRival(float x, float z)
    {
        // A remote player called Rival joins, and the Soldier-2 prefab is spawned as its object at
        // (x, 0, z). The extra frame lets the new object run before the test looks at it.
        GameObject rival = PhotonNetwork.InstantiateFor(PhotonNetwork.AddRemotePlayer("Rival"), "Players/Soldier-2", new Vector3(x, 0f, z), Quaternion.identity);
        Engine.Frame();
        return rival;
    }

    // Walks onto the pick-up and presses Fire2.
    protected static void PickUp(PlayerManager player, string item)
    {
        // The frame spent standing on the item is what lets the pick-up see the player. Moving
        // back to the origin with a further frame means every call starts off any item and leaves
        // the message cleared.
        player.transform.position = Get<InventoryItem>(item).transform.position;
        Engine.Frame();
        Host.Command("pick");
        player.transform.position = Vector3.zero;
        Engine.Frame();
    }
}
