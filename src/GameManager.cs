/*
 * Keeps the game mode, scene type, level and character across scene loads on a persistent instance
 * that is found or created on first use. The load methods stop the music and set the state the
 * next scene reads. They load the scene only once the fade-in finishes, and the sceneLoaded
 * handler then fades the screen back out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum GameMode
{
    Normal,
    Endless
}

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    /// <summary>
    /// Static, so it is kept apart from the instance. Only the load methods change it.
    /// </summary>
    public static GameMode GameMode { get; private set; }  
    
    private LoadedSceneType loadedSceneType;
    private LevelData loadedLevelData;
    private CharacterData loadedCharacterData;
    
    public static LoadedSceneType LoadedSceneType => Instance.loadedSceneType;
    
    public static LevelData LoadedLevelData => Instance.loadedLevelData;
    
    public static CharacterData LoadedCharacterData => Instance.loadedCharacterData;

    /// <summary>
    /// In the main menu the level selector's current mountain is used. In a Normal level the loaded
    /// level's mountain is used. Otherwise, in Endless, the first mountain in the list is used.
    /// </summary>
    public static MountainData CurrentMountainData
    {
        get
        {
            if (LoadedSceneType == LoadedSceneType.MainMenu)
                return LevelSelectorManager.Instance.CurrentMountain.MountainData;

            if (GameMode == GameMode.Normal)
                return LoadedLevelData.MountainData;

            return MountainsAdministrator.MountainsData[0];
        }
    }

    /// <summary>
    /// An instance already in the scene is reused first, and a new GameObject is created only if
    /// none exists. The created component's Awake then hooks scene loads and marks it persistent.
    /// </summary>
    private static GameManager Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            instance = FindObjectOfType<GameManager>();

            if (instance != null)
                return instance;

            instance = new GameObject(nameof(GameManager), typeof(GameManager)).GetComponent<GameManager>();

            return instance;
        }
    }

    // Private Methods
    
    private void Awake()
    {
        // Subscribing here means every later scene load, whichever method started it, ends with a
        // fade-out.
        SceneManager.sceneLoaded += OnSceneLoaded;
        DontDestroyOnLoad(gameObject);
    }
    
    // Public Methods

    public static void LoadLevel(LevelData levelData, CharacterData characterData)
    {
        GameMode = GameMode.Normal;
        
        MusicManager.Instance.StopMusic();
        
        Instance.loadedSceneType = LoadedSceneType.Level;
        Instance.loadedLevelData = levelData;
        Instance.loadedCharacterData = characterData;
        
        FadeScreen.FadeIn(() => SceneManager.LoadScene("Game"));
    }

    /// <summary>
    /// Leaves the stored mode, level and character untouched, so it reloads whatever was loaded
    /// last.
    /// </summary>
    public static void RestartLevel()
    {
        MusicManager.Instance.StopMusic();

        FadeScreen.FadeIn(() => SceneManager.LoadScene("Game"));
    }

    public static void LoadEndlessLevel(CharacterData characterData)
    {
        GameMode = GameMode.Endless;
        
        MusicManager.Instance.StopMusic();
        
        Instance.loadedSceneType = LoadedSceneType.Level;
        // Endless has no level data. CurrentMountainData reads the first mountain instead of this
        // field.
        Instance.loadedLevelData = null;
        Instance.loadedCharacterData = characterData;
        
        FadeScreen.FadeIn(() => SceneManager.LoadScene("Game"));
    }

    public static void LoadMainMenu()
    {
        GameMode = GameMode.Normal;
        
        MusicManager.Instance.StopMusic();
        
        // Level and character data are left as they were; only the mode and scene type change.
        Instance.loadedSceneType = LoadedSceneType.MainMenu;
     
        FadeScreen.FadeIn(() => SceneManager.LoadScene("MainMenu"));
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        FadeScreen.FadeOut();
    }
}
