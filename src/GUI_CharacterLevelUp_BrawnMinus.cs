/*
 * Lowers the character's pending brawn by one and gives back one bonus point, then redraws all
 * five level-up labels. A press sets a flag and runs the step through Invoke with no delay; the
 * flag clears when it runs.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_BrawnMinus: MonoBehaviour {
	
	private bool buttonEngaged = false;
	
	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		// Pending brawn may not drop below the brawn already stored on the character. With brawn 8
		// and pending 9, the test 8 >= 8 passes and pending becomes 8; the next press tests 7 >= 8
		// and does nothing.
		if (Core.instance.levelUpBrawn - 1 >= Party.instance.Characters[Core.instance.characterSheetCharacterIndex].brawn) {
			Core.instance.levelUpBrawn -= 1; Core.instance.levelUpLevelPoints += 1;
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilité:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalité:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}
	
}
