/*
 * Starts a new game: after 0.25 s it clears Core.instance.isLoadingGame, so a later slot choice
 * initialises a fresh party, and then shows the intro screen.
 */
using UnityEngine;

public class GUI_MainMenu_NewGame : MonoBehaviour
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

		Core.instance.isLoadingGame = false;

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, false);

		NGUITools.SetActive (Core.instance.UIIntroCollection, true);

		GUI__Logic_MainMenu.instance.SetStateIntro ();
	}
}
