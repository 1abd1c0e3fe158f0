using UnityEngine;

/// <summary>
/// Fades the camera's picture to black: fadeLevel goes from 0 (clear) to 1 (black).
/// </summary>
public class CameraFadeControl : MonoBehaviour
{
    private float fadeDuration;

    public float fadeLevel;

    public void fadeOut(float duration)
    {
        fadeDuration = duration;
        fadeLevel = 0f;
        CancelInvoke("StepFade");
        InvokeRepeating("StepFade", 0f, Time.deltaTime);
    }

    /// <summary>
    /// A new scene starts clear.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        CancelInvoke("StepFade");
        fadeLevel = 0f;
    }

    private void StepFade()
    {
        fadeLevel = fadeDuration > 0f ? Mathf.Clamp01(fadeLevel + Time.deltaTime / fadeDuration) : 1f;
        if (fadeLevel >= 1f)
        {
            CancelInvoke("StepFade");
        }
    }
}
