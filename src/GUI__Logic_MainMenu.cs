/*
 * Drives the main menu's screens by filling NGUI widgets held by Core from party data and saved
 * slots. A lazy singleton exposes the component; each SetState method is called when its screen is
 * entered and first caches the widget components it needs from Core's GameObjects, then writes
 * sprites, labels and button states. SetStateCharacterCreation shows the four party members'
 * portrait, class, gender, HP and MP; SetStateGameSlotSelector shows the four portraits stored in
 * each of three PlayerPrefs save slots; SetStateMainMenu and SetStateIntro switch the theme and
 * narration audio. Start picks a title background by screen aspect and enters the main menu state.
 */
using UnityEngine;

public class GUI__Logic_MainMenu : MonoBehaviour {

    /// <summary>
    /// Backing field for instance; it is set on first access, not in Awake.
    /// </summary>
    private static GUI__Logic_MainMenu privInstance;
    public static GUI__Logic_MainMenu instance {
        get {
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // lookup runs again after the old one is destroyed.
            if (privInstance == null) {
                privInstance = FindObjectOfType(typeof(GUI__Logic_MainMenu)) as GUI__Logic_MainMenu;
            }
            // When no component exists in the scene, a new GameObject carrying one is created, so
            // callers get an instance even in a scene without one.
            if (privInstance == null) {
                GameObject gameObject = new GameObject("GUI__Logic_MainMenu");
                privInstance = gameObject.AddComponent(typeof(GUI__Logic_MainMenu)) as GUI__Logic_MainMenu;
            }

            return privInstance;

        }
    }

    /// <summary>
    /// Cached widget components for character creation; null until SetStateCharacterCreation has
    /// run, and refetched on every call.
    /// </summary>
    private GUI_CharacterCreation_Class classDescription0;
    private GUI_CharacterCreation_Class classDescription1;
    private GUI_CharacterCreation_Class classDescription2;
    private GUI_CharacterCreation_Class classDescription3;
    /// <summary>
    /// Class and gender popups whose selection strings are set from each character's profession and
    /// gender.
    /// </summary>
    private UIPopupList UICharacterCreation0Class;
    private UIPopupList UICharacterCreation0Gender;
    private UILabel UICharacterCreation0HPLabel;
    private UILabel UICharacterCreation0MPLabel;
    private UISprite UICharacterCreation0Portrait;
    private UIPopupList UICharacterCreation1Class;
    private UIPopupList UICharacterCreation1Gender;
    private UILabel UICharacterCreation1HPLabel;
    private UILabel UICharacterCreation1MPLabel;
    private UISprite UICharacterCreation1Portrait;
    private UIPopupList UICharacterCreation2Class;
    private UIPopupList UICharacterCreation2Gender;
    private UILabel UICharacterCreation2HPLabel;
    private UILabel UICharacterCreation2MPLabel;
    private UISprite UICharacterCreation2Portrait;
    private UIPopupList UICharacterCreation3Class;
    private UIPopupList UICharacterCreation3Gender;
    private UILabel UICharacterCreation3HPLabel;
    private UILabel UICharacterCreation3MPLabel;
    private UISprite UICharacterCreation3Portrait;
    private UILabel UICharacterCreationStatus;
    /// <summary>
    /// Portrait sprites for save slots 1 to 3, four per slot, filled by SetStateGameSlotSelector.
    /// </summary>
    private UISprite UIGameSlotSelector1Portrait0;
    private UISprite UIGameSlotSelector1Portrait1;
    private UISprite UIGameSlotSelector1Portrait2;
    private UISprite UIGameSlotSelector1Portrait3;
    private UISprite UIGameSlotSelector2Portrait0;
    private UISprite UIGameSlotSelector2Portrait1;
    private UISprite UIGameSlotSelector2Portrait2;
    private UISprite UIGameSlotSelector2Portrait3;
    private UISprite UIGameSlotSelector3Portrait0;
    private UISprite UIGameSlotSelector3Portrait1;
    private UISprite UIGameSlotSelector3Portrait2;
    private UISprite UIGameSlotSelector3Portrait3;

