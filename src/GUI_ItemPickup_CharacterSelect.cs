/*
 * Gives an item to the party member this button stands for, in one of two ways, chosen by whether
 * the character sheet is showing. With the sheet active, it moves the selected sheet slot to that
 * member. Otherwise it starts pickup of the world item tagged EngagedItem, closes the pickup panel
 * and returns to the playing mode that matches the camera pitch.
 */
using UnityEngine;

public class GUI_ItemPickup_CharacterSelect : MonoBehaviour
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
        if (Core.instance.UICharacterSheetCollection.activeInHierarchy)
        {
            // Held in a local before RemoveAt so it can still be unequipped after the slot index
            // shifts; giving to the sheet's own character moves the item to the end of the same
            // list.
            Item movedItem = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex];
            Party.instance.Characters[characterIndex].Inventory.Add(movedItem);
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory.RemoveAt(Core.instance.characterSheetSlotIndex);
            // The receiver carries it unequipped, and both members' stats and the sheet follow.
            movedItem.isEquipped = false;
            Party.instance.CalculateCharacterStats();
            Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
        }
        else
        {
            Item item = GameObject.FindGameObjectWithTag("EngagedItem").GetComponent<Item>();
            item.StartPickup(characterIndex);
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
}
