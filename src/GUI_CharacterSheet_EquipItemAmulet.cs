/*
 * Equips the amulet chosen by name for the selected character. When the choice differs from the
 * current one, every amulet in the inventory is unequipped and the first item with that name is
 * marked equipped, unless the choice is "Non". The name is then stored, and stats and the sheet
 * are refreshed.
 */
using UnityEngine;

public class GUI_CharacterSheet_EquipItemAmulet: MonoBehaviour {
	
	public void OnSelectionChange(string selectedItemName){
		// Choosing the current amulet again does nothing, leaving inventory and stats untouched.
		if (selectedItemName != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet) {
			foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory) {
				if (item.itemType == Core.ItemType.Amulet) {item.isEquipped = false;}
			}
			if (selectedItemName != "Non") {
				Party.instance.MarkFirstEquipped(Core.instance.characterSheetCharacterIndex, selectedItemName);
			}
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet = selectedItemName;
			Party.instance.CalculateCharacterStats();
			Core.instance.UICharacterSheetCollection.gameObject.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
		}
	}
	
}