    /// <summary>
    /// Sets the state: CharacterCreation.
    /// </summary>
    public void SetStateCharacterCreation() {

        // Set UI variables
        UICharacterCreationStatus = Core.instance.UICharacterCreationStatus.GetComponent<UILabel>();
        // Components are fetched from Core's GameObjects on every entry into this state rather
        // than once, so the fields track whatever objects Core holds at the time.
        UICharacterCreation0Portrait = Core.instance.UICharacterCreation0Portrait.GetComponent<UISprite>();
        UICharacterCreation0Class = Core.instance.UICharacterCreation0Class.GetComponent<UIPopupList>();
        UICharacterCreation0Gender = Core.instance.UICharacterCreation0Gender.GetComponent<UIPopupList>();
        UICharacterCreation0HPLabel = Core.instance.UICharacterCreation0HPLabel.GetComponent<UILabel>();
        UICharacterCreation0MPLabel = Core.instance.UICharacterCreation0MPLabel.GetComponent<UILabel>();

        UICharacterCreation1Portrait = Core.instance.UICharacterCreation1Portrait.GetComponent<UISprite>();
        UICharacterCreation1Class = Core.instance.UICharacterCreation1Class.GetComponent<UIPopupList>();
        UICharacterCreation1Gender = Core.instance.UICharacterCreation1Gender.GetComponent<UIPopupList>();
        UICharacterCreation1HPLabel = Core.instance.UICharacterCreation1HPLabel.GetComponent<UILabel>();
        UICharacterCreation1MPLabel = Core.instance.UICharacterCreation1MPLabel.GetComponent<UILabel>();

        UICharacterCreation2Portrait = Core.instance.UICharacterCreation2Portrait.GetComponent<UISprite>();
        UICharacterCreation2Class = Core.instance.UICharacterCreation2Class.GetComponent<UIPopupList>();
        UICharacterCreation2Gender = Core.instance.UICharacterCreation2Gender.GetComponent<UIPopupList>();
        UICharacterCreation2HPLabel = Core.instance.UICharacterCreation2HPLabel.GetComponent<UILabel>();
        UICharacterCreation2MPLabel = Core.instance.UICharacterCreation2MPLabel.GetComponent<UILabel>();

        UICharacterCreation3Portrait = Core.instance.UICharacterCreation3Portrait.GetComponent<UISprite>();
        UICharacterCreation3Class = Core.instance.UICharacterCreation3Class.GetComponent<UIPopupList>();
        UICharacterCreation3Gender = Core.instance.UICharacterCreation3Gender.GetComponent<UIPopupList>();
        UICharacterCreation3HPLabel = Core.instance.UICharacterCreation3HPLabel.GetComponent<UILabel>();
        UICharacterCreation3MPLabel = Core.instance.UICharacterCreation3MPLabel.GetComponent<UILabel>();

        // Set UI Components
        classDescription0 = UICharacterCreation0Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        // Each class popup's GameObject carries the description component that is updated below.
        classDescription1 = UICharacterCreation1Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        classDescription2 = UICharacterCreation2Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();
        classDescription3 = UICharacterCreation3Class.gameObject.GetComponent<GUI_CharacterCreation_Class>();

        // The status line uses NGUI color tags: [FFCC00] starts the highlighted text and [FFFFFF]
        // returns to white.
        UICharacterCreationStatus.text = "[FFCC00]Entrer sans utiliser de points règle automatiquement les statuts de vos personnages en fonction de sa classe.[FFFFFF]";

        // MP totals are recalculated for all four characters first because the MP labels below
        // read mpTotal.
        Party.instance.CalculateCharacterMPTotal(0, true);
        Party.instance.CalculateCharacterMPTotal(1, true);
        Party.instance.CalculateCharacterMPTotal(2, true);
        Party.instance.CalculateCharacterMPTotal(3, true);

        // Portrait sprite names are a gender prefix plus the portrait number: gender "-F-" with
        // portrait 3 gives "f3", any other gender gives "m3".
        UICharacterCreation0Portrait.spriteName = (Party.instance.Characters[0].gender == "-F-") ? "f" + Party.instance.Characters[0].portrait : "m" + Party.instance.Characters[0].portrait;
        UICharacterCreation0Class.selection = Party.instance.Characters[0].profession;
        // The description is refreshed by calling OnSelectionChange directly with the profession
        // just set on the popup.
        classDescription0.OnSelectionChange(Party.instance.Characters[0].profession);
        UICharacterCreation0Gender.selection = Party.instance.Characters[0].gender;
        // HP and MP are shown with the label in green ([77FF00]) and the value in white.
        UICharacterCreation0HPLabel.text = "[77FF00]HP: [FFFFFF]" + Party.instance.Characters[0].hpTotal.ToString();
        UICharacterCreation0MPLabel.text = "[77FF00]MP: [FFFFFF]" + Party.instance.Characters[0].mpTotal.ToString();

        // Characters 1 to 3 repeat the same steps with their own widgets; a change to one block
        // usually needs the same change in all four.
        UICharacterCreation1Portrait.spriteName = (Party.instance.Characters[1].gender == "-F-") ? "f" + Party.instance.Characters[1].portrait : "m" + Party.instance.Characters[1].portrait;
        UICharacterCreation1Class.selection = Party.instance.Characters[1].profession;
        classDescription1.OnSelectionChange(Party.instance.Characters[1].profession);
        UICharacterCreation1Gender.selection = Party.instance.Characters[1].gender;
        UICharacterCreation1HPLabel.text = "[77FF00]HP: [FFFFFF]" + Party.instance.Characters[1].hpTotal.ToString();
        UICharacterCreation1MPLabel.text = "[77FF00]MP: [FFFFFF]" + Party.instance.Characters[1].mpTotal.ToString();

        UICharacterCreation2Portrait.spriteName = (Party.instance.Characters[2].gender == "-F-") ? "f" + Party.instance.Characters[2].portrait : "m" + Party.instance.Characters[2].portrait;
        UICharacterCreation2Class.selection = Party.instance.Characters[2].profession;
        classDescription2.OnSelectionChange(Party.instance.Characters[2].profession);
        UICharacterCreation2Gender.selection = Party.instance.Characters[2].gender;
        UICharacterCreation2HPLabel.text = "[77FF00]HP: [FFFFFF]" + Party.instance.Characters[2].hpTotal.ToString();
        UICharacterCreation2MPLabel.text = "[77FF00]MP: [FFFFFF]" + Party.instance.Characters[2].mpTotal.ToString();

        UICharacterCreation3Portrait.spriteName = (Party.instance.Characters[3].gender == "-F-") ? "f" + Party.instance.Characters[3].portrait : "m" + Party.instance.Characters[3].portrait;
        UICharacterCreation3Class.selection = Party.instance.Characters[3].profession;
        classDescription3.OnSelectionChange(Party.instance.Characters[3].profession);
        UICharacterCreation3Gender.selection = Party.instance.Characters[3].gender;
        UICharacterCreation3HPLabel.text = "[77FF00]HP: [FFFFFF]" + Party.instance.Characters[3].hpTotal.ToString();
        UICharacterCreation3MPLabel.text = "[77FF00]MP: [FFFFFF]" + Party.instance.Characters[3].mpTotal.ToString();

    }

