/*
 * Horizontal, endlessly wrapping carousel of selector elements built on a ScrollRect. OnScroll
 * runs on every scroll change: it picks the element nearest the centre, moves elements that drift
 * past the edge to the other end, and scales each by its distance from centre. Update snaps the
 * content onto the selected element once drag inertia settles, and every selection change goes out
 * through onElementSelectionChange as (previous, current).
 */
using System.Collections.Generic;
using System.Linq;
using RensaVia.AudioManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CharacterSelectorScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	public Vector2 size;
	public float spacing;
	private bool snap;
	public float snapSpeed;
	public int visibleElements;
	private float defaultDistanceBetweenElements;
	private float maximunDistanceToCenter;
	private float lastScrollVelocity;
	[SerializeField, HideInInspector] private ScrollRect scrollRect;
	public List<CharacterSelectorElement> elements = new List<CharacterSelectorElement>();
	public RectTransform content;
	private int currentElementIndex;

	public int CurrentElementIndex
	{
		get { return currentElementIndex; }
		// Marks an automatic move so OnScroll does not override the choice while content glides
		// past other elements; the event fires before the new index is stored.
		set
		{
			autoMoveToCurrentItem = true;
			onElementSelectionChange.Invoke(elements[currentElementIndex], elements[value]);
			currentElementIndex = value;
			snap = true;
		}
	}

	private bool autoMoveToCurrentItem;

	[HideInInspector]
	public UnityEventT<CharacterSelectorElement, CharacterSelectorElement> onElementSelectionChange = new UnityEventT<CharacterSelectorElement, CharacterSelectorElement>();

	private void Awake()
	{
		scrollRect.onValueChanged.AddListener(OnScroll);
	}

	private void Start()
	{
		OnScroll(Vector2.zero);
	}

	private void Update()
	{
		if (snap)
		{
			var velocityDeltha = Mathf.Abs(scrollRect.velocity.x - lastScrollVelocity);
			lastScrollVelocity = scrollRect.velocity.x;

			// Snapping waits until horizontal velocity changes by under 10 between frames; then
			// each frame closes snapSpeed × deltaTime of the gap, e.g. 10 × 0.016 = 16%.
			if (velocityDeltha < 10)
			{
				scrollRect.velocity = Vector2.zero;
				var desiredLocation = -elements[CurrentElementIndex].rectTransform.anchoredPosition;
				content.anchoredPosition = Vector3.Lerp(content.anchoredPosition, desiredLocation, snapSpeed * Time.deltaTime);
			}
		}
	}

	public void Initialize(CharacterData[] data)
	{
		ReorderElements();

		// Needs at least two elements; after UpdateUI this is size.x + spacing, e.g. 200 + 50 =
		// 250, giving a wrap limit of 6 × 250 / 2 = 750 for six elements.
		defaultDistanceBetweenElements = elements[1].rectTransform.anchoredPosition.x - elements[0].rectTransform.anchoredPosition.x;
		maximunDistanceToCenter = elements.Count * defaultDistanceBetweenElements / 2;
	}

	private void OnScroll(Vector2 value)
	{
		for (var i = 0; i < elements.Count; i++)
		{
			var xPosition = transform.InverseTransformPoint(elements[i].rectTransform.position).x;

			// The element within half a spacing of the centre counts as selected; during an
			// automatic move the index is left alone.
			if (Mathf.Abs(xPosition) < Mathf.Abs(defaultDistanceBetweenElements / 2))
			{
				if (CurrentElementIndex != i && !autoMoveToCurrentItem)
				{
					Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.ButtonPress);
					onElementSelectionChange.Invoke(elements[CurrentElementIndex], elements[i]);
				}

				if (!autoMoveToCurrentItem)
				{
					currentElementIndex = i;
				}
			}

			if (xPosition > maximunDistanceToCenter)
			{
				// Wrapping shifts by the whole strip: with six elements 250 apart, one at x = 800
				// moves by 1500 to -700.
				elements[i].rectTransform.anchoredPosition -= Vector2.right * defaultDistanceBetweenElements * elements.Count;
			}
			else if (xPosition < -maximunDistanceToCenter)
			{
				elements[i].rectTransform.anchoredPosition += Vector2.right * defaultDistanceBetweenElements * elements.Count;
			}

			// Scale falls linearly to 0 at visibleElements × spacing / 2 from centre: with 3 and
			// 250 that is 375, so x = 187.5 gives 0.5.
			var scaleModifier = Mathf.Abs(1f / (visibleElements * defaultDistanceBetweenElements / 2f) * xPosition);
			var scale = Mathf.Clamp01(1f - scaleModifier);

			elements[i].transform.localScale = Vector3.one * scale;
		}
	}

	public void SetCurrentElementWithoutInterpolation(int characterId)
	{
		var characterElement = elements.First(element => element.characterData.UniqueId == characterId);
		// Only moves the content; the selection index itself is not changed here.
		var currentElementIndex = characterId == 0 ? 0 : elements.IndexOf(characterElement);

		content.anchoredPosition = -elements[currentElementIndex].rectTransform.anchoredPosition;
	}

	public void ReorderElements()
	{
		// Unlocked characters sort first because false compares below true.
		elements.Sort((a, b) => a.characterData.Lock.CompareTo(b.characterData.Lock));

		UpdateUI();

		for (var i = 0; i < elements.Count; i++)
		{
			elements[i].Initialize();

			var elementIndex = i;
			// elementIndex copies i so each click handler keeps its own index.
			elements[i].focusButton.onClick.AddListener(delegate { CurrentElementIndex = elementIndex; });
		}
	}

	public void UpdateUI()
	{
		if (scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
		}

		if (content == null)
		{
			content = scrollRect.content;
		}

		content.anchoredPosition = Vector2.zero;
		content.sizeDelta = size;

		for (var i = 0; i < elements.Count; i++)
		{
			elements[i].rectTransform.anchoredPosition = Vector2.right * (size.x + spacing) * i;
			elements[i].rectTransform.sizeDelta = size;
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		snap = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// Clearing the auto-move flag lets OnScroll pick the selection from where the drag left
		// the content.
		autoMoveToCurrentItem = false;
		snap = true;
	}
}
