/*
 * Starts the load path: after 0.25 s it sets Core.instance.isLoadingGame to true, which the slot
 * selector reads to load a saved party, then shows the slot selector.
 */
using UnityEngine;

public class GUI_MainMenu_LoadGame : MonoBehaviour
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

		Core.instance.isLoadingGame = true;

		NGUITools.SetActive (Core.instance.UIMainMenuCollection, false);

		NGUITools.SetActive (Core.instance.UIGameSlotSelectorCollection, true);

		GUI__Logic_MainMenu.instance.SetStateGameSlotSelector ();
	}
}
