/*
 * Confirms quitting. Half a second after a press it re-enables the party sheet buttons, turns
 * world interaction back on, stops the ambient audio and loads the MainMenu scene.
 */
using UnityEngine;

public class GUI_PartySheet_MainMenu_Yes : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            // HUD text managers are destroyed on the press, before the delay.
            Core.instance.DestroyHudTextManagers();
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        Core.instance.UIPartySheetMainMenuButton.GetComponent<UIButton>().isEnabled = true;
        Core.instance.UIPartySheetSaveGameButton.GetComponent<UIButton>().isEnabled = true;
        Core.instance.worldInteractionEnabled = true;
        Player.instance.asAmbient.Stop();
        Application.LoadLevel("MainMenu");
    }
}
