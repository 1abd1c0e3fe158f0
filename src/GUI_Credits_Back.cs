/*
 * Returns from the credits screen to the main menu 0.25 s after a press, swapping the two
 * collections and setting the menu state.
 */
using UnityEngine;

public class GUI_Credits_Back : MonoBehaviour
{
	private bool buttonEngaged = false;

	private void OnPress(bool isDown)
	{
	    if (isDown == true)
	    {
			// buttonEngaged stays true until the delayed action runs, so presses during the wait
			// are ignored.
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

		NGUITools.SetActive (Core.instance.UICreditsCollection, false);

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, true);

		GUI__Logic_MainMenu.instance.SetStateMainMenu ();
	}
}
