/*
 * Switches from character creation back to the main menu 0.25 s after a press.
 */
using UnityEngine;

public class GUI_CharacterCreation_Back : MonoBehaviour
{
	private bool buttonEngaged = false;
	private GameObject globalManager;
	private GameObject narration;

	private void OnPress(bool isDown)
	{
		// buttonEngaged drops further presses during the delay, until PerformButtonAction clears
		// it.
		if (isDown && buttonEngaged == false) {
			buttonEngaged = true;
			Invoke("PerformButtonAction", 0.25f);
		}
	}
	
	private void PerformButtonAction()
	{
		buttonEngaged = false;
		
		NGUITools.SetActive(Core.instance.UICharacterCreationCollection, false);
		NGUITools.SetActive(Core.instance.UIMainMenuCollection, true);
		GUI__Logic_MainMenu.instance.SetStateMainMenu();
	}
}
