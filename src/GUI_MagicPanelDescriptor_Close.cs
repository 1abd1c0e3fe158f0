/*
 * Hides the caster and shaman spell description panels half a second after a press, restores
 * character-sheet state and redraws the sheet of the character being viewed.
 */
using UnityEngine;

public class GUI_MagicPanelDescriptor_Close : MonoBehaviour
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
        Core.instance.SetStateInterfaceCharacterSheet(true);
        // Both panels are hidden because either one may be the panel that is open.
        NGUITools.SetActive(Core.instance.UICasterPanelDescriptorCollection, false);
        NGUITools.SetActive(Core.instance.UIShamanPanelDescriptorCollection, false);
        Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
    }
}
