using UnityEngine;

/// <summary>
/// Hands the player's touches on world objects to them as "Touched", while touch is enabled and
/// the world takes interaction.
/// </summary>
public class TouchControl : MonoBehaviour
{
    private static TouchControl privInstance;

    public bool touchEnabled = true;

    public static TouchControl instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(TouchControl)) as TouchControl;
            }
            if (privInstance == null)
            {
                GameObject touchObject = new GameObject("TouchControl");
                privInstance = touchObject.AddComponent(typeof(TouchControl)) as TouchControl;
            }
            return privInstance;
        }
    }

    public void Touch(GameObject target)
    {
        if (touchEnabled && Core.instance.worldInteractionEnabled)
        {
            target.SendMessage("Touched", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
