/*
 * Dismisses the item pickup panel half a second after a press without taking the item, and hands
 * control back to the world.
 */
using UnityEngine;

public class GUI_ItemPickup_Close : MonoBehaviour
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
        // Removing the EngagedItem tag releases the item, so a later tag search will not find it.
        var item = GameObject.FindGameObjectWithTag("EngagedItem");
        item.tag = "Untagged";
        NGUITools.SetActive(Core.instance.UIItemPickupCollection, false);

        if (Movement.instance.lookingDown)
        {
            Core.instance.SetInterfaceMode("playingLookingDown");
        }
        else
        {
            Core.instance.SetInterfaceMode("playing");
        }

        Core.instance.worldInteractionEnabled = true;
    }
}
