/*
 * One collectible on the collection screen. Create clones a template and caches its parts;
 * Initialize moves it onto a slot, tints it by lock state, subscribes its button and plays Enter;
 * Hide unsubscribes and plays Exit. The animation-end methods run the stored callbacks, and the
 * exit one also deactivates the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour
{
	public Color lockedColor;

	public CollectionItemData ItemData { get; set; }

	[HideInInspector]
	[SerializeField] private Button button;
	[SerializeField, HideInInspector] private Image iconImage;
	[SerializeField, HideInInspector] private Image shadowImage;
	[SerializeField, HideInInspector] private RectTransform rectTransform;
	[SerializeField, HideInInspector] private Animator animator;
	private Action onEnterAnimationEnd;
	private Action onExitAnimationEnd;

	public static CollectionItem Create(CollectionItem originalItem, Transform parent)
	{
		var newCollectionItem = Instantiate(originalItem, parent);
		newCollectionItem.Setup();
		return newCollectionItem;
	}

	public void Setup()
	{
		button = GetComponent<Button>();
		iconImage = transform.Find("Icon").GetComponent<Image>();
		shadowImage = transform.Find("Shadow").GetComponent<Image>();
		rectTransform = GetComponent<RectTransform>();
		animator = GetComponent<Animator>();
	}

	public void Initialize(CollectionItemData itemData, RectTransform slotTransform, Action onEnterAnimationEnd)
	{
		ItemData = itemData;
		this.onEnterAnimationEnd = onEnterAnimationEnd;

		// Copies only the slot's world position, not its size.
		rectTransform.position = slotTransform.position;

		iconImage.sprite = ItemData.icon;
		iconImage.color = itemData.Lock ? lockedColor : Color.white;
		shadowImage.gameObject.SetActive(!itemData.Lock);
		// Hide removes this listener, so an Initialize after Hide does not add a second one.
		button.onClick.AddListener(OnButtonPress);
		gameObject.SetActive(true);
		animator.SetTrigger("Enter");
	}

	public void Hide(Action onAnimationEnd = null)
	{
		onExitAnimationEnd = onAnimationEnd;
		button.onClick.RemoveListener(OnButtonPress);
		animator.SetTrigger("Exit");
	}

	private void OnEnterAnimationEnd()
	{
		if (onEnterAnimationEnd != null)
		{
			onEnterAnimationEnd();
		}
	}

	private void OnExitAnimationEnd()
	{
		if (onExitAnimationEnd != null)
		{
			onExitAnimationEnd();
		}

		// The callback runs before the object is deactivated.
		gameObject.SetActive(false);
	}

	private void OnButtonPress()
	{
		// Presses on locked items are ignored; unlocked ones open the info popup.
		if (ItemData.Lock)
		{
			return;
		}

		CollectionScreen.Instance.OpenPopupInfo(ItemData);
	}
}
