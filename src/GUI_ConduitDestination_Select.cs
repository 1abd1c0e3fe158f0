/*
 * Teleports the party to the Destination zone set on this button once the teleport sound finishes,
 * unless the party is already there. A press waits 0.25 seconds, then closes the destination list
 * and the character sheet. It then plays the sound, saves the game and schedules Teleport for the
 * length of the clip. Teleport passes the zone to Core and loads the Loader scene.
 */
using UnityEngine;

public class GUI_ConduitDestination_Select : MonoBehaviour
{
    public string Destination = string.Empty;
    private bool buttonEngaged;

    private void HideCharacterSheet()
    {
        Core.instance.viewingCharacterSheet = false;
        NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, true);
        NGUITools.SetActive(Core.instance.UIMovementCollection, true);
        NGUITools.SetActive(Core.instance.UICharacterSheetCollection, false);
        Location.instance.UpdateForSelectedControlScheme();
    }

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            this.Invoke("PerformButtonAction", 0.25f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        Core.instance.SetStateInterfaceCharacterSheet(true);
        NGUITools.SetActive(Core.instance.UIConduitDestinationCollection, false);
        this.HideCharacterSheet();

        // Comparing with the current location prevents a reload into the same zone; movement is
        // disabled and the game saved only when the zones differ.
        if (Destination != Location.instance.location)
        {
            Core.instance.movementEnabled = false;
            Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerTeleport);
            Core.instance.SaveGame();
            // Delaying by the clip length lets the sound finish before the scene changes.
            this.Invoke("Teleport", Player.instance.soundPlayerTeleport.length);
        }
        else
        {
            Feedback.instance.ShowFeedback("Vous êtes déjà dans cette zone.", false, false);
        }

        Core.instance.worldInteractionEnabled = true;
    }

    private void Teleport()
    {
        Core.instance.DestroyHudTextManagers();
        Core.instance.destinationLocation = Destination;
        Core.instance.destinationSpawn = 100;
        Core.instance.movementEnabled = true;
        Application.LoadLevel("Loader");
    }
}
