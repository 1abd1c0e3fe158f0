/*
 * Returns from the save-slot selector to the main menu after a 0.25 s delay, swapping the two
 * collections and setting the main menu state.
 */
using UnityEngine;

public class GUI_GameSlotSelector_Back : MonoBehaviour
{
	private bool buttonEngaged = false;

	private void OnPress(bool isDown)
	{
	    if (isDown == true)
	    {
			if (buttonEngaged == false)
			{
				buttonEngaged = true;
				Invoke("PerformButtonAction", 0.25f);
			}
	    }
	}

	private void PerformButtonAction()
	{
		buttonEngaged = false;

		NGUITools.SetActive (Core.instance.UIGameSlotSelectorCollection, false);

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, true);

		GUI__Logic_MainMenu.instance.SetStateMainMenu ();
	}
}
