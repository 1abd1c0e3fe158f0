/*
 * Steps the character sheet forward through the four party slots after a delayed press. A press
 * schedules PerformButtonAction half a second later. That method advances and wraps
 * Core.instance.characterSheetCharacterIndex, then redraws the sheet through
 * GUI_CharacterSheet_ShowHide.UpdateCharacterSheet. If the newly shown character has unspent pool
 * points, it also opens the level-up panel.
 */
using UnityEngine;

public class GUI_CharacterSheet_NextCharacter : MonoBehaviour
{
	private bool buttonEngaged = false;
	
	private void OnPress(bool isDown)
	{
		if (isDown)
		{				
			// buttonEngaged blocks further presses until the scheduled action runs and clears it,
			// so rapid taps within the 0.5 second delay advance only once.
			if (!this.buttonEngaged)
			{
				this.buttonEngaged = true;
				// Invoke finds the method by its string name, so renaming PerformButtonAction
				// would stop the button from acting.
				this.Invoke("PerformButtonAction", 0.5f);
			}
		}
	}
	
	private void PerformButtonAction()
	{
		this.buttonEngaged = false;
		Core.instance.characterSheetCharacterIndex += 1;
		// Indices wrap at four: from 3 the increment gives 4, which resets to 0.
		if (Core.instance.characterSheetCharacterIndex == 4)
		{
			Core.instance.characterSheetCharacterIndex = 0;
		}
		Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
		
		// The level-up panel is seeded with the base stats, not the effective ones the sheet
		// shows, and the remaining pool points become the bonus budget.
		if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].poolPointsRemaining > 0)
		{
			NGUITools.SetActive(Core.instance.UICharacterLevelUpCollection, true);
			Core.instance.SetStateInterfaceCharacterSheet(false);
			Core.instance.levelUpAgility = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].agility;
			Core.instance.levelUpBrawn = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].brawn;
			Core.instance.levelUpIntellect = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].intellect;
			Core.instance.levelUpVitality = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].vitality;
			Core.instance.levelUpLevelPoints = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].poolPointsRemaining;
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilit<:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalit<:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus :[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}
}
