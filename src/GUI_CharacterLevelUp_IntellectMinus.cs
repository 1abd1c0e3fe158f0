/*
 * Lowers the character's pending intellect by one and gives back one bonus point, then redraws all
 * five level-up labels. A press sets a flag and runs the step through Invoke with no delay; the
 * step clears the flag.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_IntellectMinus: MonoBehaviour {
	
	private bool buttonEngaged = false;
	
	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		// Pending intellect may not drop below the character's committed intellect. With intellect
		// 12 and pending 13, the test 12 >= 12 passes and pending becomes 12; the next press tests
		// 11 >= 12 and changes nothing.
		if (Core.instance.levelUpIntellect - 1 >= Party.instance.Characters[Core.instance.characterSheetCharacterIndex].intellect) {
			Core.instance.levelUpIntellect -= 1; Core.instance.levelUpLevelPoints += 1;
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilité:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalité:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}
	
}
