/*
 * Shows the current mountain's collection as pages of CollectionItem objects placed into fixed
 * slots, so the slot count sets the page size. Setup builds the item pool beforehand. Open writes
 * the unlocked counter, clears the recently-unlocked flag and fills the current page. Each
 * page-selector change hides the previous page's items and initializes the new ones with the data
 * at the same index. Closing only fires the Exit trigger, and OnExitAnimationEnd deactivates the
 * screen afterwards.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CollectionScreen : Singleton<CollectionScreen>
{
    public static bool AvaliableToOpen => true;
    public static bool ItemRencentlyUnlocked => Instance.CollectionData.ItemRecentlyUnlocked;
    public GameObject screen;
    Animator animator;
    public PageSelector pageSelector;
    public Button closeButton;
    public TextMeshProUGUI itemsCounter;
    [HideInInspector] public UnityEvent onScreenClose = new UnityEvent();
    [Space]
    public Transform itemsContainer;
    public CollectionItem originalItem;
    [HideInInspector] public List<CollectionItem> items = new List<CollectionItem>();
    List<CollectionItem> currentPageItems = new List<CollectionItem>();
    [SerializeField]List<RectTransform> slots = new List<RectTransform>();
    [Space]
    public CollectionScreenItemPopup itemPopup;
    [Space]
    public Button shareButton;
    public ShareScreenshootSettings screenshootShareSettings;
    /// <summary>
    /// Rounds up so a partial page counts: 10 items with 4 slots gives ceil(2.5) = 3 pages.
    /// </summary>
    public int TotalPages => Mathf.CeilToInt((float)items.Count / ItemsPerPage);
    public int ItemsPerPage => slots.Count;
    /// <summary>
    /// Page 2 with 4 slots starts at item 8.
    /// </summary>
    int FirstPageItemIndex => pageSelector.CurrentSelected * ItemsPerPage;
    CollectionData CollectionData => LevelSelectorManager.Instance.CurrentMountain.MountainData.collectionData;
    public override void Awake()
    {
        base.Awake();
        animator = screen.GetComponent<Animator>();
        closeButton.onClick.AddListener(OnCloseButtonPress);
        shareButton.onClick.AddListener(OnShareButtonPress);
        pageSelector.onSelectionChange.AddListener(OnPageSelectorChange);
        
        // The share texts are copied once, when the screen wakes.
        screenshootShareSettings.shareTexts = RewardsAdministrator.GetDataByType(RewardType.CollectionItem).screenshootShareTexts.ToArray();
    }
    void Start()
    {
        // Runs after every Awake, and the page count comes from the pool that Setup built in
        // advance.
        pageSelector.Initialize(TotalPages);
        itemPopup.Initialize(animator);
    }
    [ContextMenu("Setup")]
    public void Setup()
    {
        // The pool is sized from the first mountain's item list, and items are matched to
        // CollectionData.itemsData by position.
        int total = MountainsAdministrator.MountainsData[0].collectionData.itemsData.Count;
        foreach (var item in items)
        {
            // Edit mode needs DestroyImmediate, because Destroy is only allowed while playing.
            if (!Application.isPlaying)
                DestroyImmediate(item.gameObject);
            else
                Destroy(item.gameObject);
        }
        items.Clear();
        for (int index = 0; index < total; index++)
        {
            items.Add(CollectionItem.Create(originalItem, itemsContainer));
        }
    }
    public void Open()
    {
        itemsCounter.text = $"{CollectionData.UnlockedItems}/{CollectionData.Count}";
        screen.SetActive(true);
        CollectionData.ItemRecentlyUnlocked = false;
        ChangeItemsForCurrentPage();
    }
    /// <summary>
    /// Searches linearly, and an unknown id falls back to index 0, which is page 0. For an item at
    /// index 5 with 4 slots, ceil(6/4) - 1 = 1.
    /// </summary>
    int GetPageIndexForItemId(int itemId)
    {
        int itemIndex = 0;
        for (int counter = 0; counter < items.Count; counter++)
        {
            if (CollectionData.itemsData[counter].UniqueId == itemId)
            {
                itemIndex = counter;
                break;
            }
        }
        return Mathf.CeilToInt((float)(itemIndex + 1) / ItemsPerPage) - 1;
    }
    void ChangeItemsForCurrentPage()
    {
        // The previous page's items are hidden before the list is replaced, so items from two
        // pages never show at once.
        foreach (var item in currentPageItems)
        {
            item.Hide();
        }
        currentPageItems = GetPageItemsForCurrentPage();
        for (int counter = 0; counter < currentPageItems.Count; counter++)
        {
            // The item in slot n gets data index FirstPageItemIndex + n and receives the
            // selector's EndSelectionChange as its callback.
            currentPageItems[counter].Initialize(CollectionData.itemsData[FirstPageItemIndex + counter], slots[counter], pageSelector.EndSelectionChange);
        }
    }
    List<CollectionItem> GetPageItemsForCurrentPage()
    {
        List<CollectionItem> pageItems = new List<CollectionItem>();
        int firstItemIndex = FirstPageItemIndex;
        // A full page unless it would run past the end: with 10 items and 4 slots, page 2 starts
        // at 8, 12 > 9, so the end is 8 + 2 = 10.
        int endItemIndex = firstItemIndex + ((firstItemIndex + ItemsPerPage) > (items.Count - 1) ? (items.Count - firstItemIndex) : ItemsPerPage);
        for (int counter = firstItemIndex; counter < endItemIndex; counter++)
        {
            pageItems.Add(items[counter]);
        }
        return pageItems;
    }
    void OnPageSelectorChange(int previousSelected, int currentSelected)
    {
        ChangeItemsForCurrentPage();
    }
    public void OpenPopupInfo(CollectionItemData itemData)
    {
        itemPopup.UpdateInformation(itemData);
        animator.SetTrigger("PopupEnter");
    }
    void OnCloseButtonPress()
    {
        // Emptied so the next Open does not hide these items again.
        currentPageItems.Clear();
        animator.SetTrigger("Exit");
        onScreenClose.Invoke();
    }
    /// <summary>
    /// The screen is deactivated here, after the exit animation, rather than in the close handler.
    /// </summary>
    public void OnExitAnimationEnd()
    {
        screen.gameObject.SetActive(false);
    }
    void OnShareButtonPress()
    {
        screenshootShareSettings.TakeFullScreenshoot();
    }
}
