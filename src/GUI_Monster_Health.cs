/*
 * Drives the monster health display through an NGUI slider, reached by a lazily created singleton.
 */
using UnityEngine;

public class GUI_Monster_Health : MonoBehaviour
{
    private static GUI_Monster_Health privInstance;
    private UISlider _uiSlider;

    /// <summary>
    /// Returns the cached instance, or else the first one found in the scene, or else a new
    /// GameObject carrying this component, so the getter does not return null.
    /// </summary>
    public static GUI_Monster_Health instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(GUI_Monster_Health)) as GUI_Monster_Health;
            }

            if (privInstance == null)
            {
                GameObject container = new GameObject("GUI_Monster_Health");
                privInstance = container.AddComponent(typeof(GUI_Monster_Health)) as GUI_Monster_Health;
            }

            return privInstance;
        }
    }

    /// <summary>
    /// The slider on this same GameObject is fetched on the first call and cached.
    /// </summary>
    public void UpdateValue(float newValue)
    {
        if (_uiSlider == null)
        {
            _uiSlider = GetComponent<UISlider>();
        }

        _uiSlider.sliderValue = newValue;
    }
}
