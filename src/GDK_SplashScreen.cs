/*
 * Runs the splash scene: it initializes the game, makes sure the saved unlock list has an entry
 * for each player, plays the splash sound, then waits WaitTime seconds and fades to NextScene.
 */
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class GDK_SplashScreen : MonoBehaviour
{
    [VerticalGroup("SplashScreen", PaddingTop = 5, PaddingBottom = 5)]
    [BoxGroup("SplashScreen/Scene Settings", true, false)]
    [SerializeField]
    private Scenes NextScene;
    /// <summary>
    /// Delay in seconds before StartGame loads the next scene, limited in the inspector to 1–10.
    /// </summary>
    [BoxGroup("SplashScreen/Scene Settings", true, false)]
    [Range(1, 10)]
    [SerializeField]
    private float WaitTime;

    private float FadeDuration = 0.5f;

    // Use this for initialization
    void Start()
    {
        GameManager.Instance.InitializeGame();
        InitializePlayers();
        FadeDuration = GDKSettings.GetFadeDuration();

        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.GameSplash);
        }

        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Initialize the player unlock system. Populates the isPlayerUnlocked in SaveData.cs.
    /// </summary>
    void InitializePlayers()
    {
        // The size comes from GDKSettings.GetTotalPlayers instead of a Players array. On a fresh
        // save only index 0 is unlocked, and a shorter saved list is padded with false.
        if (SaveData.Instance.isPlayerUnlocked.Count == 0)
        {
            for (int i = 0; i < GDKSettings.GetTotalPlayers(); i++)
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
        else if (SaveData.Instance.isPlayerUnlocked.Count < GDKSettings.GetTotalPlayers())
        {
            //Check if curently unlocked item count matches then balance items are being added
            for (int i = 0; i < GDKSettings.GetTotalPlayers(); i++)
            {
                if (i > SaveData.Instance.isPlayerUnlocked.Count - 1)
                {
                    SaveData.Instance.isPlayerUnlocked.Add(false);
                }
            }
        }
        GDK_SaveLoad.SaveProgress();
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(WaitTime);
        LoadNextScene();
    }

    void LoadNextScene()
    {
        // Records the splash screen as the scene where the session started.
        GameManager.Instance.SessionStartScene = Scenes.SplashScreen;
        Fader.Instance.FadeIn(FadeDuration).LoadLevel(NextScene.ToString()).FadeOut(FadeDuration);
    }

}
