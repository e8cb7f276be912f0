/*
 * Reward panel that, when opened, unlocks a random item from the current mountain's collection
 * data and fills its icon, name and description fields from that item.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class CollectionItemRewardSubScreen : RewardSubScreen
{
    #region Variables

    CollectionData CollectionData => GameManager.CurrentMountainData.collectionData;
    [Space]
    public Image iconImage;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descriptionText;

    #endregion Variables

    #region Methods

    public override void Open()
    {
        base.Open();

        // The unlock happens inside Open, so each opening grants another item.
        var collectionItemData = CollectionData.UnlockRandomItem();
        iconImage.sprite = collectionItemData.icon;
        nameText.text = collectionItemData.collectableName;
        descriptionText.text = collectionItemData.description;
    }
    #endregion Methods
}
