// A small working replacement of the NGUI 2 widgets the game's scripts use (NGUI itself can't be
// had), written from those scripts' calls. Widgets hold their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    private string labelText = string.Empty;

    public string text
    {
        get { return labelText; }
        set { labelText = value ?? string.Empty; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = string.Empty;
}

public class UIButtonColor : MonoBehaviour
{
}

/// <summary>A disabled button takes no press.</summary>
public class UIButton : UIButtonColor
{
    public bool isEnabled { get; set; } = true;
}

public class IgnoreTimeScale : MonoBehaviour
{
}

public class UISlider : IgnoreTimeScale
{
    private float value = 1f;

    /// <summary>From 0 to 1.</summary>
    public float sliderValue
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}

/// <summary>A new selection sends OnSelectionChange(selection) to the components on its object.</summary>
public class UIPopupList : MonoBehaviour
{
    private string selected = string.Empty;

    public List<string> items = new List<string>();

    public string selection
    {
        get { return selected; }
        set
        {
            if (selected != value)
            {
                selected = value;
                if (enabled)
                {
                    gameObject.SendMessage("OnSelectionChange", value, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}

/// <summary>A click toggles it; put it before the object's other scripts so they read the new state.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool isChecked { get; set; }

    private void OnClick()
    {
        isChecked = !isChecked;
    }
}

/// <summary>Typed text; the one who types sends OnSubmit to the object.</summary>
public class UIInput : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}

public static class NGUITools
{
    /// <summary>Activates or deactivates the object and its children.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        foreach (Transform child in go.transform)
        {
            SetActive(child.gameObject, state);
        }
        go.SetActive(state);
    }
}

public class UITweener : IgnoreTimeScale
{
    public float duration;
    protected float elapsed;
}

/// <summary>Moves the camera's field of view to the value over the duration.</summary>
public class TweenFOV : UITweener
{
    public float from;
    public float to;

    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        TweenFOV tween = go.GetComponent<TweenFOV>() ?? go.AddComponent<TweenFOV>();
        tween.from = go.GetComponent<Camera>().fieldOfView;
        tween.to = to;
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        GetComponent<Camera>().fieldOfView = from + (to - from) * t;
        if (t >= 1f)
        {
            enabled = false;
        }
    }
}
