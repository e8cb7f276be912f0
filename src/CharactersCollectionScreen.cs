/*
 * Singleton screen that shows every character of the current mountain as a grid of collection
 * items. Open clears the recently-unlocked flag, builds the character list once in the mountain's
 * screen order, and reveals the items one by one. Closing plays the Exit animation, whose end
 * hides the screen and every item, and the share button captures a screenshot with the reward's
 * share texts.
 */
using System.Collections;
using System.Collections.Generic;
using RensaVia.AudioManagement;
using UnityEngine;
using UnityEngine.UI;

public class CharactersCollectionScreen : Singleton<CharactersCollectionScreen>
{
	public GameObject screen;
	private Animator animator;
	public Button closeButton;
	public Button shareButton;

	[SerializeField] private CharacterCollectionItem[] items;

	[Space]
	public ShareScreenshootSettings screenshootShareSettings;

	private List<CharacterData> charactersData = new List<CharacterData>();

	public static bool AvaliableToOpen
	{
		get { return TutorialManager.Finished(TutorialKey.Climb); }
	}

	public static bool CharacterRencentlyUnlocked
	{
		get { return Instance.CharactersData.CharacterRecentlyUnlocked; }
	}

	private CharactersData CharactersData
	{
		get
		{
			return GameManager.CurrentMountainData.CharactersData;
		}
	}

	// Use this for initialization
	public override void Awake()
	{
		// A second copy destroys itself and never wires its buttons.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		animator = screen.GetComponent<Animator>();
		closeButton.onClick.AddListener(OnCloseButtonPress);
		shareButton.onClick.AddListener(OnShareButtonPress);
	}

	[ContextMenu("Setup")]
	public void Setup()
	{
		items = screen.GetComponentsInChildren<CharacterCollectionItem>();

		foreach (var item in items)
		{
			item.Setup();
		}
	}

	public void Open()
	{
		screen.SetActive(true);

		CharactersData.CharacterRecentlyUnlocked = false;

		// The list is built only on the first Open and reused afterwards.
		if (charactersData.Count == 0)
		{
			var screenOrder = CharactersData.charactersScreenOrder;

			foreach (var characterId in screenOrder)
			{
				charactersData.Add(CharactersData.GetCharacterDataById(characterId));
			}
		}

		StartCoroutine(InitializeItems());
	}

	private IEnumerator InitializeItems()
	{
		var currentItemIndex = 0;

		// Items pair with the list by index, one every 0.025 s, so 20 items finish in about half a
		// second.
		while (currentItemIndex < items.Length)
		{
			items[currentItemIndex].Initialize(charactersData[currentItemIndex]);
			currentItemIndex++;
			yield return new WaitForSeconds(0.025f);
		}
	}

	private void OnCloseButtonPress()
	{
		Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.CloseButtonPress);
		animator.SetTrigger("Exit");
	}

	private void OnShareButtonPress()
	{
		// The texts are copied into the settings before the screenshot is taken.
		screenshootShareSettings.shareTexts = RewardsAdministrator.GetDataByType(RewardType.MountainCharacter).screenshootShareTexts.ToArray();
		screenshootShareSettings.TakeFullScreenshoot();
	}

	public void OnEnterAnimationEnd()
	{
	}

	public void OnExitAnimationEnd()
	{
		screen.SetActive(false);

		foreach (var item in items)
		{
			item.Hide();
		}
	}
}
