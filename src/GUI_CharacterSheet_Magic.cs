/*
 * Opens the spell descriptor panel for the character whose sheet is open: the Mage panel for
 * profession "Mage", the Shaman panel for "Shaman". Each panel has seven descriptor buttons,
 * enabled by level with one more every two levels from level 3 to 13. Opening a panel turns the
 * character sheet interface off, and every press turns world interaction off, whatever the
 * profession.
 */
using UnityEngine;

public class GUI_CharacterSheet_Magic : MonoBehaviour
{
    /// <summary>
    /// Set on press and cleared when the delayed action runs, so repeated presses within the 0.5
    /// second delay open the panel only once.
    /// </summary>
    private bool buttonEngaged;

    /// <summary>
    /// Descriptor buttons, found by GameObject name the first time each panel opens and kept
    /// afterwards.
    /// </summary>
    private UIButton CasterDescriptor1;

    private UIButton CasterDescriptor2;

    private UIButton CasterDescriptor3;

    private UIButton CasterDescriptor4;

    private UIButton CasterDescriptor5;

    private UIButton CasterDescriptor6;

    private UIButton CasterDescriptor7;

    private UIButton ShamanDescriptor1;

    private UIButton ShamanDescriptor2;

    private UIButton ShamanDescriptor3;

    private UIButton ShamanDescriptor4;

    private UIButton ShamanDescriptor5;

    private UIButton ShamanDescriptor6;

    private UIButton ShamanDescriptor7;

    public GUI_CharacterSheet_Magic()
    {
    }

    private void OnPress(bool isDown)
    {
        // Presses while an action is pending are ignored.
        if (isDown && !buttonEngaged)
        {
            buttonEngaged = true;
            Invoke("PerformButtonAction", 0.5f);
        }
    }

    private void PerformButtonAction()
    {
        // Cleared first so the button can be pressed again once the action runs.
        buttonEngaged = false;
        if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Mage")
        {
            // The panel is activated before the lookups because GameObject.Find only returns
            // active objects.
            NGUITools.SetActive(Core.instance.UICasterPanelDescriptorCollection, true);
            // The null checks make each name lookup happen once; later presses reuse the cached
            // buttons.
            if (CasterDescriptor1 == null)
            {
                CasterDescriptor1 = GameObject.Find("CasterDescriptor1").GetComponent<UIButton>();
            }
            if (CasterDescriptor2 == null)
            {
                CasterDescriptor2 = GameObject.Find("CasterDescriptor2").GetComponent<UIButton>();
            }
            if (CasterDescriptor3 == null)
            {
                CasterDescriptor3 = GameObject.Find("CasterDescriptor3").GetComponent<UIButton>();
            }
            if (CasterDescriptor4 == null)
            {
                CasterDescriptor4 = GameObject.Find("CasterDescriptor4").GetComponent<UIButton>();
            }
            if (CasterDescriptor5 == null)
            {
                CasterDescriptor5 = GameObject.Find("CasterDescriptor5").GetComponent<UIButton>();
            }
            if (CasterDescriptor6 == null)
            {
                CasterDescriptor6 = GameObject.Find("CasterDescriptor6").GetComponent<UIButton>();
            }
            if (CasterDescriptor7 == null)
            {
                CasterDescriptor7 = GameObject.Find("CasterDescriptor7").GetComponent<UIButton>();
            }
            // Descriptor n, for n from 2 to 7, unlocks at level 2n - 1. At level 6, descriptors 2
            // and 3 are enabled and 4 to 7 disabled. Descriptor 1 is never touched, so it keeps
            // whatever state it has.
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 3)
            {
                CasterDescriptor2.isEnabled = true;
            }
            else
            {
                CasterDescriptor2.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 5)
            {
                CasterDescriptor3.isEnabled = true;
            }
            else
            {
                CasterDescriptor3.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 7)
            {
                CasterDescriptor4.isEnabled = true;
            }
            else
            {
                CasterDescriptor4.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 9)
            {
                CasterDescriptor5.isEnabled = true;
            }
            else
            {
                CasterDescriptor5.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 11)
            {
                CasterDescriptor6.isEnabled = true;
            }
            else
            {
                CasterDescriptor6.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 13)
            {
                CasterDescriptor7.isEnabled = true;
            }
            else
            {
                CasterDescriptor7.isEnabled = false;
            }
            // The sheet interface is turned off only after the panel has been set up.
            Core.instance.SetStateInterfaceCharacterSheet(false);
        }
        // This is a separate if rather than else if; profession can equal only one of the two
        // strings, so at most one branch runs.
        if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Shaman")
        {
            // Same steps as the Mage branch, using the Shaman panel and its own descriptor names.
            NGUITools.SetActive(Core.instance.UIShamanPanelDescriptorCollection, true);
            if (ShamanDescriptor1 == null)
            {
                ShamanDescriptor1 = GameObject.Find("ShamanDescriptor1").GetComponent<UIButton>();
            }
            if (ShamanDescriptor2 == null)
            {
                ShamanDescriptor2 = GameObject.Find("ShamanDescriptor2").GetComponent<UIButton>();
            }
            if (ShamanDescriptor3 == null)
            {
                ShamanDescriptor3 = GameObject.Find("ShamanDescriptor3").GetComponent<UIButton>();
            }
            if (ShamanDescriptor4 == null)
            {
                ShamanDescriptor4 = GameObject.Find("ShamanDescriptor4").GetComponent<UIButton>();
            }
            if (ShamanDescriptor5 == null)
            {
                ShamanDescriptor5 = GameObject.Find("ShamanDescriptor5").GetComponent<UIButton>();
            }
            if (ShamanDescriptor6 == null)
            {
                ShamanDescriptor6 = GameObject.Find("ShamanDescriptor6").GetComponent<UIButton>();
            }
            if (ShamanDescriptor7 == null)
            {
                ShamanDescriptor7 = GameObject.Find("ShamanDescriptor7").GetComponent<UIButton>();
            }
            // Same thresholds as the Mage: level 3 enables descriptor 2, and level 13 or higher
            // enables all of 2 to 7.
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 3)
            {
                ShamanDescriptor2.isEnabled = true;
            }
            else
            {
                ShamanDescriptor2.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 5)
            {
                ShamanDescriptor3.isEnabled = true;
            }
            else
            {
                ShamanDescriptor3.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 7)
            {
                ShamanDescriptor4.isEnabled = true;
            }
            else
            {
                ShamanDescriptor4.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 9)
            {
                ShamanDescriptor5.isEnabled = true;
            }
            else
            {
                ShamanDescriptor5.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 11)
            {
                ShamanDescriptor6.isEnabled = true;
            }
            else
            {
                ShamanDescriptor6.isEnabled = false;
            }
            if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level >= 13)
            {
                ShamanDescriptor7.isEnabled = true;
            }
            else
            {
                ShamanDescriptor7.isEnabled = false;
            }
            Core.instance.SetStateInterfaceCharacterSheet(false);
        }
        // Runs for any profession, so a character who is neither Mage nor Shaman also loses world
        // interaction even though no panel opens.
        Core.instance.worldInteractionEnabled = false;
    }
}
