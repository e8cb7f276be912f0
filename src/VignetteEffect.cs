/*
 * Screen-space vignette that follows the character. Each Update it centers a circle on the
 * character and sizes it from the canvas diagonal times percent. It then stretches four parts to
 * fill the gaps around the circle. Lerp and LerpFromCurrent tween percent and turn the effect on
 * the first time either is called.
 */
using UnityEngine;

/// <summary>
/// Manage the vignette effect of the character.
/// </summary>
public class VignetteEffect : Singleton<VignetteEffect>
{
    public RectTransform canvas;
    public RectTransform circle;
    public RectTransform[] parts;
    [UnityEngine.Range(0f, 1f)]
    public float percent;
    [UnityEngine.Range(0f, 1f)]
    public float offset;

    private bool enabled;

    public override void Awake()
    {
        base.Awake();

    }

    public void Update()
    {
        if (!enabled)
        {
            return;
        }

        // The character's world position is moved into this object's local space and flattened to
        // z = 0.
        Vector3 fixedPosition = transform.InverseTransformPoint(CharacterBase.Character.Position);
        fixedPosition.z = 0;
        circle.localPosition = fixedPosition;

        // The canvas size is widened by twice the circle's offset on each axis, so a full-size
        // circle still reaches the far corner. For example, a 1000 × 600 canvas with the circle at
        // center gives sqrt(1000² + 600²) ≈ 1166.2.
        float diagonal = Mathf.Sqrt(Mathf.Pow(canvas.sizeDelta.x + Mathf.Abs(circle.anchoredPosition.x) * 2, 2f) + Mathf.Pow(canvas.sizeDelta.y + Mathf.Abs(circle.anchoredPosition.y) * 2, 2f));
        float scale = diagonal + diagonal * offset;

        circle.sizeDelta = Vector2.one * scale * percent;

        // Half of the width left over beside the circle. With percent 0.5 and offset 0, the circle
        // is about 583.1 wide, so this is (1000 − 583.1) / 2 ≈ 208.45.
        float positionX = (canvas.sizeDelta.x - circle.sizeDelta.x) / 2;
        float positionY = (canvas.sizeDelta.y - circle.sizeDelta.y) / 2;


        // The left and right parts shift with the circle's x position and are clamped so they
        // never get a negative width.
        parts[0].sizeDelta = new Vector2(Mathf.Clamp(positionX + circle.anchoredPosition.x, 0, float.MaxValue), circle.sizeDelta.y);
        parts[1].sizeDelta = new Vector2(Mathf.Clamp(positionX - circle.anchoredPosition.x, 0, float.MaxValue), circle.sizeDelta.y);

        parts[0].anchoredPosition = new Vector2(parts[0].anchoredPosition.x, circle.anchoredPosition.y);
        parts[1].anchoredPosition = new Vector2(parts[1].anchoredPosition.x, circle.anchoredPosition.y);

        // The same is done vertically for parts 2 and 3.
        parts[2].sizeDelta = new Vector2(parts[2].sizeDelta.x, Mathf.Clamp(positionY - circle.anchoredPosition.y, 0, float.MaxValue));
        parts[3].sizeDelta = new Vector2(parts[3].sizeDelta.x, Mathf.Clamp(positionY + circle.anchoredPosition.y, 0, float.MaxValue));
    }

    public void Lerp(float start, float end, float duration)
    {
        Tween.Create(gameObject, "VignetteEffectLerp", false, start, end, duration, tween =>
        {
            percent = tween.Value;
        });

        if (!enabled)
        {
            enabled = true;
            circle.gameObject.SetActive(true);
            // Runs the layout at once, so the circle is placed before the next frame draws.
            Update();
        }
    }

    public void LerpFromCurrent(float end, float duration)
    {
        // Starts from the current percent, so the tween continues without a jump.
        Tween.Create(gameObject, "VignetteEffectLerp", false, percent, end, duration, tween =>
        {
            percent = tween.Value;
        });

        if (!enabled)
        {
            enabled = true;
            circle.gameObject.SetActive(true);
            Update();
        }
    }
}
