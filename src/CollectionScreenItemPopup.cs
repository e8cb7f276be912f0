/*
 * Fills the popup with an item's icon, name and description. Its close button fires PopupExit on
 * the animator passed in through Initialize, which CollectionScreen does in Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CollectionScreenItemPopup : MonoBehaviour
{
    public Image iconImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descriptionText;
    [Space]
    public Button closeButton;
    Animator animator;

    void Awake()
    {
        closeButton.onClick.AddListener(OnCloseButtonPress);
    }
    /// <summary>
    /// This must run before the close button is pressed, or the animator is still null.
    /// </summary>
    public void Initialize(Animator animator)
    {
        this.animator = animator;
    }
    public void UpdateInformation(CollectionItemData itemData)
    {
        iconImage.sprite = itemData.icon;
        nameText.text = itemData.collectableName;
        descriptionText.text = itemData.description;
    }
    void OnCloseButtonPress()
    {
        animator.SetTrigger("PopupExit");
    }
}
