/*
 * Stores the coin count in PlayerPrefs and announces every change through a static event. One
 * manager persists across scenes and re-sends the stored count on Start and after each scene load,
 * so listeners always show the current value.
 */
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    private static CurrencyManager instance;

    public const string CoinCountKey = "CoinCount";

    private static CurrencyManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CurrencyManager>();

                if (instance == null)
                    instance = new GameObject("CurrencyManager", typeof(CurrencyManager)).GetComponent<CurrencyManager>();
            }

            return instance;
        }
    }

    public static int CoinCount
    {
        get { return PlayerPrefs.GetInt(CoinCountKey); }
        set
        {
            // Negative values are stored as zero, so setting -5 saves 0. Listeners are told before
            // the value is written.
            value = Mathf.Clamp(value, 0, int.MaxValue);
            onCoinCountChange.Invoke(value);
            PlayerPrefs.SetInt(CoinCountKey, value);
        }
    }

    public static UnityEventT<int> onCoinCountChange = new UnityEventT<int>();

    private void Awake()
    {
        // Any manager other than the one Instance resolves to destroys its GameObject and skips
        // persistence and the scene-load subscription.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        
    }

    private void Start()
    {
        onCoinCountChange.Invoke(CoinCount);
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        onCoinCountChange.Invoke(CoinCount);
    }
}
