/*
 * Closes the tutorial. Half a second after a press, it sets the interface mode to "playing", hides
 * all six tutorial panels whichever one was showing, and turns world interaction back on.
 */
using UnityEngine;

public class GUI_Tutorial_Close : MonoBehaviour {
	
	private bool buttonEngaged = false;

	
	private void OnPress(bool isDown){
		// The flag makes repeated presses do nothing until the delayed action has run and cleared
		// it.
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0.5f);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		Core.instance.SetInterfaceMode("playing");
		NGUITools.SetActive(Core.instance.UITutorial1Collection, false);
		NGUITools.SetActive(Core.instance.UITutorial2Collection, false);
		NGUITools.SetActive(Core.instance.UITutorial3Collection, false);
		NGUITools.SetActive(Core.instance.UITutorial4Collection, false);
		NGUITools.SetActive(Core.instance.UITutorial5Collection, false);
		NGUITools.SetActive(Core.instance.UITutorial6Collection, false);
		Core.instance.worldInteractionEnabled = true;
	}
	
}
