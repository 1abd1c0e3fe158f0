/*
 * Leaves the intro for the save-slot selector after 0.25 s, stopping narration and restoring theme
 * volume to 1 before the screens swap.
 */
using UnityEngine;

public class GUI_Intro_Forward : MonoBehaviour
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

		NGUITools.SetActive (Core.instance.UIGameSlotSelectorCollection, true);

		GUI__Logic_MainMenu.instance.SetStateGameSlotSelector ();
	}
}
