/*
 * Placed on a spell descriptor button, it writes the description of spell magicIndex, for the
 * character whose sheet is open, into the Mage or Shaman panel label. The label is chosen by that
 * character's profession, and the text appears half a second after the press.
 */
using UnityEngine;

public class GUI_CharacterSheet_Magic_ShowDescriptor : MonoBehaviour
{
    /// <summary>
    /// Public, so it can be set per button in the Inspector; it is passed unchanged to
    /// Core.instance.GetMagicDescription.
    /// </summary>
    public int magicIndex;

    private bool buttonEngaged;

    private UILabel UICasterPanelDescriptorLabel;

    private UILabel UIShamanPanelDescriptorLabel;

    public GUI_CharacterSheet_Magic_ShowDescriptor()
    {
    }

    private void OnPress(bool isDown)
    {
        if (isDown && !buttonEngaged)
        {
            buttonEngaged = true;
            Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        // The labels are fetched on every press rather than cached in Start.
        UICasterPanelDescriptorLabel = Core.instance.UICasterPanelDescriptorLabel.GetComponent<UILabel>();
        UIShamanPanelDescriptorLabel = Core.instance.UIShamanPanelDescriptorLabel.GetComponent<UILabel>();
        if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Mage")
        {
            UICasterPanelDescriptorLabel.text = Core.instance.GetMagicDescription(Core.instance.characterSheetCharacterIndex, this.magicIndex);
        }
        if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Shaman")
        {
            UIShamanPanelDescriptorLabel.text = Core.instance.GetMagicDescription(Core.instance.characterSheetCharacterIndex, this.magicIndex);
        }
    }
}
