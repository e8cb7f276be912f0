/*
 * Shows mud particles and hides them one at a time in shuffled order; Enable rebuilds the shuffle
 * and must run before HideParticle.
 */
using UnityEngine;

public class MudEffect : Singleton<MudEffect> {

	public GameObject content;
	public Animator[] particles;

	private ShuffleList<Animator> shuffleParticles;

	public void Enable () {
		shuffleParticles = new ShuffleList<Animator>(particles);
		if (!content.activeSelf) {
	   		content.SetActive(true);
		} else {
			foreach (Animator particle in particles) {
				particle.SetTrigger("Show");
			}
		}
	}

	public void HideParticle () {
		shuffleParticles.GetNextElement().SetTrigger("Hide");
	}
}
