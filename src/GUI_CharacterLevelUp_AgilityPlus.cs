/*
 * Raises the character's pending agility by one, spends one bonus point and redraws all five
 * level-up labels. A press is handed to Invoke with no delay, and a flag makes new presses do
 * nothing until that call has run.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_AgilityPlus: MonoBehaviour {

	private bool buttonEngaged = false;

	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		// A point must be left to spend. With 2 points, two presses raise agility by 2 and leave
		// 0, and a third press changes nothing.
		if (Core.instance.levelUpLevelPoints > 0) {
			Core.instance.levelUpAgility += 1; Core.instance.levelUpLevelPoints -= 1;
			// Every label is rewritten, not only the two values that changed.
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilité:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalité:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}
	
}
