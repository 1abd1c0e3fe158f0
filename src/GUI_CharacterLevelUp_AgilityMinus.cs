/*
 * Lowers the character's pending agility on the level-up screen by one and gives back one bonus
 * point, then redraws all five level-up labels. A press sets a flag and hands the work to Invoke,
 * which runs it a quarter second later.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_AgilityMinus: MonoBehaviour {
	
	private bool buttonEngaged = false;
	
	private void OnPress(bool isDown){
		// The flag makes further presses do nothing until the scheduled action has run and cleared
		// it, so fast tapping gives at most one step per delay.
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0.25f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		// Pending agility may not drop below the character's committed agility. With agility 10
		// and pending 11, the test 10 >= 10 passes and pending becomes 10; the next press tests 9
		// >= 10 and changes nothing.
		if (Core.instance.levelUpAgility - 1 >= Party.instance.Characters[Core.instance.characterSheetCharacterIndex].agility) {
			Core.instance.levelUpAgility -= 1; Core.instance.levelUpLevelPoints += 1;
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilité:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalité:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}
	
}
