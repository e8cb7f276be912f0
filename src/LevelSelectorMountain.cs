using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Component that contain a collection of <see cref="LevelData"/> to show and select.
/// </summary>
public class LevelSelectorMountain : MonoBehaviour
{
    #region Fields
    [SerializeField, HideInInspector]
    private MountainData mountainData;
    public Transform levelsContainer;
    public LevelSelectorElement[] levels;
    private System.Action onEnterAnimationEnd;
    private Animator animator;
    #endregion

    #region Events
    [HideInInspector]
    public UnityEvent onInitialize = new UnityEvent();
    [HideInInspector]
    public UnityEvent onUnlock = new UnityEvent();
    [HideInInspector]
    public UnityEvent onRestockEnd = new UnityEvent();
    #endregion

    #region Properties
    public MountainData MountainData => mountainData;
    #endregion

    #region Methods
    #region Monobehaviour
    private void Awake()
    {
        animator = GetComponent<Animator>();
        MountainData.onRestock.AddListener(OnMountainRestock);
    }

    private void OnDestroy()
    {
        MountainData.onRestock.RemoveListener(OnMountainRestock);
    }
    #endregion
    /// <summary>
    /// Setup references using <c>GetComponentsInChildren</c> to save inside.
    /// </summary>
    /// <remarks>
    /// Necessary for data persistence calling from editor.
    /// </remarks>
    /// <param name="mountainData">Mountain data information.</param>
    public void Setup(MountainData mountainData)
    {
        // Child elements are stored in reverse hierarchy order, so the last child becomes level 0.
        this.mountainData = mountainData;

        // Default setup
        LevelSelectorElement[] newLevels = levelsContainer.GetComponentsInChildren<LevelSelectorElement>();
        levels = new LevelSelectorElement[newLevels.Length];
        for (int i = 0; i < newLevels.Length; i++)
        {
            levels[levels.Length - 1 - i] = newLevels[i];
            levels[levels.Length - 1 - i].Setup();
        }
    }

    /// <summary>
    /// Initialize the level items with level data that have assigned.
    /// </summary>
    /// <param name="defaultMountain">The mountain is unlocked?</param>
    public void Initialize(bool defaultMountain)
    {
        InitializeLevels();

        mountainData.Initialize();
        onInitialize.Invoke();
    }

    public void InitializeLevels()
    {
        // Only levels that have data are initialized. Extra elements stay as they are, and missing
        // elements throw.
        for (int i = 0; i < mountainData.LevelsData.Count; i++)
        {
            levels[i].Initialize(mountainData.LevelsData[i]);
        }
    }

    private void OnMountainRestock()
    {
        // Restocking is done in a coroutine so the levels can be staggered.
        StartCoroutine(InitilizeLevelsWithDelay());
    }

    IEnumerator InitilizeLevelsWithDelay()
    {
        // Waits one frame before starting.
        yield return null;

        // The last level with data ends the sequence with its animation; extra elements stay as
        // they are. The listener is added before the loop and removed in OnRestockEnd so it fires
        // only once.
        levels[mountainData.LevelsData.Count - 1].onRestockAnimationEnd.AddListener(OnRestockEnd);

        int currentLevelIndex = 0;
        while (currentLevelIndex < mountainData.LevelsData.Count)
        {
            levels[currentLevelIndex].Initialize(mountainData.LevelsData[currentLevelIndex]);

            currentLevelIndex++;
            // Each level starts 0.5 s after the previous one. For example, 5 levels take about 2 s
            // to start.
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnRestockEnd()
    {
        onRestockEnd.Invoke();

        levels[mountainData.LevelsData.Count - 1].onRestockAnimationEnd.RemoveListener(OnRestockEnd);
    }
    #endregion
}
