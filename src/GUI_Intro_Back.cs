/*
 * Skips the intro back to the main menu after 0.25 s, stopping the narration and restoring the
 * theme to full volume first.
 */
using UnityEngine;

public class GUI_Intro_Back : MonoBehaviour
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

		Player.instance.asNarration.Stop ();
		Player.instance.asTheme.volume = 1.0f;
		NGUITools.SetActive (Core.instance.UIIntroCollection, false);

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, true);

		GUI__Logic_MainMenu.instance.SetStateMainMenu ();
	}
}
