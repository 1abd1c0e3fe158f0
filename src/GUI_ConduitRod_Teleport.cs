/*
 * Teleports the party to the zone picked in the conduit popup list, half a second after a press.
 * PerformButtonAction closes the conduit panel and the character sheet, then refuses in three
 * cases: the party carries a Block, the target is the current zone, or no Conduit in the scene is
 * active. Each refusal shows feedback and re-enables movement. On success it saves, plays the
 * teleport sound and calls Teleport when the clip ends; Teleport reads the popup selection again
 * and loads the Loader scene.
 */
using UnityEngine;

public class GUI_ConduitRod_Teleport : MonoBehaviour
{
    private bool buttonEngaged;
    /// <summary>
    /// Fetched from Core on the first action and cached; Teleport relies on it being set by then.
    /// </summary>
    private UIPopupList UIConduitListDestination;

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
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;

        if (UIConduitListDestination == null)
        {
            UIConduitListDestination = Core.instance.UIConduitListDestination.GetComponent<UIPopupList>();
        }

        Core.instance.SetStateInterfaceCharacterSheet(true);
        NGUITools.SetActive(Core.instance.UIConduitCollection, false);
        this.HideCharacterSheet();

        if (Party.instance.isCarryingBlock)
        {
            Feedback.instance.ShowFeedback("Téléportation impossible avec un [FFCC00]Bloc[FFFFFF].", false, false);
            Core.instance.movementEnabled = true;
        }
        else
        {
            if (UIConduitListDestination.selection != Location.instance.location)
            {
                var CanTravel = false;
                // CanTravel becomes true as soon as any Conduit is not deactivated; with no
                // Conduits in the scene it stays false and the rod refuses.
                Conduit[] allConduitsInScene = FindObjectsOfType(typeof(Conduit)) as Conduit[];

                foreach (Conduit conduit in allConduitsInScene)
                {
                    if (!conduit.isDeactivated)                    
                    {
                        CanTravel = true;
                    }
                }

                if (CanTravel)
                {
                    Core.instance.movementEnabled = false;
                    Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerTeleport);
                    Core.instance.SaveGame();
                    this.Invoke("Teleport", Player.instance.soundPlayerTeleport.length);
                }
                else
                {
                    Feedback.instance.ShowFeedback("La [FFCC00]baguette[FFFFFF] est incapable de vous téléporter dans une zone inconnue.", false, false);
                    Core.instance.movementEnabled = true;
                }
            }
            else
            {
                Feedback.instance.ShowFeedback("Vous êtes déjà dans cette zone.", false, false);
                Core.instance.movementEnabled = true;
            }
        }

        Core.instance.worldInteractionEnabled = true;
    }

    private void Teleport()
    {
        Core.instance.DestroyHudTextManagers();
        // The selection is read at teleport time, after the sound delay, not at press time.
        Core.instance.destinationLocation = UIConduitListDestination.selection;
        Core.instance.destinationSpawn = 100;
        Core.instance.movementEnabled = true;
        Application.LoadLevel("Loader");
    }
}
