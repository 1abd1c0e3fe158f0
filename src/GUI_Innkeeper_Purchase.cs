/*
 * Sells the party a rest: a press waits half a second, then, unless Core's playerPaidRent is
 * already true, deducts cost coins when the party has enough, plays the purchase sound, reports
 * the remaining gold and sets playerPaidRent so a second payment is refused.
 */
using UnityEngine;

public class GUI_Innkeeper_Purchase : MonoBehaviour {

    public AudioClip soundPurchase;
    public int cost = 25;
    private bool buttonEngaged = false;

    void OnPress(bool isDown) {
        // buttonEngaged drops repeat presses until the delayed PerformButtonAction runs and clears
        // it.
        if (isDown && !buttonEngaged) {
            buttonEngaged = true;
            Invoke("PerformButtonAction", 0.5f);
        }
    }

    void PerformButtonAction() {
        buttonEngaged = false;
        if (Core.instance.playerPaidRent) {
            Feedback.instance.ShowFeedback("Vous avez déjà des [FFCC00]Rations[FFFFFF] disponibles.", false, false);
        } else {

            if (Party.instance.coins >= cost) {

                if (soundPurchase) { Player.instance.asSfx.PlayOneShot(soundPurchase); }

                Party.instance.coins -= cost;
                Feedback.instance.ShowFeedback("Le groupe se repose. Il vous reste [FFCC00]" + Party.instance.coins + "[FFFFFF] pièces d'or.", false);
                Core.instance.playerPaidRent = true;
            } else {
                Feedback.instance.ShowFeedback("Vous n'avez pas assez d'or.", false, false);
            }

        }
    }
}
