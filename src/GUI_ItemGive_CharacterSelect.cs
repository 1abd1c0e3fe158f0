/*
 * Gives the item selected on the character sheet to the party member this button stands for,
 * acting at once on press-down with no delay or repeat guard. The item is unequipped, appended to
 * the receiver's inventory and removed from the giver's slot. Stats and the sheet are then
 * recomputed and the give panel is hidden.
 */
using UnityEngine;

public class GUI_ItemGive_CharacterSelect : MonoBehaviour
{
    public int characterIndex;

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            this.PerformButtonAction();
        }
    }

    private void PerformButtonAction()
    {
        // The message is built before the move, while characterSheetSlotIndex still points at the
        // given item.
        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] donne [FFCC00]{1}[FFFFFF] à [77FF00]{2}[FFFFFF].", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].caption, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].GetComponent<Item>().caption, Party.instance.Characters[characterIndex].caption), false, false);
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].isEquipped = false;
        Party.instance.Characters[characterIndex].Inventory.Add(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex]);
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory.RemoveAt(Core.instance.characterSheetSlotIndex);
        Core.instance.SetStateInterfaceCharacterSheet(true);
        Party.instance.CalculateCharacterStats();
        Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
        NGUITools.SetActive(Core.instance.UIItemGiveCollection, false);
    }
}
