/*
 * One 3D character in the selector carousel. Setup, run from the manager's editor rebuild, caches
 * the "Model", "Padlock" and "FocusButton" children and assigns the mesh, while Initialize and
 * UpdateLockState apply either the character's texture or the locked texture at runtime. The
 * manager starts and stops a turntable spin on whichever element is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectorElement : MonoBehaviour
{
	public CharacterData characterData;

	[HideInInspector] [SerializeField] private Texture2D lockedTexture;

	public RectTransform rectTransform;
	[SerializeField, HideInInspector] private GameObject model;
	[SerializeField, HideInInspector] private MeshFilter meshFilter;
	[SerializeField, HideInInspector] private MeshRenderer meshRenderer;
	private Quaternion originalRotation;
	private bool rotateModel;

	[SerializeField, HideInInspector] private GameObject padlock;

	[HideInInspector]
	public Button focusButton;

	private void Start()
	{
		// Captured once so StopModelRotation can ease back to the pose the model had when the
		// scene started.
		originalRotation = model.transform.rotation;
	}

	private void Update()
	{
		if (rotateModel)
		{
			// Spins 50 degrees per second about world up, so one full turn takes 7.2 s.
			model.transform.Rotate(Vector3.up * Time.deltaTime * 50f, Space.World);
		}
	}

	public void Setup(CharacterData data, Texture2D lockedTexture)
	{
		characterData = data;
		this.lockedTexture = lockedTexture;

		rectTransform = GetComponent<RectTransform>();

		model = transform.Find("Model").gameObject;

		// Every model sits at the manager's shared local Z offset of -200.
		model.transform.localPosition = new Vector3(0, 0, CharacterSelectorManager.CharacterZPosition);

		meshFilter = model.GetComponent<MeshFilter>();
		meshRenderer = model.GetComponent<MeshRenderer>();

		meshFilter.mesh = data.mesh;

		padlock = transform.Find("Padlock").gameObject;

		focusButton = transform.Find("FocusButton").GetComponent<Button>();
	}

	public void Initialize()
	{
		meshRenderer.material.mainTexture = characterData.texture;
		UpdateLockState();
	}

	public void UpdateLockState()
	{
		// Reactivates the element in case it was hidden, then shows the padlock only for locked
		// characters.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		padlock.SetActive(characterData.Lock);
		meshRenderer.material.SetTexture("_MainTex", characterData.Lock ? lockedTexture : characterData.texture);
	}

	public void StartModelRotation()
	{
		rotateModel = true;
	}

	public void StopModelRotation()
	{
		rotateModel = false;

		var startRotation = model.transform.rotation;

		// On each tween step, tween.Value is the lerp factor from the rotation held when stopping
		// back to originalRotation.
		Tween.Create(gameObject, "StopRotation", false, 0, 1, 0.2f, delegate (TweenElement tween)
		{
			model.transform.rotation = Quaternion.Lerp(startRotation, originalRotation, tween.Value);
		});
	}
}
