/*
 * Shows or hides the vendor store UI in response to the ShowStore and HideStore messages that
 * NPCDialogue broadcasts.
 */
using UnityEngine;

public class NPCVendor : MonoBehaviour
{
    public void HideStore() {
        NGUITools.SetActive(Core.instance.UIVendorStoreCollection, false);
    }

    public void ShowStore() {
        NGUITools.SetActive(Core.instance.UIVendorStoreCollection, true);
    }
}
