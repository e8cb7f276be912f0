/*
 * Wraps one piece's saved lock state and flags pieces unlocked since their picture last
 * initialised them.
 */
using System;
using UnityEngine;

[Serializable]
public class JigsawPictureDataElement {

	[SerializeField, HideInInspector]
	private JigsawPictureData pictureData;
	public int id;
	[SerializeField, HideInInspector]
	private bool unlocked;
	
	public JigsawPictureDataElement (JigsawPictureData pictureData, int id) {
		this.pictureData = pictureData;
		this.id = id;
	}

	public string LockKey => $"JigsawLock_M{pictureData.mountainId}_PID{pictureData.id}_ID{id}";

	/// <summary>
	/// Pieces never saved read as locked, and only a change from locked to unlocked raises the
	/// Unlocked flag.
	/// </summary>
	public bool Lock {
		get { return ExtendedPlayerPrefs.GetBool(LockKey, true); }
		set {
			if (Lock && !value) {
				unlocked = true;
			}
			ExtendedPlayerPrefs.SetBool(LockKey, value);
		}
	}

	public bool Unlocked {
		get { return unlocked;  }
		set { unlocked = value; }
	}
}
