/*
 * Equips the armor chosen by name for the selected character. A changed choice unequips every
 * armor item and marks the first item with the chosen name, unless it is "Non". The name is then
 * stored, and stats and the sheet are refreshed.
 */
using UnityEngine;

public class GUI_CharacterSheet_EquipItemArmor: MonoBehaviour {
	
	public void OnSelectionChange(string selectedItemName){
		// Choosing the armor already worn does nothing at all.
		if (selectedItemName != Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor) {
			foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory) {
				if (item.itemType == Core.ItemType.Armor) {item.isEquipped = false;}
			}
			if (selectedItemName != "Non") {
				Party.instance.MarkFirstEquipped(Core.instance.characterSheetCharacterIndex, selectedItemName);
			}
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor = selectedItemName;
			Party.instance.CalculateCharacterStats();
			Core.instance.UICharacterSheetCollection.gameObject.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
		}
	}
	
}
