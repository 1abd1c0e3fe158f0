/*
 * Opens the credits from the main menu after a 0.25 s delay, hiding the menu, showing the credits
 * collection and setting the credits state.
 */
using UnityEngine;

public class GUI_MainMenu_Credits : MonoBehaviour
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

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, false);

		NGUITools.SetActive (Core.instance.UICreditsCollection, true);

		GUI__Logic_MainMenu.instance.SetStateCredits ();
	}
}
