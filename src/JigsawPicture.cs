/*
 * Shows a picture made of jigsaw pieces. Setup caches the print image, piece elements and animator
 * into serialized fields. Open then sets the sprite, activates the object and initialises each
 * piece from the matching data entry. When the enter animation ends, the caller's callback runs
 * before pieces play pending unlock animations. The end of the exit animation deactivates the
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class JigsawPicture : MonoBehaviour {

	[SerializeField, HideInInspector]
	private Image pictureImage;
	[SerializeField, HideInInspector]
	private JigsawPictureElement[] jigsaws;
	private JigsawPictureData pictureData;

	[SerializeField, HideInInspector]
	private Animator animator;
	private Action onEnterAnimationEnd;

	public void Setup () {
		pictureImage = transform.Find("Back/Print").GetComponent<Image>();
		jigsaws = GetComponentsInChildren<JigsawPictureElement>();
		foreach (JigsawPictureElement element in jigsaws) {
			element.Setup();
		}
		animator = GetComponent<Animator>();
	}
	
	public void Open (JigsawPictureData pictureData, Action onEnterAnimationEnd) {
		this.pictureData = pictureData;
		this.onEnterAnimationEnd = onEnterAnimationEnd;
		pictureImage.sprite = pictureData.pictureSprite;
		gameObject.SetActive(true);
		InitilizeJigsaws();
	}

	private void InitilizeJigsaws () {
		// Pairs pieces with data by index in child order, so the data list needs at least as many
		// entries as there are pieces.
		for (int i = 0; i < jigsaws.Length; i++) {
			jigsaws[i].Initilize(pictureData.jigsawsData[i]);
		}
	}

	private void CheckIfJigsawsNeedsAnimate () {
		foreach (JigsawPictureElement element in jigsaws) {
			element.CheckIfNeedsAnimate();
		}
	}

	public void Close () {
		animator.SetTrigger("Exit");
	}

	private void OnEnterAnimationEnd () {
		if (onEnterAnimationEnd != null) {
			onEnterAnimationEnd();
		}
		CheckIfJigsawsNeedsAnimate();
	}

	private void OnExitAnimationEnd () {
		gameObject.SetActive(false);
	}
}
