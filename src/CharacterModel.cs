/*
 * Applies the loaded character's mesh and texture on Start, then records how far the top of the
 * rendered bounds sits above the object. LerpToPoint moves the model vertically toward a point
 * derived from that height, or toward a fixed -0.25.
 */
using UnityEngine;

public class CharacterModel : MonoBehaviour
{
	public float topPoint;


	MeshFilter meshFilter;
	MeshRenderer meshRenderer;


	private void Awake()
	{
		 meshFilter = GetComponent<MeshFilter>();
		 meshRenderer = GetComponent<MeshRenderer>();
	}

	private void Start()
	{
		// Apply mesh and texture
		SetModelData();
	}

	void SetModelData()
	{
		CharacterData characterData = GameManager.LoadedCharacterData;
		
		meshFilter.mesh = characterData.mesh;
		meshRenderer.material.mainTexture = characterData.texture;

		ComputePoints();
	}


	[ContextMenu("Compute Points")]
	public void ComputePoints()
	{
		Bounds bounds = meshRenderer.bounds;
		topPoint = bounds.max.y - transform.position.y;
	}

	public void LerpToPoint(bool lerpToTop, float progress)
	{
		float startingY = transform.localPosition.y;
		// For example, with topPoint 1.5 the top target is -1.25. A progress of 1 jumps straight
		// to the target.
		float finalY = lerpToTop ? -topPoint + 0.25f : -0.25f;

		transform.localPosition = new Vector3
		(
			transform.localPosition.x,
			Mathf.Lerp(startingY, finalY, progress),
			transform.localPosition.z
		);
	}
}
