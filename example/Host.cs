// The example's host: starts the game as Unity would, turns typed commands into a player's input and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using VoxelBusters.NativePlugins;

public static class Host
{
    /// <summary>
    /// Registers the builders first, so the splash scene can be built when LoadScene runs. The
    /// billing product ids match those used by GameScenes.
    /// </summary>
    public static void Start(gameModes mode)
    {
        GameScenes.Register();
        NPSettings.Billing.Products = new[]
        {
            new BillingProduct("coins_1000", true),
            new BillingProduct("remove_ads", false),
            new BillingProduct("unlock_soldier_3", false),
        };
        // The main menu's choice.
        GameManager.Instance.Gamemode = mode;
        SceneManager.LoadScene(Scenes.SplashScreen.ToString());
        // Runs one frame so the splash scene's scripts start before the first command.
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Extra spaces are dropped, so "move  1   0" gives three words.
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Missing or unparsable arguments become 0, so "fire" alone passes 0 and is raised to
        // Engine.Step below.
        float a = word.Length > 1 ? Number(word[1]) : 0f;
        float b = word.Length > 2 ? Number(word[2]) : 0f;
        // An empty line selects "" and falls to the help text.
        switch (word.Length > 0 ? word[0] : "")
        {
            // Cases that advance time themselves return; the others fall through to the single
            // Engine.Frame at the end.
            case "wait":
                Engine.Run(a);
                return;
            // Axes keep their values across later commands until the next move, so "move 0 1"
            // keeps walking forward.
            case "move":
                CrossPlatformInputManager.SetAxis("Horizontal", a);
                CrossPlatformInputManager.SetAxis("Vertical", b);
                break;
            // Look input applies for exactly one frame, then both mouse axes return to 0.
            case "look":
                CrossPlatformInputManager.SetAxis("Mouse X", a);
                CrossPlatformInputManager.SetAxis("Mouse Y", b);
                Engine.Frame();
                CrossPlatformInputManager.SetAxis("Mouse X", 0f);
                CrossPlatformInputManager.SetAxis("Mouse Y", 0f);
                return;
            case "sprint":
                // Any word other than "on", or none, releases Fire3.
                Hold("Fire3", word.Length > 1 && word[1] == "on");
                break;
            case "jump":
                Press("Jump", Engine.Step);
                return;
            case "fire":
                Press("Fire1", Math.Max(a, Engine.Step));
                return;
            case "pick":
                Press("Fire2", Engine.Step);
                return;
            case "slot":
                // Only the locally owned player's inventory receives the slot. The number is
                // truncated, so "slot 2.7" selects 2.
                foreach (PlayerInventory inventory in UnityEngine.Object.FindObjectsOfType<PlayerInventory>())
                {
                    if (inventory.PhotonView.isMine)
                    {
                        inventory.SelectSlot((int)a);
                    }
                }
                break;
            case "click":
                Click(word.Length > 1 ? word[1] : "");
                break;
            default:
                Console.WriteLine("commands: wait S | move H V | look X Y | sprint on|off | jump | fire S | pick | slot N | click BUTTON | quit");
                return;
        }
        Engine.Frame();
    }

    static float Number(string text)
    {
        float value;
        // Invariant culture means "0.5" parses the same on every machine; "0,5" gives 0.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }

    static void Hold(string button, bool down)
    {
        if (down)
        {
            CrossPlatformInputManager.SetButtonDown(button);
        }
        else
        {
            CrossPlatformInputManager.SetButtonUp(button);
        }
    }

    /// <summary>
    /// The button stays down for seconds of engine time and is released afterwards.
    /// </summary>
    static void Press(string button, float seconds)
    {
        Hold(button, true);
        Engine.Run(seconds);
        Hold(button, false);
    }

    // A click reaches a button that is on screen and interactable, as in Unity.
    public static bool Click(string name)
    {
        // Names match without regard to case. Only the first interactable match is invoked; a
        // disabled button of the same name is skipped.
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name.Equals(name, StringComparison.OrdinalIgnoreCase) && button.interactable)
            {
                button.onClick.Invoke();
                return true;
            }
        }
        Console.WriteLine("No button '" + name + "' to click.");
        return false;
    }

    /// <summary>
    /// Lists non-empty enabled texts, every slider as value/max, attribute fill bars, and every
    /// button, marking non-interactable ones as disabled.
    /// </summary>
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (text.enabled && text.text != string.Empty)
            {
                lines.Add(text.name + ": " + text.text);
            }
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            lines.Add(slider.name + ": " + slider.value + "/" + slider.maxValue);
        }
        foreach (Image bar in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (bar.transform.parent?.name == "AttributeBars")
            {
                lines.Add(bar.name + ": " + bar.fillAmount);
            }
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            lines.Add("[" + button.name + (button.interactable ? "]" : " (disabled)]"));
        }
        return lines;
    }
}
