/*
 * Handles the choice of a save slot, storing its number in Core at once. When loading, the theme
 * fades and the party loads immediately, then after 1 s the game starts and the Loader scene
 * opens. For a new game, after 0.25 s the party is initialised and character creation is shown.
 */
using UnityEngine;

public class GUI_GameSlotSelector_SlotSelected : MonoBehaviour
{
    public int gameSlotIndex = 1;

    private bool buttonEngaged = false;

	private void OnPress(bool isDown)
	{
	    if (isDown == true)
	    {
			if (buttonEngaged == false)
			{
				buttonEngaged = true;

				Core.instance.gameSlot = this.gameSlotIndex;

				if (Core.instance.isLoadingGame == true)
				{
					Player.instance.FadeTheme();
					Party.instance.Load();
					Invoke("PerformButtonAction", 1f);
				}
				else
				{
					Invoke("PerformButtonAction", 0.25f);
				}
			}
	    }
	}

	private void PerformButtonAction()
	{
		buttonEngaged = false;

		// isLoadingGame is set true by the main menu Load button and false by New Game.
		if (Core.instance.isLoadingGame == true)
		{
			Party.instance.GameStarting();
			Application.LoadLevel("Loader");
		}
		else
		{
			Party.instance.InitParty(); //Used for new game, but not to overwrite a loaded game
			NGUITools.SetActive (Core.instance.UIGameSlotSelectorCollection, false);
			NGUITools.SetActive (Core.instance.UICharacterCreationCollection, true);
			GUI__Logic_MainMenu.instance.SetStateCharacterCreation ();
		}
	}
}
