/*
 * Dismisses the keyhole panel half a second after a press without unlocking, and returns to
 * playing mode.
 */
using UnityEngine;

public class GUI_KeyholeUse_Close : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        var keyhole = GameObject.FindGameObjectWithTag("EngagedKeyhole");
        // Untagging releases the keyhole so it is no longer treated as engaged.
        keyhole.tag = "Untagged";
        Core.instance.SetInterfaceMode("playing");
        NGUITools.SetActive(Core.instance.UIKeyholeCollection, false);
        Core.instance.worldInteractionEnabled = true;
    }
}
