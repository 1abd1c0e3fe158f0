/*
 * Equips the shield chosen by name for the selected character. A changed choice unequips all
 * shields and any equipped two-handed weapon, and empties the weapon slot if such a weapon was
 * found. It then marks the first item with the chosen name unless that name is "Non", stores the
 * name, and refreshes stats and the sheet.
 */
using UnityEngine;

public class GUI_CharacterSheet_EquipItemShield: MonoBehaviour {

	public void OnSelectionChange(string selectedItemName){
		if (selectedItemName != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield) {
			bool hasTwoHanded = false;
			// This loop runs for any changed selection, "Non" included.
			foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory) {
				// An equipped two-handed weapon can't be held together with a shield, so it is put away.
				if (item.itemType == Core.ItemType.Weapon && item.isEquipped && item.isTwoHanded) {hasTwoHanded = true; item.isEquipped = false;}
				if (item.itemType == Core.ItemType.Shield) {item.isEquipped = false;}
			}
			// The weapon slot is set to "Non" only when a two-handed weapon was actually
			// unequipped; a one-handed weapon stays in place.
			if (hasTwoHanded){
				Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon = "Non";
			}
			if (selectedItemName != "Non") {
				Party.instance.MarkFirstEquipped(Core.instance.characterSheetCharacterIndex, selectedItemName);
			}
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield = selectedItemName;
			Party.instance.CalculateCharacterStats();
			Core.instance.UICharacterSheetCollection.gameObject.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
		}		
	}
	
}
