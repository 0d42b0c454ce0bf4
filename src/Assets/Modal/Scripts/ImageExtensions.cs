/*
 * Extension helpers for UI Images and SpriteRenderers: alpha setting, colour and fill tweens,
 * sprite swaps and horizontal edge positions. The IEnumerator methods are meant to run as
 * coroutines, advancing one step per frame and then invoking the optional callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public static class ImageExtensions
{
    public static void SetAlpha(this Image image, float value)
    {
        // Values below 1 are taken as a 0–1 alpha and values above 1 as a 0–255 byte; e.g. 0.4
        // stays 0.4, 128 becomes about 0.502, exactly 1 gives 1, and anything over 255 is capped
        // at 1.
        float alphaValue = 0;

        if (value <= 0) alphaValue = 0;
        else if (value < 1) alphaValue = value;
        else if (value > 1 && value <= 255) alphaValue = value / 255;
        else if (value > 255 || value == 1) alphaValue = 1;

        image.color = new Color(image.color.r, image.color.g, image.color.b, alphaValue);
    }

    public static IEnumerator FillAmount(this Image image, Color start, Color end, int percent, float fillTime, Action callback = null)
    {
        // A percent outside 1–100 gives a target of 0; e.g. 150 empties the fill.
        float fillAmount = (percent > 0 && percent <= 100 ? percent / 100f : 0);

        // Progress grows by deltaTime/fillTime per frame, so the loop lasts about fillTime
        // seconds; lerping from the current fillAmount each frame makes the fill move fast at
        // first and then ease toward the target.
        for (float i = 0; i < 1f; i += (Time.deltaTime / fillTime))
        {
            image.fillAmount = Mathf.Lerp(image.fillAmount, fillAmount, i);
            image.color = Color.Lerp(start, end, i);
            yield return null;
        }

        if (callback != null) callback();
    }

    /// <summary>
    /// Keeps the image's RGB and only moves alpha from start to end.
    /// </summary>
    public static IEnumerator Fade(this Image image, float start, float end, float duration, Action callback = null)
    {
        Color startColor = new Color(image.color.r, image.color.g, image.color.b, start);
        Color endColor = new Color(image.color.r, image.color.g, image.color.b, end);

        for (float i = 0; i < 1f; i += (Time.deltaTime / duration))
        {
            image.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }

        if (callback != null) callback();
    }

    /// <summary>
    /// Fades to end and back to start, each leg taking half of duration; a 2 second call spends 1
    /// second each way.
    /// </summary>
    public static IEnumerator Fade(this SpriteRenderer renderer, float start, float end, float duration, Action callback = null)
    {
        Color startColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, start);
        Color endColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, end);

        var halfDuration = duration / 2;

        for (float i = 0; i < 1f; i += (Time.deltaTime / halfDuration))
        {
            renderer.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }

        for (float i = 0; i < 1f; i += (Time.deltaTime / halfDuration))
        {
            renderer.color = Color.Lerp(endColor, startColor, i);
            yield return null;
        }

        if (callback != null) callback();
    }

    /// <summary>
    /// Same round trip, but with separate lengths for the outward and return legs.
    /// </summary>
    public static IEnumerator Fade(this SpriteRenderer renderer, float start, float end, float startDuration, float endDuration, Action callback = null)
    {
        Color startColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, start);
        Color endColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, end);

        for (float i = 0; i < 1f; i += (Time.deltaTime / startDuration))
        {
            renderer.color = Color.Lerp(startColor, endColor, i);
            yield return null;
        }

        for (float i = 0; i < 1f; i += (Time.deltaTime / endDuration))
        {
            renderer.color = Color.Lerp(endColor, startColor, i);
            yield return null;
        }

        if (callback != null) callback();
    }

    public static void ChangeSprite(this SpriteRenderer renderer, Sprite sprite)
    {
        renderer.sprite = sprite;
    }

    public static void ChangeSprite(this Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    /// <summary>
    /// Transform x minus half the world-space bounds width, which matches the visible edge when the
    /// bounds are centred on the transform position.
    /// </summary>
    public static float LeftEdge(this SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.transform.position.x - spriteRenderer.bounds.extents.x;
    }

    public static float RightEdge(this SpriteRenderer spriteRenderer)
    {
        return spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x;
    }
}
