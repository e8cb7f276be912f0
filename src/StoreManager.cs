/*
 * Runs the store as one persistent canvas of pages. Open picks the pages that are not excluded,
 * sizes the page selector to them and opens the requested page. Selector changes swap pages
 * through their close and open animations. Close starts the exit animation and runs the caller's
 * onClose. The instance is found in the scene or built from a Resources prefab, kept across scene
 * loads, and rebinds its canvas camera after each load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using TMPro;

using RensaVia.CentrilizedManager;

public class StoreManager : MonoBehaviour
{
    #region Singleton
    static StoreManager instance;
    public static StoreManager Instance
    {
        get
        {
            // An instance already in the scene is used first, and the Resources prefab is
            // instantiated only when none exists, with its canvas then bound to the main camera.
            if (instance == null)
            {
                instance = FindObjectOfType<StoreManager>();

                if (instance == null)
                {
                    instance = Instantiate(Resources.Load<StoreManager>("Prefabs/Store"));
                    instance.canvas.worldCamera = Camera.main;
                }
            }

            return instance;
        }
    }
    #endregion

    public Canvas canvas;
    public Animator animator;
    public TextMeshProUGUI screenNameText;

    [Space]
    public TextMeshProUGUI coinsCounterText;
    public Button closeButton;

    [Space]
    public StoreScreen[] screens;
    StoreScreen currentScreen;

    List<StoreScreen> avaliableScreens = new List<StoreScreen>();

    Action onClose;

    [Space]
    public PageSelector selector;

    [HideInInspector] public UnityEvent onExitAnimationEnd = new UnityEvent();

    void Awake()
    {
        // A second StoreManager destroys itself before any subscription, so the listeners are
        // wired once, on the surviving object.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        closeButton.onClick.AddListener(OnCloseButtonPress);
        selector.onSelectionChange.AddListener((previous, current) => OnSelectionChange(current));
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        OnCoinCountChange(CurrencyManager.CoinCount);
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        // Camera.main can differ after a scene load, so the canvas camera is reassigned on every
        // load.
        canvas.worldCamera = Camera.main;
    }

    void OnCoinCountChange(int newCoinCount)
    {
        coinsCounterText.text = newCoinCount.ToString();
    }

    void OnCloseButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.CloseButtonPress);
        
        Close();
    }

    public void Close()
    {
        currentScreen.Close();
        animator.SetTrigger("Exit");

        // onClose runs right away, without waiting for the exit animation, and stays set until the
        // next Open, which sets it again (to null when given none).
        if (onClose != null) onClose();
    }

    public void OnExitAnimationEnd()
    {
        canvas.gameObject.SetActive(false);
        onExitAnimationEnd.Invoke();
    }

    void OnSelectionChange(int index)
    {
        // The selector index counts only available pages, so it indexes avaliableScreens, not
        // screens.
        StoreScreen screen = avaliableScreens[index];

        screenNameText.text = screen.screenName;
        ChangeScreenSelection(screen);
    }

    public static void Open(StoreScreenType screenType, params StoreScreenType[] excludedScreens)
    {
        // Clears any callback left by an earlier Open so that Close will not run it again.
        Instance.onClose = null;
        Instance.DoOpen(screenType, excludedScreens);
    }

    public static void Open(StoreScreenType screenType, Action onClose, params StoreScreenType[] excludedScreens)
    {
        Instance.onClose = onClose;
        Instance.DoOpen(screenType, excludedScreens);
    }

    void DoOpen(StoreScreenType screenType, params StoreScreenType[] excludedScreens)
    {
        CheckForAvaliableScreens(excludedScreens);

        // The page count is screens.Length minus the number of excluded types; for example, 3
        // screens with 1 excluded gives 2 pages.
        selector.Initialize(screens.Length - excludedScreens.Length);

        // The requested type must be among the available pages, or FindIndex returns -1 and the
        // next line throws. Example: pages of types A, B, C with B excluded leave A and C, so
        // opening C gives index 1.
        int index = avaliableScreens.FindIndex((screen) => screen.screenType == screenType);
        currentScreen = avaliableScreens[index];

        screenNameText.text = currentScreen.screenName;

        currentScreen.Open();
        canvas.gameObject.SetActive(true);

        selector.SetSelection(index);
    }

    void ChangeScreenSelection(StoreScreen screen)
    {
        // The new page opens only after the old page's exit animation ends, and the selector is
        // told the change is over once the new page's entry animation ends.
        currentScreen.Close(() =>
        {
            currentScreen = screen;
            currentScreen.Open(() => selector.EndSelectionChange());
        });
    }

    void CheckForAvaliableScreens(StoreScreenType[] excludedScreens)
    {
        // The list is rebuilt on every Open and keeps the order of screens.
        avaliableScreens.Clear();

        foreach (StoreScreen screen in screens)
        {
            if (excludedScreens.Length > 0)
            {
                bool exclude = false;

                foreach (StoreScreenType _excludedScreen in excludedScreens)
                {
                    if (screen.screenType == _excludedScreen)
                    {
                        exclude = true;
                        break;
                    }
                }

                if (exclude) continue;
            }

            avaliableScreens.Add(screen);
        }
    }
}
