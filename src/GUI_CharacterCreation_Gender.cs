/*
 * Updates a party slot's gender and portrait when the gender popup changes, then reapplies that
 * slot's class settings. OnSelectionChange stores the gender, picks the sprite name from a gender
 * letter plus the character's portrait value, and calls the class component's OnSelectionChange
 * with the stored profession. This is how the class description switches between its female and
 * male text. Awake must first cache the portraits and the class components from the Core.instance
 * popups.
 */
using UnityEngine;

public class GUI_CharacterCreation_Gender : MonoBehaviour
{
    /// <summary>
    /// Party slot this component drives; only 0 to 3 match a case, and any other value just stores
    /// the gender.
    /// </summary>
    public int characterIndex;

    /// <summary>
    /// Class components found on the same GameObjects as the four class popups, so the class logic
    /// can be rerun here without a new selection.
    /// </summary>
    private GUI_CharacterCreation_Class classDescription0;

    private GUI_CharacterCreation_Class classDescription1;

    private GUI_CharacterCreation_Class classDescription2;

    private GUI_CharacterCreation_Class classDescription3;

    private UIPopupList UICharacterCreation0Class;

    private UISprite UICharacterCreation0Portrait;

    private UIPopupList UICharacterCreation1Class;

    private UISprite UICharacterCreation1Portrait;

    private UIPopupList UICharacterCreation2Class;

    private UISprite UICharacterCreation2Portrait;

    private UIPopupList UICharacterCreation3Class;

    private UISprite UICharacterCreation3Portrait;

    /// <summary>
    /// Takes the chosen gender string and refreshes both the portrait and the gender-dependent
    /// class panel of this slot.
    /// </summary>
    public void OnSelectionChange(string selectedItemName)
    {
        // Gender is stored first because the sprite choice and the class component both read it
        // back from the Party.
        Party.instance.Characters[this.characterIndex].gender = selectedItemName;
        switch (this.characterIndex)
        {
            case 0:
                // Only "-F-" gives the "f" prefix; any other value gives "m". Example: portrait 3
                // with "-F-" gives sprite "f3", with any other gender "m3".
                this.UICharacterCreation0Portrait.spriteName =
                    Party.instance.Characters[this.characterIndex].gender == "-F-"
                        ? $"f{Party.instance.Characters[this.characterIndex].portrait}"
                        : $"m{Party.instance.Characters[this.characterIndex].portrait}";
                // Rerunning the class logic with the current profession updates the description
                // text for the new gender; it also resets the stat marks and recomputes hpTotal
                // and hpRemain.
                this.classDescription0.OnSelectionChange(Party.instance.Characters[this.characterIndex].profession);
                return;

            case 1:
                this.UICharacterCreation1Portrait.spriteName =
                    Party.instance.Characters[this.characterIndex].gender == "-F-"
                        ? $"f{Party.instance.Characters[this.characterIndex].portrait}"
                        : $"m{Party.instance.Characters[this.characterIndex].portrait}";
                this.classDescription1.OnSelectionChange(Party.instance.Characters[this.characterIndex].profession);
                return;

            case 2:
                this.UICharacterCreation2Portrait.spriteName =
                    Party.instance.Characters[this.characterIndex].gender == "-F-"
                        ? $"f{Party.instance.Characters[this.characterIndex].portrait}"
                        : $"m{Party.instance.Characters[this.characterIndex].portrait}";
                this.classDescription2.OnSelectionChange(Party.instance.Characters[this.characterIndex].profession);
                return;

            case 3:
                this.UICharacterCreation3Portrait.spriteName =
                    Party.instance.Characters[this.characterIndex].gender == "-F-"
                        ? $"f{Party.instance.Characters[this.characterIndex].portrait}"
                        : $"m{Party.instance.Characters[this.characterIndex].portrait}";
                this.classDescription3.OnSelectionChange(Party.instance.Characters[this.characterIndex].profession);
                return;
        }
    }

    /// <summary>
    /// Must finish before any gender selection arrives, since OnSelectionChange uses these cached
    /// references directly.
    /// </summary>
    private void Awake()
    {
        this.UICharacterCreation0Class = Core.instance.UICharacterCreation0Class.GetComponent<UIPopupList>();
        this.UICharacterCreation1Class = Core.instance.UICharacterCreation1Class.GetComponent<UIPopupList>();
        this.UICharacterCreation2Class = Core.instance.UICharacterCreation2Class.GetComponent<UIPopupList>();
        this.UICharacterCreation3Class = Core.instance.UICharacterCreation3Class.GetComponent<UIPopupList>();
        this.UICharacterCreation0Portrait = Core.instance.UICharacterCreation0Portrait.GetComponent<UISprite>();
        this.UICharacterCreation1Portrait = Core.instance.UICharacterCreation1Portrait.GetComponent<UISprite>();
        this.UICharacterCreation2Portrait = Core.instance.UICharacterCreation2Portrait.GetComponent<UISprite>();
        this.UICharacterCreation3Portrait = Core.instance.UICharacterCreation3Portrait.GetComponent<UISprite>();
        // The class components are reached through the popups' GameObjects, so each class popup
        // must carry a GUI_CharacterCreation_Class component.
        this.classDescription0 = this.UICharacterCreation0Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        this.classDescription1 = this.UICharacterCreation1Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        this.classDescription2 = this.UICharacterCreation2Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        this.classDescription3 = this.UICharacterCreation3Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
    }
}
