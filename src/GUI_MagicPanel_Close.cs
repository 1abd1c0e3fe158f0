/*
 * Closes the caster and shaman spell panels half a second after a press, and hands interaction
 * back to the world.
 */
using UnityEngine;

public class GUI_MagicPanel_Close : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !this.buttonEngaged))
        {
            this.buttonEngaged = true;
            base.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        this.buttonEngaged = false;
        var isCoolingDown = false;

        // The mode returns to playing only when no party member is cooling down. The loop stops at
        // the first such member, and in that case the current interface mode is left as it is.
        foreach (Character character in Party.instance.Characters)
        {
            if (character.coolingDown)
            {
                isCoolingDown = true;
                break;
            }
        }

        if (!isCoolingDown)
        {
            Core.instance.SetInterfaceMode("playing");
        }

        Core.instance.worldInteractionEnabled = true;
        Core.instance.magicPanelOpen = false;
        NGUITools.SetActive(Core.instance.UICasterPanelCollection, false);
        NGUITools.SetActive(Core.instance.UIShamanPanelCollection, false);
    }
}
