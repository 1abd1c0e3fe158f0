/*
 * Raises the character's pending vitality by one, spends one bonus point and redraws all five
 * level-up labels. A press goes through Invoke with no delay, and a flag makes new presses do
 * nothing until that call has run.
 */
using UnityEngine;

public class GUI_CharacterLevelUp_VitalityPlus: MonoBehaviour {

	private bool buttonEngaged = false;

	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		// Spending needs a point left. With 2 points, two presses raise vitality by 2 and leave 0,
		// and a third press has no effect.
		if (Core.instance.levelUpLevelPoints > 0) {
			Core.instance.levelUpVitality += 1; Core.instance.levelUpLevelPoints -= 1;
			// All five labels are rewritten each time, not only vitality and bonus.
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilité:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalité:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);

		}
	}
	
}
