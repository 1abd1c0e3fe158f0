/*
 * Keeps one party slot's profession, HP and class panel in step with the class popup. When a
 * profession is chosen, OnSelectionChange stores it on the Party character and moves the color tag
 * on the stat labels so only the matching stat is marked. It then turns the character's base
 * vitality into a modifier, sets hpTotal from the profession's base HP plus that modifier, shows
 * the gender-specific description and the new HP, and refills hpRemain. Awake must have cached the
 * UILabel references from Core.instance first. The gender popup script calls OnSelectionChange
 * again so the description follows a gender change.
 */
using System;
using UnityEngine;

/// <summary>
/// One component per character slot; the same method body serves all four slots, and characterIndex
/// picks which slot's labels and Party entry are touched.
/// </summary>
public class GUI_CharacterCreation_Class : MonoBehaviour
{
    /// <summary>
    /// Party slot this component drives; only 0 to 3 update any labels, since every label switch
    /// and if handles just those four values.
    /// </summary>
    public int characterIndex;

    /// <summary>
    /// Description texts are public fields, so their content comes from the inspector; each
    /// profession has a female and a male text, and the female one is used only when the
    /// character's gender is exactly "-F-".
    /// </summary>
    public string casterDescriptionFemale = string.Empty;

    public string casterDescriptionMale = string.Empty;

    /// <summary>
    /// Used for the "Voleur" profession.
    /// </summary>
    public string rogueDescriptionFemale = string.Empty;

    public string rogueDescriptionMale = string.Empty;

    /// <summary>
    /// Used for the "Shaman" profession.
    /// </summary>
    public string shamanDescriptionFemale = string.Empty;

    public string shamanDescriptionMale = string.Empty;

    /// <summary>
    /// Used for the "Guerrier" profession; the caster pair above is used for "Mage".
    /// </summary>
    public string warriorDescriptionFemale = string.Empty;

    public string warriorDescriptionMale = string.Empty;

    /// <summary>
    /// The 24 label references are filled once in Awake from Core.instance objects; each slot has
    /// agility, brawn, intellect and vitality labels plus a class description and an HP label.
    /// </summary>
    private UILabel UICharacterCreation0AgilityLabel;

    private UILabel UICharacterCreation0BrawnLabel;

    /// <summary>
    /// The description label also acts as the guard for the HP label update below, so an HP label
    /// is only rewritten when this label is present.
    /// </summary>
    private UILabel UICharacterCreation0ClassDescription;

    private UILabel UICharacterCreation0HPLabel;

    private UILabel UICharacterCreation0IntellectLabel;

    private UILabel UICharacterCreation0VitalityLabel;

    private UILabel UICharacterCreation1AgilityLabel;

    private UILabel UICharacterCreation1BrawnLabel;

    private UILabel UICharacterCreation1ClassDescription;

    private UILabel UICharacterCreation1HPLabel;

    private UILabel UICharacterCreation1IntellectLabel;

    private UILabel UICharacterCreation1VitalityLabel;

    private UILabel UICharacterCreation2AgilityLabel;

    private UILabel UICharacterCreation2BrawnLabel;

    private UILabel UICharacterCreation2ClassDescription;

    private UILabel UICharacterCreation2HPLabel;

    private UILabel UICharacterCreation2IntellectLabel;

    private UILabel UICharacterCreation2VitalityLabel;

    private UILabel UICharacterCreation3AgilityLabel;

    private UILabel UICharacterCreation3BrawnLabel;

    private UILabel UICharacterCreation3ClassDescription;

    private UILabel UICharacterCreation3HPLabel;

    private UILabel UICharacterCreation3IntellectLabel;

    private UILabel UICharacterCreation3VitalityLabel;

