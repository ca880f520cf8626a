/*
 * Defines the shared game enums and a lazily created GameManager that survives scene loads.
 * InitializeGame replaces SaveData.Instance with the stored progress only on its first call, so
 * later calls do not discard coins or unlocks gained since.
 */
using UnityEngine;

public enum gameModes { FFA, TDM, CTF, vsAI }
public enum GameMode { None, LevelMode }
public enum Scenes { SplashScreen, MainMenu, PlayerSelection, LoadingScreen, Lobby, GamePlay }
public enum Teams { None, Red, Blue }

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GameManager").AddComponent<GameManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public gameModes Gamemode;
    public GameMode CurrentGameMode;
    public int CurrentPlayer = 1;
    public Scenes SessionStartScene;
    public Scenes NextSceneToLoad;

    private bool gameInitialized;

    public void InitializeGame()
    {
        if (!gameInitialized)
        {
            gameInitialized = true;
            SaveData.Instance = GDK_SaveLoad.LoadProgress();
        }
    }

    public bool IsSFXControllerAvailable()
    {
        return GDK_SFXController.Instance != null;
    }
}
