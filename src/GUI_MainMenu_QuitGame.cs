/*
 * Quits the application 0.25 s after the button is pressed, with buttonEngaged ignoring repeat
 * presses in the meantime.
 */
using UnityEngine;

public class GUI_MainMenu_QuitGame : MonoBehaviour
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

		Application.Quit();
	}
}
