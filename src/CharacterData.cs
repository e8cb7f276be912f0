/*
 * Describes one character: its ids, mountain, model assets and unlock state. Lock,
 * RecentlyUnlocked and UnlockIndex live in player prefs under keys built from UniqueId, and
 * RecentlyUnlocked's key also includes mountainId. This makes the state persist by id, not by
 * asset. Create fills the ids on a new instance, and Save renames the asset after its texture.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterData", menuName = "Character/Data", order = 3001)]
public class CharacterData : ScriptableObject
{
    #region Properties

    [SerializeField] int uniqueId;
    [SerializeField] int localId;
    public int mountainId;

    public GameObject model;
    public Sprite spriteIcon;
    public Mesh mesh;
    public Texture2D texture;

    public bool defaultUnlocked;

    public int UniqueId => uniqueId;
    public int LocalId => localId;

    public string LockKey => string.Format("CharacterLock_ID{0}", UniqueId);
    public bool Lock
    {
        // With no stored value the character reads as locked, and a default-unlocked character
        // always reads as unlocked.
        get => !defaultUnlocked && ExtendedPlayerPrefs.GetBool(LockKey, true);
        set
        {
            if (defaultUnlocked) return;
            // Unlocking also raises the recently-unlocked flag; locking leaves that flag as it is.
            if (!value) RecentlyUnlocked = true;
            ExtendedPlayerPrefs.SetBool(LockKey, value);
        }
    }


    public string RecentlyUnlockedKey => string.Format("CharacterRecentlyUnlocked_M{0}_ID{1}", mountainId, UniqueId);
    public bool RecentlyUnlocked
    {
        get { return ExtendedPlayerPrefs.GetBool(RecentlyUnlockedKey); }
        set { ExtendedPlayerPrefs.SetBool(RecentlyUnlockedKey, value); }
    }

    // Unlock Index
    public string UnlockIndexKey => string.Format("CharacterUnlockIndex_ID{0}", UniqueId);
    public int UnlockIndex
    {
        // Reads 0 when the key was never written.
        get { return PlayerPrefs.GetInt(UnlockIndexKey); }
        set { PlayerPrefs.SetInt(UnlockIndexKey, value); }
    }

    #endregion

    #region Create&Delete

    public static CharacterData Create(int localId, int uniqueId, int mountainId, Object parentObject)
	{
		CharacterData characterData = CreateInstance<CharacterData>();

		characterData.name = "Unnamed";

        characterData.localId = localId;
        characterData.uniqueId = uniqueId;
        characterData.mountainId = mountainId;

        return characterData;
	}

	[ContextMenu("Delete")] 
	public void Delete() 
	{
		DestroyImmediate(this, true);
	}

    #endregion

    #region Custom data methods

    public void UpdateModel()
    {
    }

    #endregion

    #region Save & Load

    [ContextMenu("Save")]
    public void Save()
    {
        // The texture must be assigned, since its name is read here.
        name = "Character_" + texture.name;
    }

    #endregion
}
