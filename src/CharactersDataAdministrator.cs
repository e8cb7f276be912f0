/*
 * ScriptableObject asset holding all character data, reached through static accessors that lazily
 * load it from Resources at "Others/CharactersData". It reports whether any character is locked,
 * unlocks a random locked one and announces each unlock through onCharacterUnlocked, which the
 * selector manager listens to.
 */
using System.Collections.Generic;
using RensaVia.AudioManagement;
using UnityEngine;

[CreateAssetMenu(fileName = "CharactersDataAdministrator", menuName = "Character/Data Administrator", order = 3000)]
public class CharactersDataAdministrator : ScriptableObject
{
	private static CharactersDataAdministrator instance;

	public List<CharacterData> charactersData = new List<CharacterData>();

	[HideInInspector]
	public UnityEventT<CharacterData> onCharacterUnlocked = new UnityEventT<CharacterData>();

	private static CharactersDataAdministrator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load<CharactersDataAdministrator>("Others/CharactersData");
			}

			// A missing asset is only logged; null is returned and the static accessors then throw
			// on it.
			if (instance == null)
			{
				Debug.LogError("Characters Data Administrator din't found in Assets/Resources/Others/");
			}

			return instance;
		}
	}

	public static List<CharacterData> CharactersData
	{
		get { return Instance.charactersData; }
	}

	public static CharacterData DefaultCharacterData
	{
		get { return CharactersData[0]; }
	}

	public static bool HasUnlockeableCharacters
	{
		get
		{
			// True while any character is still locked.
			foreach (var characterData in CharactersData)
			{
				if (characterData.Lock)
				{
					return true;
				}
			}

			return false;
		}
	}

	public static UnityEventT<CharacterData> OnCharacterUnlocked
	{
		get { return Instance.onCharacterUnlocked; }
	}

	public void AddData()
	{
	}

	public void RemoveData(int dataIndex)
	{
		// The second argument allows destroying the asset itself; the list entry is removed
		// afterwards.
		DestroyImmediate(Instance.charactersData[dataIndex], true);
		Instance.charactersData.RemoveAt(dataIndex);
	}

	public static List<CharacterData> GetUnlockeableCharacters()
	{
		return Instance.charactersData.FindAll(characterData => characterData.Lock);
	}

	public static CharacterData UnlockRandomCharacter()
	{
		// Throws when nothing is locked, since Random.Range(0, 0) gives index 0 on an empty list;
		// check HasUnlockeableCharacters first.
		var unlockeableCharacters = GetUnlockeableCharacters();

		var selectedCharacter = unlockeableCharacters[Random.Range(0, unlockeableCharacters.Count)];
		selectedCharacter.Lock = false;

		Instance.onCharacterUnlocked.Invoke(selectedCharacter);

		return selectedCharacter;
	}
}
