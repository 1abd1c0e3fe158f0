/*
 * Closes the item give panel half a second after a press, restores character-sheet state and
 * redraws the sheet of the character being viewed.
 */
using UnityEngine;

public class GUI_ItemGive_Close : MonoBehaviour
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
        Core.instance.SetStateInterfaceCharacterSheet(true);
        NGUITools.SetActive(Core.instance.UIItemGiveCollection, false);
        Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
    }
}
