/*
 * Shows one character in the collection grid: Setup caches the Animator and the "Sprite" and
 * "Shadow" child images, Initialize later fills them from a character's data, and Hide deactivates
 * the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterCollectionItem : MonoBehaviour
{
	public Color lockedColor;

	public CharacterData CharacterData { get; set; }

	[HideInInspector]
	[SerializeField] private Image iconImage;
	[SerializeField, HideInInspector] private Image shadowImage;
	[SerializeField, HideInInspector] private Animator animator;

	public void Setup()
	{
		animator = GetComponent<Animator>();
		iconImage = transform.Find("Sprite").GetComponent<Image>();
		shadowImage = transform.Find("Shadow").GetComponent<Image>();
	}

	public void Initialize(CharacterData characterData)
	{
		CharacterData = characterData;
		iconImage.sprite = characterData.spriteIcon;
		// Locked characters are tinted with lockedColor, get no shadow and skip the Idle trigger.
		iconImage.color = characterData.Lock ? lockedColor : Color.white;
		shadowImage.gameObject.SetActive(!characterData.Lock);
		gameObject.SetActive(true);

		if (!characterData.Lock)
		{
			animator.SetTrigger("Idle");
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
