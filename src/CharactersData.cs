/*
 * Holds the character list for one mountain. AddCharacterData picks an unused local id from 10 to
 * 99 and builds the unique id by putting the mountain id in front of it. UnlockRandomCharacter
 * unlocks a locked character; for the first two unlocks it uses fixed ids instead of a random
 * pick. It then gives the unlocked character an unlock index one above the highest so far.
 * SortCharactersData orders a copy of the list by that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharactersData : ScriptableObject
{
    #region Variables

    public int mountainId;
    public List<CharacterData> characters = new List<CharacterData>();

    public List<int> charactersScreenOrder = new List<int>();

    #endregion

    #region Properties

    public int Count => characters.Count;
    public List<CharacterData> Characters => characters;
    public List<CharacterData> SorterdCharactersData { get; private set; }

    public bool CharacterRecentlyUnlocked
    {
        // Find returns null when no flag is set, which gives false.
        get => characters.Find(characterData => characterData.RecentlyUnlocked) != null;
        set
        {
            // Whatever value is assigned, the setter clears the flag on every character.
            foreach (CharacterData characterData in characters)
                characterData.RecentlyUnlocked = false;
        }
    }

    public bool HasUnlockeableCharacters => characters.FindAll(data => data.Lock).Count > 0;

    #endregion

    #region Create&Delete

    public static CharactersData Create(int mountainId, Object parentObject)
    {
        CharactersData charactersData = CreateInstance<CharactersData>();
        charactersData.name = "CharactersDatak";

        charactersData.mountainId = mountainId;

        return charactersData;
    }

    [ContextMenu("Add Character")]
    public void AddCharacterData()
    {
        // The upper bound of the int overload is exclusive, so ids range from 10 to 99. With
        // mountainId 3 and id 42, the unique id becomes 342.
        int randomId = Random.Range(10, 100);

        while (characters.Exists(characterData => characterData.LocalId == randomId))
        {
            randomId = Random.Range(10, 100);
        }

        characters.Add(CharacterData.Create(randomId, int.Parse($"{mountainId}{randomId}"), mountainId, this));
    }

    public void DeleteCharacterData(CharacterData characterData)
    {
        characters.Remove(characterData);
        characterData.Delete();
    }

    #endregion

    #region Gets

    public CharacterData GetCharacterDataById(int uniqueId)
    {
        return characters.Find(characterData => characterData.UniqueId == uniqueId);
    }

    #endregion

    #region Character Unlock

    public CharacterData UnlockRandomCharacter()
    {
        // Get a random available charater/skin
        var lockedCharacters = GetUnlockeableCharacters();
        // At least one locked character is needed; with an empty list, index 0 is out of range.
        CharacterData unlockData = lockedCharacters[Random.Range(0, lockedCharacters.Count)];

        // Each persisted flag is set once, so these overrides apply only to the first and second
        // calls.
        if (!ExtendedPlayerPrefs.GetBool("Character2"))
        {
            unlockData = characters.Find(characterData => characterData.UniqueId == 199);
            ExtendedPlayerPrefs.SetBool("Character2", true);
        }
        else if (!ExtendedPlayerPrefs.GetBool("Character3"))
        {
            unlockData = characters.Find(characterData => characterData.UniqueId == 177);
            ExtendedPlayerPrefs.SetBool("Character3", true);
        }

        // Unlock it
        unlockData.Lock = false;

        // Set lock notification
        unlockData.UnlockIndex = GetLastUnlockedCharacter().UnlockIndex + 1;

        return unlockData;
    }

    public List<CharacterData> GetUnlockeableCharacters()
    {
        return characters.FindAll(data => data.Lock);
    }

    CharacterData GetLastUnlockedCharacter()
    {
        // Fallback is the first character and wins only when no index exceeds 0.
        CharacterData lastUnlock = characters[0];
        int lastIndex = 0;

        foreach (CharacterData data in characters)
        {
            // The comparison is strict, so on a tie the earlier character in the list wins.
            if (data.UnlockIndex > lastIndex)
            {
                lastUnlock = data;
                lastIndex = data.UnlockIndex;
            }
        }

        return lastUnlock;
    }

    void SortCharactersData()
    {
        List<CharacterData> newList = new List<CharacterData>(characters);

        // List.Sort is unstable, so characters that share an index, such as all those at 0, can
        // come out in any order.
        newList.Sort((a, b) => a.UnlockIndex.CompareTo(b.UnlockIndex));

        SorterdCharactersData = newList;
    }
    #endregion
}
