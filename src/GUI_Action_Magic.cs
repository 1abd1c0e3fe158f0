/*
 * Opens the spell panel for one party member half a second after a press, and turns each of its
 * seven spell buttons on or off by the member's level and remaining magic points. OnPress
 * schedules PerformButtonAction through Invoke, and buttonEngaged blocks further presses until
 * that method finishes. Mages get the caster panel with Core's SpellLibrary, and Shamans get the
 * shaman panel with ChantLibrary; both use the same thresholds. Core's interface mode, selected
 * character index and panel-open flag are written before the profession check, so they change for
 * any character.
 */
using UnityEngine;

public class GUI_Action_Magic : MonoBehaviour
{
    /// <summary>
    /// Index into Party.instance.Characters of the member whose spells this button shows; it is
    /// also copied into Core for the selection window.
    /// </summary>
    public int characterIndex;
    /// <summary>
    /// Set on press-down and cleared only at the end of PerformButtonAction, so presses during the
    /// 0.5 second delay are ignored.
    /// </summary>
    private bool buttonEngaged;
    /// <summary>
    /// Button references found by name on first use and then cached; the Caster fields serve Mages
    /// and the Shaman fields serve Shamans, slots 1 through 7.
    /// </summary>
    private UIButton Caster1;
    private UIButton Caster2;
    private UIButton Caster3;
    private UIButton Caster4;
    private UIButton Caster5;
    private UIButton Caster6;
    private UIButton Caster7;
    private UIButton Shaman1;
    private UIButton Shaman2;
    private UIButton Shaman3;
    private UIButton Shaman4;
    private UIButton Shaman5;
    private UIButton Shaman6;
    private UIButton Shaman7;

    /// <summary>
    /// NGUI calls this with isDown true on press and false on release; only a press starts the
    /// delayed action, and only while no earlier one is pending.
    /// </summary>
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
        // This panel state is set before the profession is checked, so it changes even for a
        // character who is neither Mage nor Shaman.
        Core.instance.SetInterfaceMode("playingFocused");
        Core.instance.magicSelectionWindowCharacterIndex = characterIndex;
        Core.instance.magicPanelOpen = true;

