/*
 * Closes the conduit rod panel half a second after a press, returns the interface to
 * character-sheet state and redraws the sheet for the character being viewed.
 */
using UnityEngine;

public class GUI_ConduitRod_Close : MonoBehaviour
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
        // Cleared first so the button can be pressed again.
        buttonEngaged = false;
        NGUITools.SetActive(Core.instance.UIConduitCollection, false);
        Core.instance.SetStateInterfaceCharacterSheet(true);
        Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
    }
}
