/*
 * Holds the game's shared widget references, settings and state in one component that is reached
 * through `instance` and lives on across scene loads. All three dice helpers go through one
 * private parser, so `DiceRoll`, `DiceToEnglish` and through it `GetMagicDescription` agree on
 * what a dice string means. Every save write passes through the `SetPlayerPref` helpers. These
 * record each "N:"-prefixed key in that slot's key list and store the list under "slotNKeys", and
 * `Awake` reads those lists back. `SaveGame` writes the location and conduit data, then asks
 * `Party` and each `Conversation` and `NPCDialogue` in the scene to save themselves.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The game's shared state and rules: the UI widgets of the loaded scene, the settings, the save
/// slots, the spell and chant libraries, the interface modes and the dice.
/// </summary>
public class Core : MonoBehaviour
{
    public enum Direction { Backward, Forward, Left, Right }

    public enum Effect { Ac, AddDamage, AddHit, AddHp, AddMp, Immunity, Poison, Stat, Stun }

    public enum ItemType { Amulet, Armor, Food, Key, Ring, Shield, Special, Weapon }

    public enum ElementAction { Show, Hide }

    public enum KeyType { Bronze, Silver, Gold }

    /// <summary>
    /// Cached singleton. It reads as null until the first lookup, and again after the Core object
    /// has been destroyed, which makes the getter search again.
    /// </summary>
    private static Core privInstance;
    /// <summary>
    /// Pool for `RandomUniqueCharacterName`; its sixteen entries cap how many distinct names can be
    /// handed out.
    /// </summary>
    private static readonly string[] CharacterNames = { "Aldric", "Bérénice", "Corentin", "Dorianne", "Enguerrand", "Flavie", "Gauvain", "Héloïse", "Isaure", "Jehan", "Lancelin", "Mahaut", "Perceval", "Sibylle", "Tristan", "Ysolde" };
    /// <summary>
    /// Holds only the buttons that `SetStateInterfaceCharacterSheet(false)` itself switched off, so
    /// restoring never turns on a button that was already off for another reason.
    /// </summary>
    private readonly List<UIButton> sheetButtonsDisabled = new List<UIButton>();

    /// <summary>
    /// Uses the existing Core in the scene if there is one. Otherwise it creates a new GameObject
    /// carrying the component.
    /// </summary>
    public static Core instance
    {
        get
        {
            // On a cache miss, `FindObjectOfType` scans the loaded scenes for an active Core
            // before falling back to creating one.
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(Core)) as Core;
            }
            if (privInstance == null)
            {
                // The new object's inspector fields (the UI references) are unassigned. Only the
                // field initialisers and `Awake` have run on it.
                GameObject coreObject = new GameObject("Core");
                // `AddComponent` runs `Awake` at once, so the slot key lists are loaded and the
                // object is kept across loads before it is returned.
                privInstance = coreObject.AddComponent(typeof(Core)) as Core;
            }
            return privInstance;
        }
    }

    /// <summary>
    /// Widget references filled in from the inspector. This class itself reads only
    /// `UICharacterSummaryCollection` and `UICharacterSheetCollection`.
    /// </summary>
    public GameObject UIButtonGameStatus;
    public GameObject UICasterPanelCollection;
    public GameObject UICasterPanelDescriptorCollection;
    public GameObject UICasterPanelDescriptorLabel;
    public GameObject UICharacter0SummaryHP;
    public GameObject UICharacter0SummaryMP;
    public GameObject UICharacter0SummaryPortrait;
    public GameObject UICharacter1SummaryHP;
    public GameObject UICharacter1SummaryMP;
    public GameObject UICharacter1SummaryPortrait;
    public GameObject UICharacter2SummaryHP;
    public GameObject UICharacter2SummaryMP;
    public GameObject UICharacter2SummaryPortrait;
    public GameObject UICharacter3SummaryHP;
    public GameObject UICharacter3SummaryMP;
    public GameObject UICharacter3SummaryPortrait;
    public GameObject UICharacterCreation0AgilityLabel;
    public GameObject UICharacterCreation0BrawnLabel;
    public GameObject UICharacterCreation0Class;
    public GameObject UICharacterCreation0ClassDescription;
    public GameObject UICharacterCreation0Gender;
    public GameObject UICharacterCreation0HPLabel;
    public GameObject UICharacterCreation0IntellectLabel;
    public GameObject UICharacterCreation0MPLabel;
    public GameObject UICharacterCreation0PoolLabel;
    public GameObject UICharacterCreation0Portrait;
    public GameObject UICharacterCreation0VitalityLabel;
    public GameObject UICharacterCreation1AgilityLabel;
    public GameObject UICharacterCreation1BrawnLabel;
    public GameObject UICharacterCreation1Class;
    public GameObject UICharacterCreation1ClassDescription;
    public GameObject UICharacterCreation1Gender;
    public GameObject UICharacterCreation1HPLabel;
    public GameObject UICharacterCreation1IntellectLabel;
    public GameObject UICharacterCreation1MPLabel;
    public GameObject UICharacterCreation1PoolLabel;
    public GameObject UICharacterCreation1Portrait;
    public GameObject UICharacterCreation1VitalityLabel;
    public GameObject UICharacterCreation2AgilityLabel;
    public GameObject UICharacterCreation2BrawnLabel;
    public GameObject UICharacterCreation2Class;
    public GameObject UICharacterCreation2ClassDescription;
    public GameObject UICharacterCreation2Gender;
    public GameObject UICharacterCreation2HPLabel;
    public GameObject UICharacterCreation2IntellectLabel;
    public GameObject UICharacterCreation2MPLabel;
    public GameObject UICharacterCreation2PoolLabel;
    public GameObject UICharacterCreation2Portrait;
    public GameObject UICharacterCreation2VitalityLabel;
    public GameObject UICharacterCreation3AgilityLabel;
    public GameObject UICharacterCreation3BrawnLabel;
    public GameObject UICharacterCreation3Class;
    public GameObject UICharacterCreation3ClassDescription;
    public GameObject UICharacterCreation3Gender;
    public GameObject UICharacterCreation3HPLabel;
    public GameObject UICharacterCreation3IntellectLabel;
    public GameObject UICharacterCreation3MPLabel;
    public GameObject UICharacterCreation3PoolLabel;
    public GameObject UICharacterCreation3Portrait;
    public GameObject UICharacterCreation3VitalityLabel;
    public GameObject UICharacterCreationCollection;
    public GameObject UICharacterCreationStatus;
    public GameObject UICharacterLevelUpAgilityLabel;
    public GameObject UICharacterLevelUpBrawnLabel;
    public GameObject UICharacterLevelUpCollection;
    public GameObject UICharacterLevelUpIntellectLabel;
    public GameObject UICharacterLevelUpLevelPointsLabel;
    public GameObject UICharacterLevelUpVitalityLabel;
    public GameObject UICharacterSheetACLabel;
    public GameObject UICharacterSheetAbilityAgilityLabel;
    public GameObject UICharacterSheetAbilityBrawnLabel;
    public GameObject UICharacterSheetAbilityIntellectLabel;
    public GameObject UICharacterSheetAbilityVitalityLabel;
    /// <summary>
    /// Searched by `SetStateInterfaceCharacterSheet` for the sheet's own buttons.
    /// </summary>
    public GameObject UICharacterSheetCollection;
    public GameObject UICharacterSheetEquipAmuletList;
    public GameObject UICharacterSheetEquipArmorList;
    public GameObject UICharacterSheetEquipRing1List;
    public GameObject UICharacterSheetEquipRing2List;
    public GameObject UICharacterSheetEquipShieldList;
    public GameObject UICharacterSheetEquipWeaponList;
    public GameObject UICharacterSheetHPLabel;
    /// <summary>
    /// Twenty-four inventory slot widgets, numbered 0 to 23, listed in text order rather than
    /// numeric order.
    /// </summary>
    public GameObject UICharacterSheetInventorySlot0;
    public GameObject UICharacterSheetInventorySlot1;
    public GameObject UICharacterSheetInventorySlot10;
    public GameObject UICharacterSheetInventorySlot11;
    public GameObject UICharacterSheetInventorySlot12;
    public GameObject UICharacterSheetInventorySlot13;
    public GameObject UICharacterSheetInventorySlot14;
    public GameObject UICharacterSheetInventorySlot15;
    public GameObject UICharacterSheetInventorySlot16;
    public GameObject UICharacterSheetInventorySlot17;
    public GameObject UICharacterSheetInventorySlot18;
    public GameObject UICharacterSheetInventorySlot19;
    public GameObject UICharacterSheetInventorySlot2;
    public GameObject UICharacterSheetInventorySlot20;
    public GameObject UICharacterSheetInventorySlot21;
    public GameObject UICharacterSheetInventorySlot22;
    public GameObject UICharacterSheetInventorySlot23;
    public GameObject UICharacterSheetInventorySlot3;
    public GameObject UICharacterSheetInventorySlot4;
    public GameObject UICharacterSheetInventorySlot5;
    public GameObject UICharacterSheetInventorySlot6;
    public GameObject UICharacterSheetInventorySlot7;
    public GameObject UICharacterSheetInventorySlot8;
    public GameObject UICharacterSheetInventorySlot9;
    public GameObject UICharacterSheetItemCaption;
    public GameObject UICharacterSheetItemDescription;
    public GameObject UICharacterSheetItemDropButton;
    public GameObject UICharacterSheetItemGiveButton;
    public GameObject UICharacterSheetItemUseButton;
    public GameObject UICharacterSheetItemUseableBy;
    public GameObject UICharacterSheetItemWeight;
    public GameObject UICharacterSheetLevelClassLabel;
    public GameObject UICharacterSheetLoadLabel;
    public GameObject UICharacterSheetMPLabel;
    public GameObject UICharacterSheetMagic;
    public GameObject UICharacterSheetNameLabel;
    public GameObject UICharacterSheetNourishment;
    public GameObject UICharacterSheetPortrait;
    public GameObject UICharacterSheetXP;
    /// <summary>
    /// `SetInterfaceMode` looks here for the `GUI_Action_Magic` buttons of every place, including
    /// inactive ones.
    /// </summary>
    public GameObject UICharacterSummaryCollection;
    public GameObject UIConduitButtonTeleport;
    public GameObject UIConduitCollection;
    public GameObject UIConduitDestinationCollection;
    public GameObject UIConduitListDestination;
    public GameObject UICreditsCollection;
    public GameObject UIDialogCollection;
    public GameObject UIDialogLabel;
    public GameObject UIDialogPortrait;
    public GameObject UIDialogWindow;
    public GameObject UIGameOverCollection;
    public GameObject UIGameSlotSelector1Button;
    public GameObject UIGameSlotSelector1Portrait0;
    public GameObject UIGameSlotSelector1Portrait1;
    public GameObject UIGameSlotSelector1Portrait2;
    public GameObject UIGameSlotSelector1Portrait3;
    public GameObject UIGameSlotSelector2Button;
    public GameObject UIGameSlotSelector2Portrait0;
    public GameObject UIGameSlotSelector2Portrait1;
    public GameObject UIGameSlotSelector2Portrait2;
    public GameObject UIGameSlotSelector2Portrait3;
    public GameObject UIGameSlotSelector3Button;
    public GameObject UIGameSlotSelector3Portrait0;
    public GameObject UIGameSlotSelector3Portrait1;
    public GameObject UIGameSlotSelector3Portrait2;
    public GameObject UIGameSlotSelector3Portrait3;
    public GameObject UIGameSlotSelectorCollection;
    public GameObject UIInnkeeperStoreCollection;
    public GameObject UIIntroCollection;
    public GameObject UIItemGiveCharacter0Button;
    public GameObject UIItemGiveCharacter0Label;
    public GameObject UIItemGiveCharacter1Button;
    public GameObject UIItemGiveCharacter1Label;
    public GameObject UIItemGiveCharacter2Button;
    public GameObject UIItemGiveCharacter2Label;
    public GameObject UIItemGiveCharacter3Button;
    public GameObject UIItemGiveCharacter3Label;
    public GameObject UIItemGiveCollection;
    public GameObject UIItemPickupCollection;
    public GameObject UIJournalCollection;
    public GameObject UIKeyholeCharacter0Button;
    public GameObject UIKeyholeCharacter1Button;
    public GameObject UIKeyholeCharacter2Button;
    public GameObject UIKeyholeCharacter3Button;
    public GameObject UIKeyholeCollection;
    public GameObject UIMainMenuButtonLoadGame;
    public GameObject UIMainMenuCollection;
    public GameObject UIMovementCollection;
    public GameObject UIPartySheetArrowsLabel;
    public GameObject UIPartySheetAutomap;
    public GameObject UIPartySheetCheckboxReverseSwipes;
    public GameObject UIPartySheetCheckboxTraditionalControls;
    public GameObject UIPartySheetCoinsLabel;
    public GameObject UIPartySheetCollection;
    public GameObject UIPartySheetFishingRankLabel;
    public GameObject UIPartySheetLocationLabel;
    public GameObject UIPartySheetMainMenuButton;
    public GameObject UIPartySheetPlaytimeLabel;
    public GameObject UIPartySheetSaveGameButton;
    public GameObject UIQuitYesNoCollection;
    public GameObject UIShamanPanelCollection;
    public GameObject UIShamanPanelDescriptorCollection;
    public GameObject UIShamanPanelDescriptorLabel;
    public GameObject UITitleScreenBackground;
    public GameObject UITutorial1Collection;
    public GameObject UITutorial2Collection;
    public GameObject UITutorial3Collection;
    public GameObject UITutorial4Collection;
    public GameObject UITutorial5Collection;
    public GameObject UITutorial6Collection;
    public GameObject UIVendorStoreCollection;

    public Camera AutomapCamera;

    // Settings, as the inspector would set them.
    public float turnDuration = 5f;
    public float nourishmentLossPerTurn = -1f;
    public int starvationDamageIntervalTurns = 5;
    public float foodRestorationAmount = 40f;
    public float combatReadinessRange = 15f;
    /// <summary>
    /// The bracketed six-digit hex codes switch the text colour on and off, in the same RRGGBB form
    /// that `HexToColor` reads.
    /// </summary>
    public string inGameText_agilityDefinition = "[FFCC00]Agilit<:[FFFFFF] l'adresse et les r<flexes. Elle am<liore la classe d'armure et les chances de toucher.";
    public string inGameText_brawnDefinition = "[FFCC00]Force:[FFFFFF] la puissance physique. Elle augmente les dommages et la charge transportable.";
    public string inGameText_intellectDefinition = "[FFCC00]Intellect:[FFFFFF] le savoir et la volont<. Il donne des MP aux mages et permet d'<viter la moiti< des dommages.";
    public string inGameText_vitalityDefinition = "[FFCC00]Vitalit<:[FFFFFF] l'endurance du corps. Elle augmente les HP, et les MP des shamans.";

    // Game state.
    public List<string> Slot1Keys = new List<string>();
    /// <summary>
    /// Keys written for save slots 2 and 3. `SlotKeys` maps slot numbers 1 to 3 onto these three
    /// lists and nothing else.
    /// </summary>
    public List<string> Slot2Keys = new List<string>();
    public List<string> Slot3Keys = new List<string>();
    /// <summary>
    /// Names of locations whose conduit has been activated. `Conduit` adds to it at most once per
    /// location, and `SaveGame` stores it joined with commas.
    /// </summary>
    public List<string> ActivatedConduits = new List<string>();
    /// <summary>
    /// Order matters: `GetMagicDescription` picks by index and shows the cost as index + 1 MP, so
    /// Sparks costs 1 and Dismiss costs 7. Armor at level 3 lasts floor(3 × 2) = 6 turns, under its
    /// cap of 10.
    /// </summary>
    public List<MagicDefinition> SpellLibrary = new List<MagicDefinition>
    {
        new MagicDefinition { caption = "Sparks", combatOnly = true, dice = "lvld3+lvl", description = "Des <tincelles frappent le monstre en face pour {0} points de dommages." },
        new MagicDefinition { caption = "Armor", combatOnly = false, durationPerLevel = 2f, maxDuration = 10, description = "Le groupe gagne des points d'AC pendant {1} tours." },
        new MagicDefinition { caption = "Stun", combatOnly = true, durationPerLevel = 0.5f, maxDuration = 4, description = "Le monstre en face perd {1} tour(s)." },
        new MagicDefinition { caption = "Empower", combatOnly = false, durationPerLevel = 0.5f, maxDuration = 4, description = "Le groupe gagne un bonus de combat pendant {1} tours." },
        new MagicDefinition { caption = "Breach", combatOnly = true, description = "La r<sistance magique du monstre en face est r<duite de moiti<." },
        new MagicDefinition { caption = "Immunity", combatOnly = false, durationPerLevel = 0.5f, maxDuration = 5, description = "Le lanceur est immunis< aux dommages pendant {1} tours." },
        new MagicDefinition { caption = "Dismiss", combatOnly = true, description = "Le monstre en face est t<l<port< loin du groupe." }
    };
    /// <summary>
    /// Used instead of `SpellLibrary` for characters whose profession is exactly "Shaman", with the
    /// same index-plus-one cost. Regenerate at level 9 lasts floor(9 × 1) = 9, capped to 7.
    /// </summary>
    public List<MagicDefinition> ChantLibrary = new List<MagicDefinition>
    {
        new MagicDefinition { caption = "Heal", combatOnly = false, dice = "1d4+lvl", description = "Chaque membre du groupe regagne {0} HP." },
        new MagicDefinition { caption = "Expose", combatOnly = true, durationPerLevel = 1f, maxDuration = 5, description = "L'AC du monstre en face diminue pendant {1} tours." },
        new MagicDefinition { caption = "Poison", combatOnly = true, dice = "1d3+lvl", durationPerLevel = 1f, maxDuration = 5, description = "Le monstre en face perd {0} HP par tour pendant {1} tours." },
        new MagicDefinition { caption = "Restore", combatOnly = false, dice = "1d8+lvl", description = "Chaque membre du groupe regagne {0} HP." },
        new MagicDefinition { caption = "Regenerate", combatOnly = false, dice = "1d4+lvl", durationPerLevel = 1f, maxDuration = 7, description = "Chaque membre du groupe regagne {0} HP par tour pendant {1} tours." },
        new MagicDefinition { caption = "Sanctuary", combatOnly = false, description = "Un chant de paix qui apaise le groupe." },
        new MagicDefinition { caption = "Resurrect", combatOnly = false, description = "Un membre mort du groupe revient avec 1 HP." }
    };
    public bool cancelRun;
    public int characterSheetCharacterIndex;
    public int characterSheetSlotIndex;
    public string destinationLocation = "1";
    public int destinationSpawn = 1;
    public int dropPointIndex = 1;
    /// <summary>
    /// Becomes the "N:" prefix of every key `SaveGame` writes. Only 1, 2 and 3 get their keys
    /// recorded in a slot list.
    /// </summary>
    public int gameSlot = 1;
    public bool interfaceDragging;
    public bool isLoadingGame;
    public bool isPlaying;
    public int levelUpAgility;
    public int levelUpBrawn;
    public int levelUpIntellect;
    public int levelUpLevelPoints;
    public int levelUpVitality;
    public bool magicPanelOpen;
    public int magicSelectionWindowCharacterIndex;
    /// <summary>
    /// Rewritten on every `SetInterfaceMode` call.
    /// </summary>
    public bool movementEnabled = true;
    public bool playerPaidRent;
    public int vendorSpawnIndex = 1;
    public bool viewingCharacterSheet;
    public bool worldInteractionEnabled = true;

    /// <summary>
    /// Removes every floating HUD text that items created.
    /// </summary>
    public void DestroyHudTextManagers()
    {
        // `FindGameObjectsWithTag` returns active objects only, so inactive HUD text objects are
        // left alone.
        foreach (GameObject hudText in GameObject.FindGameObjectsWithTag("HUDTextManager"))
        {
            // `Destroy` takes effect at the end of the frame, so the objects still exist for the
            // rest of this one.
            Destroy(hudText);
        }
    }

    /// <summary>
    /// Rolls dice written "XdY+Z": X dice of Y faces plus Z. "lvl" stands for the level given, so
    /// "lvld3+lvl" at level 2 rolls 2d3+2. A leading "-" makes the whole roll negative, and the
    /// bonus may be negative ("1d8+-1" or "1d8-1"). A plain number is returned as it is.
    /// </summary>
    public int DiceRoll(string dice, int level)
    {
        int count, faces, bonus, sign;
        // Empty, null or unparseable dice give 0 rather than an error.
        if (!ParseDice(dice, level, out sign, out count, out faces, out bonus))
        {
            return 0;
        }
        // The total starts from the bonus so that a bare number, with a count of 0, comes back
        // unchanged.
        int total = bonus;
        for (int i = 0; i < count; i++)
        {
            // The integer form of `Random.Range` excludes its upper bound, so faces + 1 gives a
            // roll of 1 to faces. "lvld3+lvl" at level 2 becomes two rolls of 1–3 plus 2, which is
            // 4 to 8.
            total += Random.Range(1, faces + 1);
        }
        // The sign covers the bonus too: "-1d4+2" gives -(roll + 2), so -3 to -6.
        return sign * total;
    }

    /// <summary>
    /// Tells the range a roll can give, as "4 à 9", or one number when the roll is fixed.
    /// </summary>
    public string DiceToEnglish(string dice, int level)
    {
        int count, faces, bonus, sign;
        if (!ParseDice(dice, level, out sign, out count, out faces, out bonus))
        {
            return "0";
        }
        // The lowest roll is every die showing 1, and the highest is every die showing its face
        // count. For 2d3+2 that gives 4 and 8, shown as "4 à 8".
        int low = sign * (count + bonus);
        int high = sign * (count * faces + bonus);
        // A leading minus reverses the bounds: "-1d4+2" yields low -3 and high -6, which are
        // swapped to read "-6 à -3".
        if (low > high)
        {
            int swap = low;
            low = high;
            high = swap;
        }
        // A fixed value such as "5" has count 0, so low equals high and only "5" is shown.
        return low == high ? low.ToString() : string.Format("{0} à {1}", low, high);
    }

    /// <summary>
    /// The description of a spell (Mage) or chant (Shaman) for that character, with its dice and
    /// duration worked out for the character's level.
    /// </summary>
    public string GetMagicDescription(int characterIndex, int magicIndex)
    {
        Character character = Party.instance.Characters[characterIndex];
        // Any profession other than exactly "Shaman" reads from the spell library.
        List<MagicDefinition> library = character.profession == "Shaman" ? ChantLibrary : SpellLibrary;
        MagicDefinition magic = library[magicIndex];
        // Duration is level × `durationPerLevel` rounded down, then capped at `maxDuration`. Stun
        // at level 3 is floor(1.5) = 1 turn.
        int duration = Mathf.Min(Mathf.FloorToInt(character.level * magic.durationPerLevel), magic.maxDuration);
        // {0} gets the dice range and {1} the duration. A description without a placeholder
        // ignores that argument, and a magic with no dice formats "0".
        string text = string.Format(magic.description, DiceToEnglish(magic.dice, character.level), duration);
        // The MP cost is the magic's position in its library plus one.
        return string.Format("[FFCC00]{0}[FFFFFF] ({1} MP)\n{2}", magic.caption, magicIndex + 1, text);
    }

    /// <summary>
    /// "RRGGBB" (a leading "#" is allowed) to a colour.
    /// </summary>
    public Color HexToColor(string hex)
    {
        // `TrimStart` removes every leading '#'. After that, at least six hex digits must remain,
        // or `Substring` or `int.Parse` throws; anything past the sixth digit is ignored.
        hex = hex.TrimStart('#');
        // Each pair is scaled from 0–255 down to 0–1, and alpha is always opaque. "FFCC00" becomes
        // (1, 0.8, 0, 1).
        return new Color(
            int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f,
            int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f,
            int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f,
            1f);
    }

    /// <summary>
    /// A name that no party member already has.
    /// </summary>
    public string RandomUniqueCharacterName()
    {
        // A copy, so removing taken names leaves the static pool untouched for later calls.
        List<string> free = new List<string>(CharacterNames);
        foreach (Character character in Party.instance.Characters)
        {
            // Captions that are not in the pool, such as ones typed by the player, remove nothing.
            free.Remove(character.caption);
        }
        // At least one name must still be free. With all sixteen taken, the count is 0 and
        // indexing the empty list throws.
        return free[Random.Range(0, free.Count)];
    }

    /// <summary>
    /// Writes everything Party.Load and the scene's objects read back: the location, the activated
    /// conduits, the party, and each conversation's and NPC's completion.
    /// </summary>
    public void SaveGame()
    {
        // Each key is prefixed with "slot:" so that `RememberSlotKey` files it under the current
        // slot.
        SetPlayerPrefString(string.Format("{0}:currentLocation", gameSlot), Location.instance.location);
        // With no conduits activated, this stores an empty string.
        SetPlayerPrefString(string.Format("{0}:conduitData", gameSlot), string.Join(",", ActivatedConduits.ToArray()));
        // Marks only the location the party is in when saving as visited.
        SetPlayerPrefInt(string.Format("{0}:location{1}_visited", gameSlot, Location.instance.location), 1);
        Party.instance.Save();
        // `FindObjectsOfType` returns only active objects, so an inactive `Conversation` or
        // `NPCDialogue` is not saved.
        foreach (Conversation conversation in FindObjectsOfType(typeof(Conversation)) as Conversation[])
        {
            conversation.Save();
        }
        foreach (NPCDialogue npcDialogue in FindObjectsOfType(typeof(NPCDialogue)) as NPCDialogue[])
        {
            npcDialogue.Save();
        }
        // The confirmation is shown only after every save call above has returned.
        Feedback.instance.ShowFeedback("[FFCC00]Partie sauvegard<e.[FFFFFF]", false, false);
    }

    /// <summary>
    /// "playing" and "coolingDownN" (character N rests after casting while play goes on): the party
    /// can move. "playingFocused" (a window has the player's attention) and "playingLookingDown"
    /// (only looking back up is allowed): it cannot. "coolingDownN" switches off the action button
    /// of place N until "playing" gives every action button back.
    /// </summary>
    public void SetInterfaceMode(string mode)
    {
        // Every mode except these two allows movement, including "coolingDownN" and any unknown
        // string.
        movementEnabled = mode != "playingFocused" && mode != "playingLookingDown";
        // Passing true includes inactive buttons, so hidden places are updated as well.
        foreach (GUI_Action_Magic action in UICharacterSummaryCollection.GetComponentsInChildren<GUI_Action_Magic>(true))
        {
            // "playing" touches every action button. "coolingDown2" touches only the button whose
            // `characterIndex` is 2, and any other mode touches none.
            if (mode == "playing" || mode == "coolingDown" + action.characterIndex)
            {
                // Inside this branch, the result is true for "playing" and false for a matching
                // cooldown.
                action.GetComponent<UIButton>().isEnabled = mode == "playing";
            }
        }
    }

    public void SetPlayerPrefFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        // Each setter writes the value first and then records the key, so the slot list never
        // names a key that was not written.
        RememberSlotKey(key);
    }

    public void SetPlayerPrefInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        RememberSlotKey(key);
    }

    public void SetPlayerPrefString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        RememberSlotKey(key);
    }

    /// <summary>
    /// false: a panel lies over the character sheet, so the sheet's own buttons take no press.
    /// true: the buttons that were switched off that way take presses again.
    /// </summary>
    public void SetStateInterfaceCharacterSheet(bool state)
    {
        if (state)
        {
            foreach (UIButton button in sheetButtonsDisabled)
            {
                // A recorded button may have been destroyed since, for instance by a scene change;
                // Unity's null check skips it.
                if (button != null)
                {
                    button.isEnabled = true;
                }
            }
            // Clearing the list lets the next false call start fresh, so nothing is enabled twice.
            sheetButtonsDisabled.Clear();
            return;
        }
        // Without the true argument, only buttons on active objects are found and switched off.
        foreach (UIButton button in UICharacterSheetCollection.GetComponentsInChildren<UIButton>())
        {
            // Buttons already off are not recorded, so a second false call in a row records
            // nothing new, and true still restores the first set.
            if (button.isEnabled)
            {
                button.isEnabled = false;
                sheetButtonsDisabled.Add(button);
            }
        }
    }

    /// <summary>
    /// Each target is an object's name, optionally followed by ":Message". The object gets that
    /// message, or "Triggered" when none is given.
    /// </summary>
    public void TriggerTargets(List<string> targets)
    {
        foreach (string target in targets)
        {
            // Only the first two parts are used, so "Door:Open:x" sends "Open" to Door.
            string[] parts = target.Split(':');
            // `GameObject.Find` matches active objects by name and returns the first one found.
            // Missing or inactive targets are skipped silently.
            GameObject targetObject = GameObject.Find(parts[0]);
            if (targetObject != null)
            {
                // `DontRequireReceiver` means a target without a matching method gets no error.
                targetObject.SendMessage(parts.Length > 1 ? parts[1] : "Triggered", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private static bool ParseDice(string dice, int level, out int sign, out int count, out int faces, out int bonus)
    {
        // Failed parses leave these zero defaults, apart from a sign of 1.
        sign = 1;
        count = faces = bonus = 0;
        if (string.IsNullOrEmpty(dice))
        {
            return false;
        }
        // Spaces are removed, each "lvl" becomes the level, and "+-" folds to "-". So "1d8+-1" and
        // "1d8-1" both become "1d8-1".
        string text = dice.Replace(" ", string.Empty).Replace("lvl", level.ToString()).Replace("+-", "-");
        // A bare signed integer, such as "5" or "-3", becomes the bonus with no dice.
        if (int.TryParse(text, out bonus))
        {
            return true;
        }
        // Group 1 is an optional leading minus, group 2 the count, group 3 the faces, and group 4
        // a signed bonus. The count is required, so "d6" does not match.
        Match match = Regex.Match(text, @"^(-?)(?:(\d+)d(\d+))?([+-]\d+)?$");
        // A string that matches but carries neither dice nor bonus, such as "-" on its own, is
        // rejected.
        if (!match.Success || (match.Groups[2].Length == 0 && match.Groups[4].Length == 0))
        {
            return false;
        }
        sign = match.Groups[1].Length > 0 ? -1 : 1;
        if (match.Groups[2].Length > 0)
        {
            // These digit runs pass the regex, but a run too long for an int makes `int.Parse`
            // throw.
            count = int.Parse(match.Groups[2].Value);
            faces = int.Parse(match.Groups[3].Value);
        }
        if (match.Groups[4].Length > 0)
        {
            // `int.Parse` accepts the bonus's own sign, so "2d3+2" gives +2 and "1d8-1" gives -1.
            bonus = int.Parse(match.Groups[4].Value);
        }
        return true;
    }

    private List<string> SlotKeys(int slot)
    {
        // Any slot other than 1 to 3 yields null, which `RememberSlotKey` treats as a key that
        // belongs to no slot.
        return slot == 1 ? Slot1Keys : slot == 2 ? Slot2Keys : slot == 3 ? Slot3Keys : null;
    }

    /// <summary>
    /// Notes a key under its "N:" slot, and keeps that slot's list of keys in PlayerPrefs too.
    /// </summary>
    private void RememberSlotKey(string key)
    {
        // The colon must come after at least one character, so a key starting with ':' is not
        // treated as a slot key.
        int colon = key.IndexOf(':');
        int slot;
        // "2:currentLocation" parses to slot 2. A key without a colon, such as "slot2Keys" itself,
        // is never recorded.
        List<string> keys = colon > 0 && int.TryParse(key.Substring(0, colon), out slot) ? SlotKeys(slot) : null;
        // Rewriting an existing key leaves its list alone, so the stored list only changes when a
        // new key appears.
        if (keys != null && !keys.Contains(key))
        {
            keys.Add(key);
            // The whole list is rewritten, joined with '|', under the slot prefix exactly as
            // written in the key.
            PlayerPrefs.SetString(string.Format("slot{0}Keys", key.Substring(0, colon)), string.Join("|", keys.ToArray()));
        }
    }

    private void Awake()
    {
        // Passing the component keeps its root GameObject through scene loads.
        DontDestroyOnLoad(this);
        for (int slot = 1; slot <= 3; slot++)
        {
            // A slot that has never been saved reads as an empty string, and the check below
            // leaves its list empty.
            string keys = PlayerPrefs.GetString(string.Format("slot{0}Keys", slot));
            // Clearing first means a second `Awake` cannot duplicate entries.
            SlotKeys(slot).Clear();
            if (keys.Length > 0)
            {
                // `HasKey` filters out keys listed under "slotNKeys" that are no longer in
                // PlayerPrefs.
                SlotKeys(slot).AddRange(System.Array.FindAll(keys.Split('|'), PlayerPrefs.HasKey));
            }
        }
    }
}
