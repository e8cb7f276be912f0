/*
 * Damagable variant that shows its remaining hits as a camera-facing number and picks a damage
 * texture from the share of hits left.
 */
using RensaVia.AudioManagement;
using TMPro;
using UnityEngine;

public class JigsawBox : Damagable
{
    private TextMeshProUGUI counterText;

    public override void Awake()
    {
        base.Awake();

        counterText = GetComponentInChildren<TextMeshProUGUI>();
        // Turns the text's parent to the camera's rotation once in Awake, so the counter reads
        // face-on.
        counterText.transform.parent.rotation = CameraController.Instance.transform.rotation;
    }

    public override void Start()
    {
        // Start does not call the base, so leftHits is not filled from maxHits here; if it is
        // still zero, it defaults to 3.
        if (leftHits == 0)
        {
            leftHits = 3;
        }

        UpdateVisualInformation();
    }

    public override void TakeDamage(int damageDirection)
    {
        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.GenericCollision);

        // Unlike the base, the visuals update even on the final hit, since Destroy takes effect
        // only after this call.
        UpdateLeftHits();
        UpdateVisualInformation();
        DoVisualEfects(damageDirection);
    }

    private void UpdateVisualInformation()
    {
        counterText.text = leftHits.ToString();

        // Hits per damage stage. For example, maxHits 9 with 2 textures gives 3, and maxHits 2 with
        // 2 textures gives 0.67.
        float hitsForDamage = (float)maxHits / (damageTextures.Length + 1);
        int damageTextureIndex = (int)Mathf.Floor(leftHits / hitsForDamage);
        // With maxHits 9, two textures and 4 hits left, the index is floor(4/3) = 1, so texture 0
        // is shown. With 7 left the index is 2, which is out of range, so the texture is kept.
        if (damageTextureIndex < damageTextures.Length)
        {
            UpdateTexture((damageTextures.Length) - 1 - damageTextureIndex);
        }
    }
}
