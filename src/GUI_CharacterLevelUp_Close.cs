/*
 * Commits the level-up screen. It copies the four pending attributes and the unspent bonus points
 * onto the selected character, recomputes that character's HP and MP totals, then swaps the
 * level-up panel for the character sheet and redraws it. A press runs all of this half a second
 * later through Invoke.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_Close : MonoBehaviour {
	
	private bool buttonEngaged = false;

	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0.5f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;

		Party.instance.Characters[Core.instance.characterSheetCharacterIndex].agility = Core.instance.levelUpAgility;
		Party.instance.Characters[Core.instance.characterSheetCharacterIndex].brawn = Core.instance.levelUpBrawn;
		Party.instance.Characters[Core.instance.characterSheetCharacterIndex].intellect = Core.instance.levelUpIntellect;
		Party.instance.Characters[Core.instance.characterSheetCharacterIndex].vitality = Core.instance.levelUpVitality;
		// Points left unspent are kept on the character as its remaining pool.
		Party.instance.Characters[Core.instance.characterSheetCharacterIndex].poolPointsRemaining = Core.instance.levelUpLevelPoints;
		
		// These calls come after the attribute writes, so they read the committed values.
		Party.instance.CalculateCharacterHPTotal(Core.instance.characterSheetCharacterIndex, false);
		Party.instance.CalculateCharacterMPTotal(Core.instance.characterSheetCharacterIndex, false);
		
		NGUITools.SetActive(Core.instance.UICharacterLevelUpCollection, false);
		Core.instance.SetStateInterfaceCharacterSheet(true);
		// Stats are recalculated before the sheet is redrawn, so the sheet shows the new numbers.
		Party.instance.CalculateCharacterStats();
		Core.instance.UICharacterSheetCollection.gameObject.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
	}
	
}
