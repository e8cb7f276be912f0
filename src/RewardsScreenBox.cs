/*
 * Icon box in the rewards screen list. Create clones a template under a parent, caches the clone's
 * Image through Setup and then sets its sprite. Setup must run before the sprite is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardsScreenBox : MonoBehaviour
{
    #region Variables

    Image image;
    Animator animator;

    #endregion Variables

    #region Methods

    public static RewardsScreenBox Create(RewardsScreenBox originalBox, Sprite icon, Transform parent)
    {
        var rewardsScreenBox = Instantiate(originalBox,parent);
        rewardsScreenBox.Setup();
        rewardsScreenBox.image.sprite = icon;
        return rewardsScreenBox;
    }

    public void Setup()
    {
        image = GetComponent<Image>();
    }

    #endregion Methods
}
