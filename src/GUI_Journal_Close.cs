/*
 * Closes the journal panel half a second after a press. First it fires the targets of each journal
 * tagged EngagedJournal and untags it, then it returns to playing mode with world interaction on.
 */
using UnityEngine;

public class GUI_Journal_Close : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            this.Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        Journal[] allJournalsInScene = FindObjectsOfType(typeof(Journal)) as Journal[];

        foreach (var journal in allJournalsInScene)
        {
            if (journal.gameObject.tag == "EngagedJournal")
            {
                journal.TriggerTargets();
                // Untagging after TriggerTargets keeps the journal from being triggered again by a
                // later close.
                journal.gameObject.tag = "Untagged";
            }
        }

        Core.instance.SetInterfaceMode("playing");
        NGUITools.SetActive(Core.instance.UIJournalCollection, false);
        Core.instance.worldInteractionEnabled = true;
    }
}