    /// <summary>
    /// Handles a new class choice for this slot: it records the profession, re-marks the stat
    /// labels, recomputes hpTotal and hpRemain, and refreshes the description and HP text. It is
    /// also called by the gender script with the already stored profession, so it must give the
    /// same result when run twice with the same input.
    /// </summary>
    public void OnSelectionChange(string selectedItemName)
    {
        // Stored before anything else so the gender script, which reads profession back later,
        // always sees the last choice even if no label update runs.
        Party.instance.Characters[this.characterIndex].profession = selectedItemName;
        switch (this.characterIndex)
        {
            case 0:
            {
                // First step rewrites every FFF000 tag in the four stat labels to 77FF00, undoing
                // any mark left by an earlier choice; without this, switching professions would
                // leave two stats marked.
                this.UICharacterCreation0AgilityLabel.text =
                    this.UICharacterCreation0AgilityLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation0BrawnLabel.text =
                    this.UICharacterCreation0BrawnLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation0IntellectLabel.text =
                    this.UICharacterCreation0IntellectLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation0VitalityLabel.text =
                    this.UICharacterCreation0VitalityLabel.text.Replace("FFF000", "77FF00");
                // Second step marks only the profession's key stat by turning 77FF00 back into
                // FFF000: "Guerrier" marks brawn, "Voleur" agility, "Mage" intellect and "Shaman"
                // vitality. A profession name matching none of them leaves all four labels
                // unmarked.
                if (selectedItemName == "Guerrier")
                {
                    this.UICharacterCreation0BrawnLabel.text =
                        this.UICharacterCreation0BrawnLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Voleur")
                {
                    this.UICharacterCreation0AgilityLabel.text =
                        this.UICharacterCreation0AgilityLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Mage")
                {
                    this.UICharacterCreation0IntellectLabel.text =
                        this.UICharacterCreation0IntellectLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Shaman")
                {
                    this.UICharacterCreation0VitalityLabel.text =
                        this.UICharacterCreation0VitalityLabel.text.Replace("77FF00", "FFF000");
                }

                break;
            }

            // Same reset then mark sequence, applied to slot 1's labels.
            case 1:
            {
                this.UICharacterCreation1AgilityLabel.text =
                    this.UICharacterCreation1AgilityLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation1BrawnLabel.text =
                    this.UICharacterCreation1BrawnLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation1IntellectLabel.text =
                    this.UICharacterCreation1IntellectLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation1VitalityLabel.text =
                    this.UICharacterCreation1VitalityLabel.text.Replace("FFF000", "77FF00");
                if (selectedItemName == "Guerrier")
                {
                    this.UICharacterCreation1BrawnLabel.text =
                        this.UICharacterCreation1BrawnLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Voleur")
                {
                    this.UICharacterCreation1AgilityLabel.text =
                        this.UICharacterCreation1AgilityLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Mage")
                {
                    this.UICharacterCreation1IntellectLabel.text =
                        this.UICharacterCreation1IntellectLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Shaman")
                {
                    this.UICharacterCreation1VitalityLabel.text =
                        this.UICharacterCreation1VitalityLabel.text.Replace("77FF00", "FFF000");
                }

                break;
            }

            // Same reset then mark sequence, applied to slot 2's labels.
            case 2:
            {
                this.UICharacterCreation2AgilityLabel.text =
                    this.UICharacterCreation2AgilityLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation2BrawnLabel.text =
                    this.UICharacterCreation2BrawnLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation2IntellectLabel.text =
                    this.UICharacterCreation2IntellectLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation2VitalityLabel.text =
                    this.UICharacterCreation2VitalityLabel.text.Replace("FFF000", "77FF00");
                if (selectedItemName == "Guerrier")
                {
                    this.UICharacterCreation2BrawnLabel.text =
                        this.UICharacterCreation2BrawnLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Voleur")
                {
                    this.UICharacterCreation2AgilityLabel.text =
                        this.UICharacterCreation2AgilityLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Mage")
                {
                    this.UICharacterCreation2IntellectLabel.text =
                        this.UICharacterCreation2IntellectLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Shaman")
                {
                    this.UICharacterCreation2VitalityLabel.text =
                        this.UICharacterCreation2VitalityLabel.text.Replace("77FF00", "FFF000");
                }

                break;
            }

            // Same reset then mark sequence, applied to slot 3's labels.
            case 3:
            {
                this.UICharacterCreation3AgilityLabel.text =
                    this.UICharacterCreation3AgilityLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation3BrawnLabel.text =
                    this.UICharacterCreation3BrawnLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation3IntellectLabel.text =
                    this.UICharacterCreation3IntellectLabel.text.Replace("FFF000", "77FF00");
                this.UICharacterCreation3VitalityLabel.text =
                    this.UICharacterCreation3VitalityLabel.text.Replace("FFF000", "77FF00");
                if (selectedItemName == "Guerrier")
                {
                    this.UICharacterCreation3BrawnLabel.text =
                        this.UICharacterCreation3BrawnLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Voleur")
                {
                    this.UICharacterCreation3AgilityLabel.text =
                        this.UICharacterCreation3AgilityLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Mage")
                {
                    this.UICharacterCreation3IntellectLabel.text =
                        this.UICharacterCreation3IntellectLabel.text.Replace("77FF00", "FFF000");
                }

                if (selectedItemName == "Shaman")
                {
                    this.UICharacterCreation3VitalityLabel.text =
                        this.UICharacterCreation3VitalityLabel.text.Replace("77FF00", "FFF000");
                }

                break;
            }
        }

        // Any vitality outside 7 to 18 matches no case and keeps this default of 0.
        var vitalityModifier = 0;
        // Reads the base vitality, not an effective value. The table gives 7 → -2, 8 and 9 → -1,
        // 10 and 11 → 0, 12 and 13 → +1, 14 and 15 → +2, 16 and 17 → +3, 18 → +4.
        switch (Party.instance.Characters[this.characterIndex].vitality)
        {
            case 7:
                vitalityModifier = -2;
                break;
            case 8:
                vitalityModifier = -1;
                break;
            case 9:
                vitalityModifier = -1;
                break;
            // Values 10 and 11 leave the modifier at 0 and exist only to make the table complete.
            case 10:
                break;
            case 11:
                break;
            case 12:
                vitalityModifier = 1;
                break;
            case 13:
                vitalityModifier = 1;
                break;
            case 14:
                vitalityModifier = 2;
                break;
            case 15:
                vitalityModifier = 2;
                break;
            case 16:
                vitalityModifier = 3;
                break;
            case 17:
                vitalityModifier = 3;
                break;
            // 18 is the highest listed value; a vitality of 19 or more, like one below 7, falls
            // through with modifier 0.
            case 18:
                vitalityModifier = 4;
                break;
        }

        // Base HP per profession is "Guerrier" 10, "Voleur" 8, "Mage" 6 and "Shaman" 8, plus the
        // vitality modifier. An unlisted profession matches no case, so hpTotal keeps its previous
        // value and no description or HP label changes.
        switch (selectedItemName)
        {
            case "Guerrier":
                // Example: vitality 14 gives modifier +2, so a "Guerrier" gets hpTotal 10 + 2 =
                // 12; with vitality 7 it would get 10 - 2 = 8.
                Party.instance.Characters[this.characterIndex].hpTotal = 10 + vitalityModifier;
                // The UnityEngine.Object bool conversion makes this false when the label reference
                // is null or destroyed, so a missing description label skips both the description
                // and the HP text for this slot.
                if (this.characterIndex == 0 && this.UICharacterCreation0ClassDescription)
                {
                    // Only the exact gender string "-F-" selects the female text; any other value,
                    // including an empty one, selects the male text.
                    this.UICharacterCreation0ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.warriorDescriptionFemale
                            : this.warriorDescriptionMale;
                    // HP text is rebuilt from scratch with color tags around the "HP:" prefix and
                    // the number, so it does not depend on the label's earlier content; e.g.
                    // hpTotal 12 gives "[77FF00]HP: [FFFFFF]12".
                    this.UICharacterCreation0HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                // Each slot block repeats the same update against its own labels; exactly one of
                // the four index tests can be true.
                if (this.characterIndex == 1 && this.UICharacterCreation1ClassDescription)
                {
                    this.UICharacterCreation1ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.warriorDescriptionFemale
                            : this.warriorDescriptionMale;
                    this.UICharacterCreation1HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 2 && this.UICharacterCreation2ClassDescription)
                {
                    this.UICharacterCreation2ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.warriorDescriptionFemale
                            : this.warriorDescriptionMale;
                    this.UICharacterCreation2HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 3 && this.UICharacterCreation3ClassDescription)
                {
                    this.UICharacterCreation3ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.warriorDescriptionFemale
                            : this.warriorDescriptionMale;
                    this.UICharacterCreation3HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                break;
            case "Voleur":
                // "Voleur" base HP is 8; with vitality 9 (modifier -1) this gives 7.
                Party.instance.Characters[this.characterIndex].hpTotal = 8 + vitalityModifier;
                if (this.characterIndex == 0 && this.UICharacterCreation0ClassDescription)
                {
                    this.UICharacterCreation0ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.rogueDescriptionFemale
                            : this.rogueDescriptionMale;
                    this.UICharacterCreation0HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 1 && this.UICharacterCreation1ClassDescription)
                {
                    this.UICharacterCreation1ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.rogueDescriptionFemale
                            : this.rogueDescriptionMale;
                    this.UICharacterCreation1HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 2 && this.UICharacterCreation2ClassDescription)
                {
                    this.UICharacterCreation2ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.rogueDescriptionFemale
                            : this.rogueDescriptionMale;
                    this.UICharacterCreation2HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 3 && this.UICharacterCreation3ClassDescription)
                {
                    this.UICharacterCreation3ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.rogueDescriptionFemale
                            : this.rogueDescriptionMale;
                    this.UICharacterCreation3HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                break;
            case "Mage":
                // "Mage" has the lowest base HP, 6; with vitality 18 (modifier +4) this gives 10.
                Party.instance.Characters[this.characterIndex].hpTotal = 6 + vitalityModifier;
                if (this.characterIndex == 0 && this.UICharacterCreation0ClassDescription)
                {
                    this.UICharacterCreation0ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.casterDescriptionFemale
                            : this.casterDescriptionMale;
                    this.UICharacterCreation0HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 1 && this.UICharacterCreation1ClassDescription)
                {
                    this.UICharacterCreation1ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.casterDescriptionFemale
                            : this.casterDescriptionMale;
                    this.UICharacterCreation1HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 2 && this.UICharacterCreation2ClassDescription)
                {
                    this.UICharacterCreation2ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.casterDescriptionFemale
                            : this.casterDescriptionMale;
                    this.UICharacterCreation2HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 3 && this.UICharacterCreation3ClassDescription)
                {
                    this.UICharacterCreation3ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.casterDescriptionFemale
                            : this.casterDescriptionMale;
                    this.UICharacterCreation3HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                break;
            case "Shaman":
                // "Shaman" shares base HP 8 with "Voleur" but shows its own description pair.
                Party.instance.Characters[this.characterIndex].hpTotal = 8 + vitalityModifier;
                if (this.characterIndex == 0 && this.UICharacterCreation0ClassDescription)
                {
                    this.UICharacterCreation0ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.shamanDescriptionFemale
                            : this.shamanDescriptionMale;
                    this.UICharacterCreation0HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 1 && this.UICharacterCreation1ClassDescription)
                {
                    this.UICharacterCreation1ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.shamanDescriptionFemale
                            : this.shamanDescriptionMale;
                    this.UICharacterCreation1HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 2 && this.UICharacterCreation2ClassDescription)
                {
                    this.UICharacterCreation2ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.shamanDescriptionFemale
                            : this.shamanDescriptionMale;
                    this.UICharacterCreation2HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                if (this.characterIndex == 3 && this.UICharacterCreation3ClassDescription)
                {
                    this.UICharacterCreation3ClassDescription.text =
                        Party.instance.Characters[this.characterIndex].gender == "-F-"
                            ? this.shamanDescriptionFemale
                            : this.shamanDescriptionMale;
                    this.UICharacterCreation3HPLabel.text =
                        $"[77FF00]HP: [FFFFFF]{Party.instance.Characters[this.characterIndex].hpTotal}";
                }

                break;
        }

        // Remaining HP is reset to the total after every selection, so a character leaves creation
        // at full HP. This also runs for an unlisted profession, copying whatever hpTotal was
        // before.
        Party.instance.Characters[this.characterIndex].hpRemain = Party.instance.Characters[this.characterIndex]
                                                                      .hpTotal;
    }

    /// <summary>
    /// Caches the UILabel components before any selection event arrives; OnSelectionChange assumes
    /// these references are set.
    /// </summary>
    private void Awake()
    {
        // Core.instance holds the scene objects; each reference is looked up once here instead of
        // on every selection change.
        this.UICharacterCreation0ClassDescription =
            Core.instance.UICharacterCreation0ClassDescription.GetComponent<UILabel>();
        this.UICharacterCreation1ClassDescription =
            Core.instance.UICharacterCreation1ClassDescription.GetComponent<UILabel>();
        this.UICharacterCreation2ClassDescription =
            Core.instance.UICharacterCreation2ClassDescription.GetComponent<UILabel>();
        this.UICharacterCreation3ClassDescription =
            Core.instance.UICharacterCreation3ClassDescription.GetComponent<UILabel>();
        this.UICharacterCreation0HPLabel = Core.instance.UICharacterCreation0HPLabel.GetComponent<UILabel>();
        this.UICharacterCreation1HPLabel = Core.instance.UICharacterCreation1HPLabel.GetComponent<UILabel>();
        this.UICharacterCreation2HPLabel = Core.instance.UICharacterCreation2HPLabel.GetComponent<UILabel>();
        this.UICharacterCreation3HPLabel = Core.instance.UICharacterCreation3HPLabel.GetComponent<UILabel>();
        this.UICharacterCreation0AgilityLabel = Core.instance.UICharacterCreation0AgilityLabel.GetComponent<UILabel>();
        this.UICharacterCreation0BrawnLabel = Core.instance.UICharacterCreation0BrawnLabel.GetComponent<UILabel>();
        this.UICharacterCreation0IntellectLabel =
            Core.instance.UICharacterCreation0IntellectLabel.GetComponent<UILabel>();
        this.UICharacterCreation0VitalityLabel =
            Core.instance.UICharacterCreation0VitalityLabel.GetComponent<UILabel>();
        this.UICharacterCreation1AgilityLabel = Core.instance.UICharacterCreation1AgilityLabel.GetComponent<UILabel>();
        this.UICharacterCreation1BrawnLabel = Core.instance.UICharacterCreation1BrawnLabel.GetComponent<UILabel>();
        this.UICharacterCreation1IntellectLabel =
            Core.instance.UICharacterCreation1IntellectLabel.GetComponent<UILabel>();
        this.UICharacterCreation1VitalityLabel =
            Core.instance.UICharacterCreation1VitalityLabel.GetComponent<UILabel>();
        this.UICharacterCreation2AgilityLabel = Core.instance.UICharacterCreation2AgilityLabel.GetComponent<UILabel>();
        this.UICharacterCreation2BrawnLabel = Core.instance.UICharacterCreation2BrawnLabel.GetComponent<UILabel>();
        this.UICharacterCreation2IntellectLabel =
            Core.instance.UICharacterCreation2IntellectLabel.GetComponent<UILabel>();
        this.UICharacterCreation2VitalityLabel =
            Core.instance.UICharacterCreation2VitalityLabel.GetComponent<UILabel>();
        this.UICharacterCreation3AgilityLabel = Core.instance.UICharacterCreation3AgilityLabel.GetComponent<UILabel>();
        this.UICharacterCreation3BrawnLabel = Core.instance.UICharacterCreation3BrawnLabel.GetComponent<UILabel>();
        this.UICharacterCreation3IntellectLabel =
            Core.instance.UICharacterCreation3IntellectLabel.GetComponent<UILabel>();
        this.UICharacterCreation3VitalityLabel =
            Core.instance.UICharacterCreation3VitalityLabel.GetComponent<UILabel>();
    }
}
