/*
 * Opens the item-give panel for the selected inventory item and sets up one button per party
 * member, each showing that member's carried load against its limit. A character's button is
 * disabled when that inventory already holds 24 or more items. The button of the character whose
 * sheet is open is always disabled, so the current holder is never offered. The character sheet
 * interface is switched off while the panel is shown.
 */
using UnityEngine;

public class GUI_CharacterSheet_InventoryGive : MonoBehaviour
{
    /// <summary>
    /// Set on press and cleared when the action runs, so presses during the 0.5 second delay don't
    /// schedule extra actions.
    /// </summary>
    private bool buttonEngaged;

    /// <summary>
    /// Button and load label for party slots 0 to 3, cached in Start; the code indexes
    /// Characters[0] to [3] directly, so the party needs four characters.
    /// </summary>
    private UIButton UIItemGiveCharacter0Button;

    private UILabel UIItemGiveCharacter0Label;

    private UIButton UIItemGiveCharacter1Button;

    private UILabel UIItemGiveCharacter1Label;

    private UIButton UIItemGiveCharacter2Button;

    private UILabel UIItemGiveCharacter2Label;

    private UIButton UIItemGiveCharacter3Button;

    private UILabel UIItemGiveCharacter3Label;

    public GUI_CharacterSheet_InventoryGive()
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
        NGUITools.SetActive(Core.instance.UIItemGiveCollection, true);
        Core.instance.SetStateInterfaceCharacterSheet(false);
        UIItemGiveCharacter0Button.isEnabled = true;
        UIItemGiveCharacter1Button.isEnabled = true;
        UIItemGiveCharacter2Button.isEnabled = true;
        UIItemGiveCharacter3Button.isEnabled = true;
        // Load is floored for display: a load of 12.7 with a limit of 40 shows as "12/40".
        UIItemGiveCharacter0Label.text = string.Format("{0}/{1}", Mathf.FloorToInt(Party.instance.Characters[0].load), Party.instance.Characters[0].loadLimit);
        UIItemGiveCharacter1Label.text = string.Format("{0}/{1}", Mathf.FloorToInt(Party.instance.Characters[1].load), Party.instance.Characters[1].loadLimit);
        UIItemGiveCharacter2Label.text = string.Format("{0}/{1}", Mathf.FloorToInt(Party.instance.Characters[2].load), Party.instance.Characters[2].loadLimit);
        UIItemGiveCharacter3Label.text = string.Format("{0}/{1}", Mathf.FloorToInt(Party.instance.Characters[3].load), Party.instance.Characters[3].loadLimit);
        // 24 items counts as a full inventory here; at 24 or more the button is disabled.
        if (Party.instance.Characters[0].Inventory.Count >= 24)
        {
            UIItemGiveCharacter0Button.isEnabled = false;
        }
        else
        {
            UIItemGiveCharacter0Button.isEnabled = true;
        }
        if (Party.instance.Characters[1].Inventory.Count >= 24)
        {
            UIItemGiveCharacter1Button.isEnabled = false;
        }
        else
        {
            UIItemGiveCharacter1Button.isEnabled = true;
        }
        if (Party.instance.Characters[2].Inventory.Count >= 24)
        {
            UIItemGiveCharacter2Button.isEnabled = false;
        }
        else
        {
            UIItemGiveCharacter2Button.isEnabled = true;
        }
        if (Party.instance.Characters[3].Inventory.Count >= 24)
        {
            UIItemGiveCharacter3Button.isEnabled = false;
        }
        else
        {
            UIItemGiveCharacter3Button.isEnabled = true;
        }
        // Runs after the capacity checks so it overrides them; an index outside 0 to 3 disables no
        // extra button.
        int characterIndex = Core.instance.characterSheetCharacterIndex;
        switch (characterIndex)
        {
            case 0:
                UIItemGiveCharacter0Button.isEnabled = false;
                break;
            case 1:
                UIItemGiveCharacter1Button.isEnabled = false;
                break;
            case 2:
                UIItemGiveCharacter2Button.isEnabled = false;
                break;
            case 3:
                UIItemGiveCharacter3Button.isEnabled = false;
                break;
        }
    }

    /// <summary>
    /// Widgets are looked up once from Core.instance; PerformButtonAction depends on this having
    /// run.
    /// </summary>
    private void Start()
    {
        UIItemGiveCharacter0Label = Core.instance.UIItemGiveCharacter0Label.GetComponent<UILabel>();
        UIItemGiveCharacter1Label = Core.instance.UIItemGiveCharacter1Label.GetComponent<UILabel>();
        UIItemGiveCharacter2Label = Core.instance.UIItemGiveCharacter2Label.GetComponent<UILabel>();
        UIItemGiveCharacter3Label = Core.instance.UIItemGiveCharacter3Label.GetComponent<UILabel>();
        UIItemGiveCharacter0Button = Core.instance.UIItemGiveCharacter0Button.GetComponent<UIButton>();
        UIItemGiveCharacter1Button = Core.instance.UIItemGiveCharacter1Button.GetComponent<UIButton>();
        UIItemGiveCharacter2Button = Core.instance.UIItemGiveCharacter2Button.GetComponent<UIButton>();
        UIItemGiveCharacter3Button = Core.instance.UIItemGiveCharacter3Button.GetComponent<UIButton>();
    }
}
