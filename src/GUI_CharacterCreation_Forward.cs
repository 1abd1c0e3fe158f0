/*
 * Finishes character creation when the forward button is pressed. A press fades the theme and
 * schedules PerformButtonAction 1.5 seconds later. That method copies the four typed names into
 * the Party and gives a random unique name to any slot left blank. It settles each character's
 * stats and refreshes their MP totals. It then deletes the saved PlayerPrefs keys of the selected
 * game slot, starts the game on the Party and loads the "Loader" scene.
 */
using UnityEngine;

public class GUI_CharacterCreation_Forward : MonoBehaviour
{
    /// <summary>
    /// Set on the first press and cleared only when the delayed action runs, so extra presses
    /// during the 1.5 second wait schedule nothing more.
    /// </summary>
    private bool buttonEngaged;

    private UILabel UICharacterCreationStatus;

    /// <summary>
    /// Reacts only to the press-down event; the release call with isDown false is ignored.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (!this.buttonEngaged)
            {
                this.buttonEngaged = true;
                Player.instance.FadeTheme();
                // Invoke finds the method by this string name, so renaming PerformButtonAction
                // without changing the string would stop the action from running.
                this.Invoke("PerformButtonAction", 1.5f);
            }
        }
    }

    private void PerformButtonAction()
    {
        this.buttonEngaged = false;
        // Input fields are found by object name, one per slot 0 to 3; the names must match the
        // scene objects exactly.
        Party.instance.Characters[0].caption = GameObject.Find("UICharacterCreation0NameInput").GetComponent<UIInput>().text;
        Party.instance.Characters[1].caption = GameObject.Find("UICharacterCreation1NameInput").GetComponent<UIInput>().text;
        Party.instance.Characters[2].caption = GameObject.Find("UICharacterCreation2NameInput").GetComponent<UIInput>().text;
        Party.instance.Characters[3].caption = GameObject.Find("UICharacterCreation3NameInput").GetComponent<UIInput>().text;
        foreach (var character in Party.instance.Characters)
        {
            // A blank name is replaced, so every character has a caption before the game starts.
            if (character.caption.Length == 0)
            {
                character.caption = Core.instance.RandomUniqueCharacterName();
            }

            // A pool of exactly 25 means no points were spent, so the class's preset stats replace
            // the current ones. A pool partly or wholly spent keeps the player's values. An
            // unrecognised profession keeps the existing stats either way. Effective stats are then
            // copied from base and the pool is zeroed.
            if (character.poolPointsRemaining > 0)
            {
                if (character.poolPointsRemaining == 25)
                {
                    if (character.profession == "Guerrier")
                    {
                        character.brawn = 18;
                        character.agility = 14;
                        character.intellect = 7;
                        character.vitality = 15;
                    }

                    if (character.profession == "Voleur")
                    {
                        character.brawn = 14;
                        character.agility = 18;
                        character.intellect = 8;
                        character.vitality = 14;
                    }

                    if (character.profession == "Mage")
                    {
                        character.brawn = 7;
                        character.agility = 15;
                        character.intellect = 18;
                        character.vitality = 14;
                    }

                    if (character.profession == "Shaman")
                    {
                        character.brawn = 14;
                        character.agility = 13;
                        character.intellect = 10;
                        character.vitality = 18;
                    }
                }
            }

            character.effectiveBrawn = character.brawn;
            character.effectiveAgility = character.agility;
            character.effectiveIntellect = character.intellect;
            character.effectiveVitality = character.vitality;
            character.poolPointsRemaining = 0;
        }

        Party.instance.CalculateCharacterMPTotal(0, true);
        Party.instance.CalculateCharacterMPTotal(1, true);
        Party.instance.CalculateCharacterMPTotal(2, true);
        Party.instance.CalculateCharacterMPTotal(3, true);
        // Sets the location and spawn point for the first scene entered after "Loader".
        Core.instance.destinationLocation = "1";
        Core.instance.destinationSpawn = 1;
        // Only the active game slot's keys are removed from PlayerPrefs, and that slot's key list
        // is then emptied; a gameSlot other than 1, 2 or 3 deletes nothing.
        if (Core.instance.gameSlot == 1)
        {
            foreach (var key in Core.instance.Slot1Keys)
            {
                if (PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
            Core.instance.Slot1Keys.Clear();
        }

        if (Core.instance.gameSlot == 2)
        {
            foreach (var key in Core.instance.Slot2Keys)
            {
                if (PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
            Core.instance.Slot2Keys.Clear();
        }

        if (Core.instance.gameSlot == 3)
        {
            foreach (var key in Core.instance.Slot3Keys)
            {
                if (PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
            Core.instance.Slot3Keys.Clear();
        }

        // GameStarting is called before the scene load request so the Party is prepared before
        // "Loader" runs.
        Party.instance.GameStarting();
        Application.LoadLevel("Loader");
    }
}
