/*
 * Describes one jigsaw picture of a mountain: its sprite and 18 pieces whose lock state is kept in
 * player prefs through each element. UnlockRandomJigsaw picks uniformly among the pieces still
 * locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JigsawPictureData : ScriptableObject {

	public const int JigsawCount = 18;

	/// <summary>
	/// mountainId is 1-based: mountain 1 maps to index 0.
	/// </summary>
	public MountainData MountainData => MountainsAdministrator.MountainsData[mountainId - 1];

	public int mountainId;
	public int id;
	public Sprite pictureSprite;
	public List<JigsawPictureDataElement> jigsawsData = new List<JigsawPictureDataElement>();

	/// <summary>
	/// Mountain 2, picture 5 gives "JigsawPicture2_ID5".
	/// </summary>
	public string Key => $"JigsawPicture{mountainId}_ID{id}";

	/// <summary>
	/// Counts the pieces that are still locked and so can still be unlocked.
	/// </summary>
	public int UnlockeableJigsaws {
		get {
			int count = 0;
			for (int i = 0; i < jigsawsData.Count; i++) {
				if (jigsawsData[i].Lock) {
					count++;
				}
			}
			return count;
		}
	}

	public static JigsawPictureData Create (int mountainId, int id, UnityEngine.Object parentObject) {
		JigsawPictureData asset = CreateInstance<JigsawPictureData>();
		asset.name = "JigsawPicture_" + id;
		asset.id = id;
		asset.mountainId = mountainId;
		for (int i = 0; i < JigsawCount; i++) {
			// Piece ids run from 1 to 18.
			asset.jigsawsData.Add(new JigsawPictureDataElement(asset, i + 1));
		}
		return asset;
	}

	public JigsawPictureDataElement UnlockRandomJigsaw () {
		List<JigsawPictureDataElement> lockedJigsaws = GetJigsawsWithLockState(true);
		// Returns null once every piece is unlocked.
		if (lockedJigsaws.Count == 0) {
			return null;
		}
		// Random.Range with int bounds excludes the maximum, so any index of the list can be
		// picked.
		JigsawPictureDataElement element = lockedJigsaws[UnityEngine.Random.Range(0, lockedJigsaws.Count)];
		element.Lock = false;
		return element;
	}

	public List<JigsawPictureDataElement> GetJigsawsWithLockState (bool lockState) {
		List<JigsawPictureDataElement> matchingJigsaws = new List<JigsawPictureDataElement>();
		foreach (JigsawPictureDataElement element in jigsawsData) {
			if (element.Lock == lockState) {
				matchingJigsaws.Add(element);
			}
		}
		return matchingJigsaws;
	}
}
