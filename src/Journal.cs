using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A journal lying in the world: a touch opens it, and closing it fires its targets.
/// </summary>
public class Journal : MonoBehaviour
{
    [Multiline]
    public string journalText = string.Empty;
    public List<string> Targets = new List<string>();

    public void TriggerTargets()
    {
        Core.instance.TriggerTargets(Targets);
    }

    private void Touched()
    {
        gameObject.tag = "EngagedJournal";
        Core.instance.SetInterfaceMode("playingFocused");
        NGUITools.SetActive(Core.instance.UIJournalCollection, true);
        GameObject label = GameObject.Find("UIJournalLabel");
        if (label != null)
        {
            label.GetComponent<UILabel>().text = journalText;
        }
        Core.instance.worldInteractionEnabled = false;
    }
}
