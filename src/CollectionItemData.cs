/*
 * One collectible's asset data; its lock and recently-unlocked flags are persisted through
 * ExtendedPlayerPrefs under keys built from the mountain id and the item id.
 */
using UnityEngine;

public class CollectionItemData : ScriptableObject
{
	[SerializeField, HideInInspector] private CollectionData collectionData;
	[SerializeField, HideInInspector] private int uniqueId;

	public Sprite icon;

	public string collectableName;

	public string description;

	public int UniqueId
	{
		get { return uniqueId; }
	}

	public string LockKey
	{
		// e.g. mountain 2 and id 57 give "CollectionItemLock_M2_ID57".
		get { return string.Format("CollectionItemLock_M{0}_ID{1}", collectionData.mountainId, UniqueId); }
	}

	public bool Lock
	{
		// Locked by default until the key is first written.
		get { return ExtendedPlayerPrefs.GetBool(LockKey, true); }
		set
		{
			// Unlocking also raises RecentlyUnlocked; relocking leaves that flag as it is.
			if (!value)
			{
				RecentlyUnlocked = true;
			}

			ExtendedPlayerPrefs.SetBool(LockKey, value);
		}
	}

	public string RecentlyUnlockedKey
	{
		get { return string.Format("CollectionItemRecentlyUnlocked_M{0}_ID{1}", collectionData.mountainId, UniqueId); }
	}

	public bool RecentlyUnlocked
	{
		get { return ExtendedPlayerPrefs.GetBool(RecentlyUnlockedKey); }
		set { ExtendedPlayerPrefs.SetBool(RecentlyUnlockedKey, value); }
	}

	public static CollectionItemData Create(CollectionData collectionData, int id, Object parentObject)
	{
		var data = CreateInstance<CollectionItemData>();

		data.name = "CollectionItem_Unnamed";
		data.collectionData = collectionData;
		data.uniqueId = id;

		return data;
	}

	public void Delete()
	{
		DestroyImmediate(this, true);
	}

	[ContextMenu("Save")]
	public void Save()
	{
		if (icon == null)
		{
			return;
		}

		int renamingId = 0;

		// Names the asset from the icon's last two characters, or failing that its last one:
		// "coin_12" gives "Collectable_12", while "coin_7" fails on "_7" and gives
		// "Collectable_7"; if both fail the id stays 0.
		if (!int.TryParse(icon.name[icon.name.Length - 2] + "" + icon.name[icon.name.Length - 1], out renamingId))
		{
			int.TryParse(icon.name[icon.name.Length - 1] + "", out renamingId);
		}

		this.name = "Collectable_" + renamingId;
	}

	public void Initialize()
	{
		if (RecentlyUnlocked)
		{
			RecentlyUnlocked = false;
		}
	}
}
