/*
 * Runs a paged indicator: the previous and next buttons move a wrapping index over the first
 * lenght nodes, and the indicator is reparented onto the chosen node. Each press locks both
 * buttons and raises onSelectionChange with the old and new index. The listener must call
 * EndSelectionChange to unlock the buttons. Initialize must set the length before any selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageSelector : MonoBehaviour
{
    public UnityEventT<int, int> onSelectionChange = new UnityEventT<int, int>();
    
    public Button previousButton;
    public Button nextButton;
    
    [Space] 
    public RectTransform selectionIndicator;
    public RectTransform[] nodes;
   
    public int PreviousSelected { get; private set; }
    
    private int currentSelected;
    public int CurrentSelected
    {
        get => currentSelected;
        private set
        {
            // Wraps both ways: with lenght 3, a value of 3 becomes 0 and -1 becomes 2.
            if (value > lenght - 1)
                value = 0;
            else if (value < 0)
                value = lenght - 1;

            // The old value is recorded on every set, even when SetSelection passes the current
            // index, so PreviousSelected can equal CurrentSelected.
            PreviousSelected = currentSelected;
            currentSelected = value;
        }
    }

    private RectTransform root;
    private int lenght;

    private void Awake()
    {
        root = GetComponent<RectTransform>();
        
        previousButton.onClick.AddListener(OnPreviousButtonPress);
        nextButton.onClick.AddListener(OnNextButtonPress);
    }

    public void Initialize(int lenght)
    {
        // A single page hides the whole selector, but lenght is still stored below.
        if (lenght == 1)
        {
            gameObject.SetActive(false);
        }
        else if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        
        this.lenght = lenght;

        // Only the first lenght nodes are shown, and the rest are hidden but stay in the array.
        for (int i = 0; i < nodes.Length; i++)
        {
            if (i < lenght)
                nodes[i].gameObject.SetActive(true);
            else
                nodes[i].gameObject.SetActive(false);
        }
    }

    public void SetSelection(int index)
    {
        CurrentSelected = index;
        SetSelectionIndicator();
    }

    private void SetSelectionIndicator()
    {
        if (root == null)
        {
            root = GetComponent<RectTransform>();
        }
        
        // Passing false keeps the indicator's local position, so it sits at the same offset inside
        // whichever node it joins.
        selectionIndicator.SetParent(nodes[currentSelected], false);
    }

    private void OnPreviousButtonPress()
    { 
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);

        // Both buttons are disabled before the step, so further taps do nothing until
        // EndSelectionChange is called.
        SetInteractionState(false);
        CurrentSelected--;
        SetSelectionIndicator();

        // Listeners get (previous, current). For example, pressing next at index 2 of 3 sends (2,
        // 0).
        onSelectionChange.Invoke(PreviousSelected, CurrentSelected);
    }

    private void OnNextButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
     
        SetInteractionState(false);
        CurrentSelected++;
        SetSelectionIndicator();

        onSelectionChange.Invoke(PreviousSelected, CurrentSelected);
    }

    private void SetInteractionState(bool state)
    {
        previousButton.interactable = state;
        nextButton.interactable = state;
    }
    
    public  void  EndSelectionChange()
    {
        SetInteractionState(true);
    }
}
