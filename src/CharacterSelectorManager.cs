/*
 * Drives the character selection screen for the current mountain. It listens to the scroll's
 * selection events and to the administrator's unlock event, restores the last chosen character on
 * Start, and keeps only one model spinning at a time. The last unlocked selection is kept in
 * PlayerPrefs so it survives restarts, and an editor context menu rebuilds the scroll's element
 * objects from the mountain's characters.
 */
using System.Linq;
using RensaVia.AudioManagement;
using UnityEngine;

public class CharacterSelectorManager : Singleton<CharacterSelectorManager>
{
	public const float CharacterZPosition = -200f;
	public CharacterSelectorScroll scroll;
	public Texture2D lockedCharacterTexture;
	public CharacterSelectorElement originalCharacterSelectorElement;

	public CharacterSelectorElement CurrentCharacter { get; private set; }

	private int LastSelectedCharacterId
	{
		// GetInt returns 0 when the key was never written, which Start treats as no saved choice
		// and replaces with the first character's id.
		get { return PlayerPrefs.GetInt("LastSelectedCharacterId"); }
		set { PlayerPrefs.SetInt("LastSelectedCharacterId", value); }
	}

	private MountainData MountainData
	{
		get { return GameManager.CurrentMountainData; }
	}

	public override void Awake()
	{
		base.Awake();
		scroll.onElementSelectionChange.AddListener(OnCharacterSelectionChange);
		CharactersDataAdministrator.OnCharacterUnlocked.AddListener(OnCharacterUnlocked);
	}

	// The administrator outlives the scene.
	private void OnDestroy()
	{
		CharactersDataAdministrator.OnCharacterUnlocked.RemoveListener(OnCharacterUnlocked);
	}

	private void Start()
	{
		if (LastSelectedCharacterId == 0)
		{
			LastSelectedCharacterId = MountainData.CharactersData.Characters[0].UniqueId;
		}

		scroll.Initialize(MountainData.CharactersData.Characters.ToArray());
		// Centres the saved character; the selection change is then fired with the same element as
		// old and new, so nothing is stopped and only its rotation starts.
		scroll.SetCurrentElementWithoutInterpolation(LastSelectedCharacterId);
		var currentCharacter = scroll.elements.First(character => character.characterData.UniqueId == LastSelectedCharacterId);
		OnCharacterSelectionChange(currentCharacter, currentCharacter);
	}

	[ContextMenu("Update Characters Scroll")]
	public void UpdateCharactersScroll()
	{
		var dropdownElementsTransform = scroll.content;

		// Keeps the first child, the template element, and destroys every clone; the template is
		// reused for character 0.
		while (dropdownElementsTransform.childCount > 1)
		{
			var element = dropdownElementsTransform.GetChild(1);
			DestroyImmediate(element.gameObject);
		}

		for (var i = 0; i < MountainData.CharactersData.Count; i++)
		{
			var characterData = MountainData.CharactersData.Characters[i];

			if (i == 0)
			{
				originalCharacterSelectorElement.Setup(characterData, lockedCharacterTexture);
			}
			else
			{
				// worldPositionStays is true here, but UpdateUI repositions every element
				// afterwards.
				var go = Instantiate(originalCharacterSelectorElement, dropdownElementsTransform, true).gameObject;
				go.name = "Element";

				var skinElement = go.GetComponent<CharacterSelectorElement>();
				skinElement.Setup(characterData, lockedCharacterTexture);
			}
		}

		scroll.elements = dropdownElementsTransform.GetComponentsInChildren<CharacterSelectorElement>().ToList();
		scroll.UpdateUI();
	}

	private void OnCharacterUnlocked(CharacterData characterData)
	{
		// Refreshes every element's padlock and texture, whichever character was unlocked.
		foreach (var element in scroll.elements) element.UpdateLockState();
	}

	private void OnCharacterSelectionChange(CharacterSelectorElement lastCharacter, CharacterSelectorElement currentCharacter)
	{
		if (lastCharacter != currentCharacter)
		{
			lastCharacter.StopModelRotation();
		}

		CurrentCharacter = currentCharacter;
		currentCharacter.StartModelRotation();

		// Only unlocked characters are saved, so a locked one browsed last is never restored on
		// the next launch.
		if (!currentCharacter.characterData.Lock)
		{
			LastSelectedCharacterId = currentCharacter.characterData.UniqueId;
		}
	}
}
