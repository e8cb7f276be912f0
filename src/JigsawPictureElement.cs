/*
 * Sets a jigsaw piece's look from its data: pieces unlocked earlier show unlocked at once, while
 * freshly unlocked ones wait for CheckIfNeedsAnimate to play Unlock.
 */
using UnityEngine;

public class JigsawPictureElement : MonoBehaviour {

	private bool unlocked;

	[SerializeField, HideInInspector]
	private Animator animator;

	public void Setup () {
		animator = GetComponent<Animator>();
	}

    public void Initilize (JigsawPictureDataElement elementData) {
        if (!elementData.Unlocked && !elementData.Lock) {
			unlocked = false;
            animator.SetTrigger("StaticUnlock");
        }  else if (elementData.Unlocked) {
			unlocked = true;
		}
		// Consuming the flag lets Unlock play only once.
		elementData.Unlocked = false;
    }

	public void CheckIfNeedsAnimate () {
		if (unlocked) {
			animator.SetTrigger("Unlock");
		}
	}
}
