using System;
using UnityEngine;

/// <summary>
/// Full-screen black fade used around scene loads. The overlay is made on first use and kept
/// across scenes; fades run on unscaled time, so a paused game still fades.
/// </summary>
public static class FadeScreen
{
    /// <summary>
    /// Seconds of a full fade from clear to black or back.
    /// </summary>
    public const float FadeTime = 0.3f;

    private const string FadeTweenName = "Fade";

    // Its alpha is the fade: 0 clear, 1 black.
    private static CanvasGroup overlay;

    // True from a FadeIn until its onEnd; a FadeOut asked meanwhile (such as the boot scene's own
    // load event) is left out, since the load that onEnd starts fades out again.
    private static bool fadingIn;

    private static CanvasGroup Overlay
    {
        get
        {
            // Made again after the overlay is destroyed.
            if (overlay == null)
            {
                GameObject overlayObject = new GameObject(nameof(FadeScreen), typeof(Canvas), typeof(CanvasGroup));
                UnityEngine.Object.DontDestroyOnLoad(overlayObject);

                overlay = overlayObject.GetComponent<CanvasGroup>();
                overlay.alpha = 0f;
                overlay.blocksRaycasts = false;
            }

            return overlay;
        }
    }

    /// <summary>
    /// Fades to black, then calls onEnd. Input is blocked from the start. A fade started while
    /// another runs replaces it (the earlier onEnd is not called).
    /// </summary>
    public static void FadeIn(Action onEnd)
    {
        CanvasGroup fade = Overlay;
        fade.blocksRaycasts = true;
        fadingIn = true;

        Fade(fade, 1f, tween =>
        {
            fadingIn = false;
            if (onEnd != null) onEnd();
        });
    }

    /// <summary>
    /// Fades back from black; input is let through once clear.
    /// </summary>
    public static void FadeOut()
    {
        if (fadingIn && overlay != null) return;

        CanvasGroup fade = Overlay;

        Fade(fade, 0f, tween =>
        {
            fade.blocksRaycasts = false;
        });
    }

    private static void Fade(CanvasGroup fade, float targetAlpha, Action<TweenElement> onFinish)
    {
        // A fade from part way takes the part of FadeTime that is left.
        float duration = Mathf.Abs(targetAlpha - fade.alpha) * FadeTime;

        Tween.Create(fade.gameObject, FadeTweenName, true, fade.alpha, targetAlpha, duration, tween =>
        {
            fade.alpha = tween.Value;
        }, onFinish);
    }
}
