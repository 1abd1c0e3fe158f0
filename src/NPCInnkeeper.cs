/*
 * Shows or hides the innkeeper store UI in response to the ShowStore and HideStore messages that
 * NPCDialogue broadcasts.
 */
using UnityEngine;

public class NPCInnkeeper : MonoBehaviour
{
    public void HideStore() {
        NGUITools.SetActive(Core.instance.UIInnkeeperStoreCollection, false);
    }

    public void ShowStore() {
        NGUITools.SetActive(Core.instance.UIInnkeeperStoreCollection, true);
    }
}
