/*
 * Reacts to a new choice in the character sheet's weapon popup for the character at
 * Core.instance.characterSheetCharacterIndex. It unequips every weapon, marks the chosen one
 * equipped, stores its caption in equipWeapon, then recalculates stats and redraws the sheet. A
 * two-handed choice also unequips all shields and locks the shield list on "Non".
 */
using UnityEngine;

public class GUI_CharacterSheet_EquipItemWeapon : MonoBehaviour
{
    public GUI_CharacterSheet_EquipItemWeapon()
    {
    }

    public void OnSelectionChange(string selectedItemName)
    {
        // Picking the weapon that is already equipped does nothing.
        if (selectedItemName != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon)
        {
            // Only the first inventory item whose caption matches decides; with no match, as for
            // "Non", the weapon counts as one-handed.
            bool isThisItemTwoHanded = false;
            foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
            {
                if (item.caption == selectedItemName)
                {
                    isThisItemTwoHanded = item.isTwoHanded;
                    break;
                }
            }
            // The shield list is re-enabled on every change, so switching back to a one-handed
            // weapon unlocks it.
            UIPopupList shieldList = Core.instance.UICharacterSheetEquipShieldList.GetComponent<UIPopupList>();
            shieldList.enabled = true;
            if (isThisItemTwoHanded)
            {
                foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
                {
                    if (item.itemType == Core.ItemType.Shield)
                    {
                        item.isEquipped = false;
                    }
                }
                shieldList.selection = "Non";
                shieldList.enabled = false;
            }
            foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
            {
                if (item.itemType == Core.ItemType.Weapon)
                {
                    item.isEquipped = false;
                }
            }
            // "Non" is the empty choice, so no item is marked equipped.
            if (selectedItemName != "Non")
            {
                Party.instance.MarkFirstEquipped(Core.instance.characterSheetCharacterIndex, selectedItemName);
            }
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon = selectedItemName;
            Party.instance.CalculateCharacterStats();
            Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
        }
    }
}
