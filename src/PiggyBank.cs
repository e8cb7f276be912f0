/*
 * Damageable pig that, when hit, plays a hurt sound and animation and briefly swaps to a damage
 * texture.
 */
using System.Collections;
using RensaVia.AudioManagement;
using UnityEngine;

public class PiggyBank : MonoBehaviour, IDamagable
{
	public Texture2D originalTexture, damageTexture;
	private float resetTime;
	private MeshRenderer meshRenderer;
	private Animator animator;

	private void Awake()
	{
		meshRenderer = GetComponent<MeshRenderer>();
		animator = GetComponent<Animator>();
	}

	private void Start()
	{
		// The texture swap lasts half the character's default flip time, e.g. 0.4 s gives 0.2 s.
		resetTime = CharacterBase.Character.defaultFlipTime / 2;
	}

	private IEnumerator ChangeTexture()
	{
		meshRenderer.material.SetTexture("_MainTex", damageTexture);
		yield return new WaitForSeconds(resetTime);
		meshRenderer.material.SetTexture("_MainTex", originalTexture);
	}

	private void CreateCoin()
	{
		LevelManager.Instance.InstantiateCoin(transform.position + Vector3.up);
	}

	public void TakeDamage(int damageDirection)
	{
		Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.PigHurt);
		animator.SetTrigger("TakeDamage");
		// Each hit starts its own coroutine, so an earlier one can restore the texture while a
		// later one is still waiting.
		StartCoroutine(ChangeTexture());
	}

	public bool LastHit()
	{
		return false;
	}
}
