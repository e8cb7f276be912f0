/*
 * Per-mountain set of collectible item assets with counts of locked and unlocked items. It adds
 * items under unused random ids, deletes them along with their assets, and unlocks a random locked
 * one, whose state lives in each item's saved preferences.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionData : ScriptableObject
{
	public int mountainId;

	public List<CollectionItemData> itemsData = new List<CollectionItemData>();

	public int Count
	{
		get { return itemsData.Count; }
	}

	public int LockedItems
	{
		get
		{
			var lockedItems = 0;

			for (var i = 0; i < itemsData.Count; i++)
			{
				if (itemsData[i].Lock)
				{
					lockedItems++;
				}
			}

			return lockedItems;
		}
	}

	public int UnlockedItems
	{
		// e.g. 10 items with 3 locked gives 7.
		get { return Count - LockedItems; }
	}

	public bool ItemRecentlyUnlocked
	{
		// True when any item has its flag set; assigning clears the flag on every item.
		get { return itemsData.Find(itemData => itemData.RecentlyUnlocked) != null; }
		set
		{
			foreach (var item in itemsData)
			{
				item.RecentlyUnlocked = false;
			}
		}
	}

	public static CollectionData Create(int mountainId, Object parentObject)
	{
		var collectionData = CreateInstance<CollectionData>();
		collectionData.name = "CollectionData";
		collectionData.mountainId = mountainId;

		return collectionData;
	}

	public void AddItem()
	{
		var randomId = Random.Range(10, 1000);

		// Rerolls until no existing item uses the id.
		while (itemsData.Exists(itemData => itemData.UniqueId == randomId))
		{
			randomId = Random.Range(10, 100);
		}

		itemsData.Add(CollectionItemData.Create(this, randomId, this));
	}

	public void DeleteItem(CollectionItemData item)
	{
		itemsData.Remove(item);
		item.Delete();
	}

	public CollectionItemData UnlockRandomItem()
	{
		var lockedItems = GetItemsDataWithLockState(true);
		// Throws on the empty list when no item is locked.
		var selectedItem = lockedItems[Random.Range(0, lockedItems.Count)];
		selectedItem.Lock = false;

		return selectedItem;
	}

	public List<CollectionItemData> GetItemsDataWithLockState(bool lockState)
	{
		var itemsWithLockState = new List<CollectionItemData>();

		foreach (var itemData in itemsData)
		{
			if (itemData.Lock == lockState)
			{
				itemsWithLockState.Add(itemData);
			}
		}

		return itemsWithLockState;
	}
}