    /// <summary>
    /// Sets the state: Credits.
    /// </summary>
    public void SetStateCredits() {
    }

    /// <summary>
    /// Sets the state: savegame slot selector.
    /// </summary>
    public void SetStateGameSlotSelector() {

        // Same per-entry caching as character creation, for the twelve slot portraits: three slots
        // with four characters each, taken from Core's GameObjects.
        UIGameSlotSelector1Portrait0 = Core.instance.UIGameSlotSelector1Portrait0.GetComponent<UISprite>();
        UIGameSlotSelector1Portrait1 = Core.instance.UIGameSlotSelector1Portrait1.GetComponent<UISprite>();
        UIGameSlotSelector1Portrait2 = Core.instance.UIGameSlotSelector1Portrait2.GetComponent<UISprite>();
        UIGameSlotSelector1Portrait3 = Core.instance.UIGameSlotSelector1Portrait3.GetComponent<UISprite>();

        UIGameSlotSelector2Portrait0 = Core.instance.UIGameSlotSelector2Portrait0.GetComponent<UISprite>();
        UIGameSlotSelector2Portrait1 = Core.instance.UIGameSlotSelector2Portrait1.GetComponent<UISprite>();
        UIGameSlotSelector2Portrait2 = Core.instance.UIGameSlotSelector2Portrait2.GetComponent<UISprite>();
        UIGameSlotSelector2Portrait3 = Core.instance.UIGameSlotSelector2Portrait3.GetComponent<UISprite>();

        UIGameSlotSelector3Portrait0 = Core.instance.UIGameSlotSelector3Portrait0.GetComponent<UISprite>();
        UIGameSlotSelector3Portrait1 = Core.instance.UIGameSlotSelector3Portrait1.GetComponent<UISprite>();
        UIGameSlotSelector3Portrait2 = Core.instance.UIGameSlotSelector3Portrait2.GetComponent<UISprite>();
        UIGameSlotSelector3Portrait3 = Core.instance.UIGameSlotSelector3Portrait3.GetComponent<UISprite>();
        
        // Every portrait is reset to the placeholder first, so a slot that has no saved keys keeps
        // showing it after the loops below.
        UIGameSlotSelector1Portrait0.spriteName = "noportrait";
        UIGameSlotSelector1Portrait1.spriteName = "noportrait";
        UIGameSlotSelector1Portrait2.spriteName = "noportrait";
        UIGameSlotSelector1Portrait3.spriteName = "noportrait";

        UIGameSlotSelector2Portrait0.spriteName = "noportrait";
        UIGameSlotSelector2Portrait1.spriteName = "noportrait";
        UIGameSlotSelector2Portrait2.spriteName = "noportrait";
        UIGameSlotSelector2Portrait3.spriteName = "noportrait";

        UIGameSlotSelector3Portrait0.spriteName = "noportrait";
        UIGameSlotSelector3Portrait1.spriteName = "noportrait";
        UIGameSlotSelector3Portrait2.spriteName = "noportrait";
        UIGameSlotSelector3Portrait3.spriteName = "noportrait";

        // Local vars
        string characterGender = string.Empty;
        // Reused by all three slot loops; each iteration overwrites both before use.
        int characterPortrait = 0;

        // Slot 1
        if (Core.instance.Slot1Keys.Count > 0) {
            // Slot data lives in PlayerPrefs under keys prefixed by the slot number, e.g.
            // "1:character2_gender" and "1:character2_portrait" for the third character of slot 1.
            for (int i = 0; i < 4; i++) {
                // Only the slot's key count is checked, not these particular keys; a missing
                // portrait key reads as 0 from GetInt.
                characterGender = PlayerPrefs.GetString("1:character" + i + "_gender");
                characterPortrait = PlayerPrefs.GetInt("1:character" + i + "_portrait");
                // The switch routes index i to its portrait field; default is never reached
                // because i only runs 0 to 3. A stored gender "-F-" with portrait 5 yields "f5".
                switch (i) {
                    case 0:
                        UIGameSlotSelector1Portrait0.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 1:
                        UIGameSlotSelector1Portrait1.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 2:
                        UIGameSlotSelector1Portrait2.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 3:
                        UIGameSlotSelector1Portrait3.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    default:
                        break;
                }
            }
        } else {
            
            // An empty slot's button is disabled when Core.isLoadingGame is true and enabled
            // otherwise; when the slot has keys, isEnabled is left as it was.
            if(Core.instance.isLoadingGame) {
                Core.instance.UIGameSlotSelector1Button.GetComponent<UIButton>().isEnabled = false;
            } else {
                Core.instance.UIGameSlotSelector1Button.GetComponent<UIButton>().isEnabled = true;
            }
            
        }

        // Slot 2
        if (Core.instance.Slot2Keys.Count > 0) {
            // Slots 2 and 3 follow the same pattern with the "2:" and "3:" key prefixes and their
            // own button.
            for (int i = 0; i < 4; i++) {
                characterGender = PlayerPrefs.GetString("2:character" + i + "_gender");
                characterPortrait = PlayerPrefs.GetInt("2:character" + i + "_portrait");
                switch (i) {
                    case 0:
                        UIGameSlotSelector2Portrait0.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 1:
                        UIGameSlotSelector2Portrait1.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 2:
                        UIGameSlotSelector2Portrait2.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 3:
                        UIGameSlotSelector2Portrait3.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    default:
                        break;
                }
            }
        } else {
            
            if(Core.instance.isLoadingGame) {
                Core.instance.UIGameSlotSelector2Button.GetComponent<UIButton>().isEnabled = false;
            } else {
                Core.instance.UIGameSlotSelector2Button.GetComponent<UIButton>().isEnabled = true;
            }
        }

        // Slot 3
        if (Core.instance.Slot3Keys.Count > 0) {
            for (int i = 0; i < 4; i++) {
                characterGender = PlayerPrefs.GetString("3:character" + i + "_gender");
                characterPortrait = PlayerPrefs.GetInt("3:character" + i + "_portrait");
                switch (i) {
                    case 0:
                        UIGameSlotSelector3Portrait0.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 1:
                        UIGameSlotSelector3Portrait1.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 2:
                        UIGameSlotSelector3Portrait2.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    case 3:
                        UIGameSlotSelector3Portrait3.spriteName = ((characterGender == "-F-") ? "f" : "m") + characterPortrait;
                        break;
                    default:
                        break;
                }
            }
        } else {
            
            if(Core.instance.isLoadingGame) {
                Core.instance.UIGameSlotSelector3Button.GetComponent<UIButton>().isEnabled = false;
            } else {
                Core.instance.UIGameSlotSelector3Button.GetComponent<UIButton>().isEnabled = true;
            }
        }

        // Undoes SetStateIntro's audio: the theme goes back to full volume and the narration
        // stops.
        Player.instance.asTheme.volume = 1f;
        Player.instance.asNarration.Stop();

    }

