/*
 * Equips the ring chosen for the second ring slot of the selected character. When the choice
 * changes, rings are unequipped, the first item with the chosen name is marked unless it is "Non",
 * and the name is stored before stats and the sheet are refreshed.
 */
using UnityEngine;

public class GUI_CharacterSheet_EquipItemRing2: MonoBehaviour {
	
	public void OnSelectionChange(string selectedItemName){
		if (selectedItemName != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2) {
			foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory) {
				// Rings whose caption matches the first slot keep their flag. With slot 1 "A",
				// slot 2 "B" and "C" picked, B is cleared, A stays worn and C is marked.
				if (item.itemType == Core.ItemType.Ring && item.caption != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing1) {
					item.isEquipped = false;
				}
			}
			if (selectedItemName != "Non") {
				Party.instance.MarkFirstEquipped(Core.instance.characterSheetCharacterIndex, selectedItemName);
			}
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2 = selectedItemName;
			Party.instance.CalculateCharacterStats();
			Core.instance.UICharacterSheetCollection.gameObject.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
		}
	}
	
}
