/*
 * Cancels the quit confirmation half a second after a press, hiding it and re-enabling the main
 * menu and save buttons it disabled.
 */
using UnityEngine;

public class GUI_PartySheet_MainMenu_No : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            // As in the other quit buttons, HUD text managers are destroyed at once on press.
            Core.instance.DestroyHudTextManagers();
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        Core.instance.UIPartySheetMainMenuButton.GetComponent<UIButton>().isEnabled = true;
        Core.instance.UIPartySheetSaveGameButton.GetComponent<UIButton>().isEnabled = true;
        NGUITools.SetActive(Core.instance.UIQuitYesNoCollection, false);
    }
}
