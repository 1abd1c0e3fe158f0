/*
 * Saves the game from the party sheet. A press plays the save sound and calls SaveGame once the
 * clip's length has passed; further presses do nothing in the meantime.
 */
using UnityEngine;

public class GUI_PartySheet_Save : MonoBehaviour {

	private bool buttonEngaged = false;

	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Player.instance.asSfx.PlayOneShot(Player.instance.soundSave); Invoke("PerformButtonAction", Player.instance.soundSave.length);}
	}
	
	private void PerformButtonAction(){
		buttonEngaged = false;
		Core.instance.SaveGame();
	}
	
}
