/*
 * Two serializable data holders: a mountain membership flag with its id, and a list of characters.
 */
using System.Collections.Generic;

[System.Serializable]
public class MountainCharacterInfo
{
	public bool belongsMountain;
	public int mountainId;
}

[System.Serializable]
public class MountainCharacters
{
	public List<CharacterData> charactersData = new List<CharacterData>();
}
