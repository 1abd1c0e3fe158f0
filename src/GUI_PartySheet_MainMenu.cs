/*
 * Opens the quit confirmation half a second after a press, and disables the party sheet's main
 * menu and save buttons while it is shown.
 */
using UnityEngine;

public class GUI_PartySheet_MainMenu : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            // HUD text managers are destroyed on the press itself, before the delay.
            Core.instance.DestroyHudTextManagers();
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        Core.instance.UIPartySheetMainMenuButton.GetComponent<UIButton>().isEnabled = false;
        Core.instance.UIPartySheetSaveGameButton.GetComponent<UIButton>().isEnabled = false;
        NGUITools.SetActive(Core.instance.UIQuitYesNoCollection, true);
    }
}