        if (Party.instance.Characters[characterIndex].profession == "Mage")
        {
            // The panel is activated before the lookups below because GameObject.Find returns only
            // active objects.
            NGUITools.SetActive(Core.instance.UICasterPanelCollection, true);

            // Each lookup runs only while its field is null, so the scene search happens once
            // unless the button object is destroyed.
            if (Caster1 == null)
            {
                Caster1 = GameObject.Find("Caster1").GetComponent<UIButton>();
            }
            if (Caster2 == null)
            {
                Caster2 = GameObject.Find("Caster2").GetComponent<UIButton>();
            }
            if (Caster3 == null)
            {
                Caster3 = GameObject.Find("Caster3").GetComponent<UIButton>();
            }
            if (Caster4 == null)
            {
                Caster4 = GameObject.Find("Caster4").GetComponent<UIButton>();
            }
            if (Caster5 == null)
            {
                Caster5 = GameObject.Find("Caster5").GetComponent<UIButton>();
            }
            if (Caster6 == null)
            {
                Caster6 = GameObject.Find("Caster6").GetComponent<UIButton>();
            }
            if (Caster7 == null)
            {
                Caster7 = GameObject.Find("Caster7").GetComponent<UIButton>();
            }

            // Slot n needs mpRemain of at least n and, from slot 2 on, a level of at least 2n - 1;
            // slot 1 has no level gate.
            if (Party.instance.Characters[characterIndex].mpRemain >= 1)
            {
                Caster1.isEnabled = true;
            }
            else
            {
                Caster1.isEnabled = false;
            }

            // While the character sheet is open, a combatOnly spell is disabled even when level
            // and magic points allow it; this check runs after the threshold check, so it wins.
            // SpellLibrary index 0 pairs with Caster1, index 1 with Caster2, and so on.
            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[0].combatOnly)
            {
                Caster1.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 3) && (Party.instance.Characters[characterIndex].mpRemain >= 2))
            {
                Caster2.isEnabled = true;
            }
            else
            {
                Caster2.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[1].combatOnly)
            {
                Caster2.isEnabled = false;
            }

            // Example: a level 6 Mage with 4 MP passes slots 1 to 3, but slot 4 fails because it
            // needs level 7, even though 4 MP would be enough.
            if ((Party.instance.Characters[characterIndex].level >= 5) && (Party.instance.Characters[characterIndex].mpRemain >= 3))
            {
                Caster3.isEnabled = true;
            }
            else
            {
                Caster3.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[2].combatOnly)
            {
                Caster3.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 7) && (Party.instance.Characters[characterIndex].mpRemain >= 4))
            {
                Caster4.isEnabled = true;
            }
            else
            {
                Caster4.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[3].combatOnly)
            {
                Caster4.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 9) && (Party.instance.Characters[characterIndex].mpRemain >= 5))
            {
                Caster5.isEnabled = true;
            }
            else
            {
                Caster5.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[4].combatOnly)
            {
                Caster5.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 11) && (Party.instance.Characters[characterIndex].mpRemain >= 6))
            {
                Caster6.isEnabled = true;
            }
            else
            {
                Caster6.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[5].combatOnly)
            {
                Caster6.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 13) && (Party.instance.Characters[characterIndex].mpRemain >= 7))
            {
                Caster7.isEnabled = true;
            }
            else
            {
                Caster7.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.SpellLibrary[6].combatOnly)
            {
                Caster7.isEnabled = false;
            }
        }

        // Repeats the Mage logic with the shaman panel, the Shaman buttons and ChantLibrary, using
        // the same level and MP thresholds.
        if (Party.instance.Characters[characterIndex].profession == "Shaman")
        {
            NGUITools.SetActive(Core.instance.UIShamanPanelCollection, true);

            if (Shaman1 == null)
            {
                Shaman1 = GameObject.Find("Shaman1").GetComponent<UIButton>();
            }
            if (Shaman2 == null)
            {
                Shaman2 = GameObject.Find("Shaman2").GetComponent<UIButton>();
            }
            if (Shaman3 == null)
            {
                Shaman3 = GameObject.Find("Shaman3").GetComponent<UIButton>();
            }
            if (Shaman4 == null)
            {
                Shaman4 = GameObject.Find("Shaman4").GetComponent<UIButton>();
            }
            if (Shaman5 == null)
            {
                Shaman5 = GameObject.Find("Shaman5").GetComponent<UIButton>();
            }
            if (Shaman6 == null)
            {
                Shaman6 = GameObject.Find("Shaman6").GetComponent<UIButton>();
            }
            if (Shaman7 == null)
            {
                Shaman7 = GameObject.Find("Shaman7").GetComponent<UIButton>();
            }

            if (Party.instance.Characters[characterIndex].mpRemain >= 1)
            {
                Shaman1.isEnabled = true;
            }
            else
            {
                Shaman1.isEnabled = false;
            }

            // ChantLibrary indices 0 to 6 map to Shaman1 to Shaman7, in the same order as the
            // threshold checks.
            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[0].combatOnly)
            {
                Shaman1.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 3) && (Party.instance.Characters[characterIndex].mpRemain >= 2))
            {
                Shaman2.isEnabled = true;
            }
            else
            {
                Shaman2.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[1].combatOnly)
            {
                Shaman2.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 5) && (Party.instance.Characters[characterIndex].mpRemain >= 3))
            {
                Shaman3.isEnabled = true;
            }
            else
            {
                Shaman3.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[2].combatOnly)
            {
                Shaman3.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 7) && (Party.instance.Characters[characterIndex].mpRemain >= 4))
            {
                Shaman4.isEnabled = true;
            }
            else
            {
                Shaman4.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[3].combatOnly)
            {
                Shaman4.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 9) && (Party.instance.Characters[characterIndex].mpRemain >= 5))
            {
                Shaman5.isEnabled = true;
            }
            else
            {
                Shaman5.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[4].combatOnly)
            {
                Shaman5.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 11) && (Party.instance.Characters[characterIndex].mpRemain >= 6))
            {
                Shaman6.isEnabled = true;
            }
            else
            {
                Shaman6.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[5].combatOnly)
            {
                Shaman6.isEnabled = false;
            }

            if ((Party.instance.Characters[characterIndex].level >= 13) && (Party.instance.Characters[characterIndex].mpRemain >= 7))
            {
                Shaman7.isEnabled = true;
            }
            else
            {
                Shaman7.isEnabled = false;
            }

            if (Core.instance.viewingCharacterSheet && Core.instance.ChantLibrary[6].combatOnly)
            {
                Shaman7.isEnabled = false;
            }
        }

        // Clearing the flag here re-arms OnPress. World interaction stays off while the panel is
        // open, and GUI_MagicPanel_Close turns it back on.
        buttonEngaged = false;
        Core.instance.worldInteractionEnabled = false;
    }
}