    /// <summary>
    /// Sets the state: introduction.
    /// </summary>
    public void SetStateIntro() {
        // The theme is lowered to a quarter of full volume so the narration is heard over it;
        // SetStateGameSlotSelector restores both.
        Player.instance.asTheme.volume = 0.25f;
        Player.instance.asNarration.Play();
    }

    /// <summary>
    /// Sets the state: menu principal.
    /// </summary>
    public void SetStateMainMenu() {
        // Clears isPlaying whenever the main menu is shown.
        Core.instance.isPlaying = false;

        // Load Game is enabled when any of the three slots has at least one saved key.
        if (Core.instance.Slot1Keys.Count > 0 || Core.instance.Slot2Keys.Count > 0 || Core.instance.Slot3Keys.Count > 0) {
            Core.instance.UIMainMenuButtonLoadGame.GetComponent<UIButton>().isEnabled = true;
        } else {
            Core.instance.UIMainMenuButtonLoadGame.GetComponent<UIButton>().isEnabled = false;
        }

        // The theme is only started when silent, so returning to the menu does not restart a track
        // already playing; in that case its volume is left as it is.
        if (!Player.instance.asTheme.isPlaying) {
            Player.instance.asTheme.volume = 1f;
            Player.instance.asTheme.Play();
        }
    }

    #region Unity Methods

    void Awake() {

        // Requires an active object named _Player; it is moved to the world origin with no
        // rotation before the menu is shown.
        GameObject playerObject = GameObject.Find("_Player");
        playerObject.transform.position = Vector3.zero;
        playerObject.transform.rotation = Quaternion.identity;

    }

    void Start() {
        // HexToColor receives the hex digits without a leading #.
        Camera.main.backgroundColor = Core.instance.HexToColor("d7a26c");

        // Aspect thresholds: 16:9 is about 1.78 and picks title_screen_169, 3:2 is exactly 1.5 and
        // picks title_screen_32, and 4:3 at about 1.33 matches neither, so the sprite set on the
        // widget in the scene stays.
        if (Camera.main.aspect >= 1.7) {
            Core.instance.UITitleScreenBackground.GetComponent<UISprite>().spriteName = "title_screen_169";
        } else if (Camera.main.aspect >= 1.5) {
            Core.instance.UITitleScreenBackground.GetComponent<UISprite>().spriteName = "title_screen_32";
        }

        // Start ends by entering the main menu state, which also sets up the load button and the
        // theme music.
        SetStateMainMenu();
    }
    #endregion
}
