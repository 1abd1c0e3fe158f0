/*
 * Runs an NPC's scripted conversation with the player's party and, once it is finished, the NPC's
 * random quips and store. Touched starts an encounter: it parses conversationText and casts party
 * members as speakers in AssignSpeakers, then calls ShowNextDialog. Each later call to
 * ShowNextDialog advances one line until the lines run out, at which point Targets are triggered
 * and isComplete is set. After that, an encounter shows a quip and broadcasts ShowStore, and the
 * next ShowNextDialog closes the window. isComplete is written by Save and read back in Start
 * under a key built from the game slot and the RecordableObject's globalId.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RecordableObject), typeof(BoxCollider))]
public class NPCDialogue : MonoBehaviour
{
    /// <summary>
    /// Sprite name of the NPC's own portrait, shown for speaker -2 lines and with quips.
    /// </summary>
    public string image = string.Empty;
    /// <summary>
    /// One entry per line in the form index|preference|dialog, e.g. "0|W|Hello"; entries sharing an
    /// index are spoken by the same party member.
    /// </summary>
    [Multiline] public string conversationText;
    /// <summary>
    /// One quip per line, shown only once the conversation is complete.
    /// </summary>
    [Multiline] public string quipsText;
    /// <summary>
    /// Handed to Core.instance.TriggerTargets when ShowNextDialog runs past the last conversation
    /// line.
    /// </summary>
    public List<string> Targets = new List<string>();
    /// <summary>
    /// Filled by AssignSpeakers; speaker is -1 while unassigned, -2 for the NPC, or a party slot
    /// from 0 to 3.
    /// </summary>
    private List<ConversationLine> ConversationLines = new List<ConversationLine>();
    private List<string> Quips = new List<string>();
    /// <summary>
    /// Position of the next ConversationLines entry to show; only Start resets it to 0.
    /// </summary>
    private int conversationIndex;
    private RecordableObject recordableObject;

    /// <summary>
    /// Set when the conversation runs out; it is persisted only when Save is called.
    /// </summary>
    public bool isComplete {
        get;
        set;
    }
    /// <summary>
    /// True from Touched until the dialog closes; while it is set, Touched does nothing.
    /// </summary>
    public bool isEngaged {
        get;
        set;
    }

    /// <summary>
    /// Counterpart of ShowUIElements; BroadcastMessage reaches this object and its children, so an
    /// NPCInnkeeper or NPCVendor there closes its store too.
    /// </summary>
    public void HideUIElements() {
        NGUITools.SetActive(Core.instance.UIDialogCollection, false);
        gameObject.BroadcastMessage("HideStore");
        Core.instance.worldInteractionEnabled = true;
    }

    public void Save() {
        // Looks the component up if it has not been cached yet.
        if (recordableObject == null) { recordableObject = gameObject.GetComponent<RecordableObject>(); }
        // Stores 1 or 0 under the key Start reads back, e.g. slot 2 and globalId "inn" give
        // "2:inn_isComplete".
        Core.instance.SetPlayerPrefInt(string.Format("{0}:{1}_isComplete", Core.instance.gameSlot, recordableObject.globalId), isComplete ? 1 : 0);
    }

    public void ShowNextDialog() {
        if (isComplete) {
            // With the window already open, this call closes the shown quip, restores a 90 degree
            // field of view and ends the encounter.
            if (Core.instance.UIDialogWindow.activeInHierarchy) {
                TweenFOV.Begin(Camera.main.gameObject, 0.5f, 90.0f);
                Core.instance.SetInterfaceMode("playing");
                HideUIElements();
                isEngaged = false;
            }  else {
                // With the window closed, a completed NPC shows its own portrait and a quip.
                Core.instance.SetInterfaceMode("playingFocused");
                ShowUIElements();
                Core.instance.UIDialogPortrait.GetComponent<UISprite>().spriteName = image;

                if (Location.instance.location == "1" && Location.instance.isFirstVisit) {
                    // Quip 0 is kept for the first visit to location "1"; other quips draw from
                    // index 1 up, or show quip 0 when it is the only one.
                    Core.instance.UIDialogLabel.GetComponent<UILabel>().text = Quips[0]; // scripted entry
                } else {
                    // The int overload of Random.Range excludes its maximum, so 4 quips yield
                    // index 1, 2 or 3; with a single quip Range(1, 1) returns 1 and Min clamps it
                    // to 0.
                    Core.instance.UIDialogLabel.GetComponent<UILabel>().text = Quips[Mathf.Min(Random.Range(1, Quips.Count), Quips.Count - 1)];
                }
            }
        } else {
            // Each call shows one line and advances the index; because isEngaged blocks Touched,
            // direct calls to this public method are the only way forward.
            if (conversationIndex < ConversationLines.Count) {
                Core.instance.SetInterfaceMode("playingFocused");
                int currentSpeaker = ConversationLines[conversationIndex].speaker;
                ShowUIElements();

                // Speaker -2 marks an NPC line; any other value indexes Party.instance.Characters,
                // and AssignSpeakers has already placed it between 0 and 3.
                if (ConversationLines[conversationIndex].speaker == -2) {
                    Core.instance.UIDialogPortrait.GetComponent<UISprite>().spriteName = image;
                } else {
                    // The sprite name is "f" or "m" by gender, followed by the character's
                    // portrait, e.g. gender "-F-" and portrait 3 give "f3".
                    Core.instance.UIDialogPortrait.GetComponent<UISprite>().spriteName = 
                        string.Format("{0}{1}",
                          (Party.instance.Characters[currentSpeaker].gender == "-F-") ? "f" : "m",
                          Party.instance.Characters[ConversationLines[conversationIndex].speaker].portrait);
                }

                Core.instance.UIDialogLabel.GetComponent<UILabel>().text = ConversationLines[conversationIndex].dialog;

                conversationIndex++;
            } else {
                // Past the last line: zoom back to 85 degrees, close the dialog and fire Targets;
                // with no lines at all this happens on the very first call.
                TweenFOV.Begin(Camera.main.gameObject, 0.5f, 85.0f);
                Core.instance.SetInterfaceMode("playing");
                HideUIElements();
                Core.instance.TriggerTargets(Targets);
                // Because this is set inside the call Touched makes, an empty conversation also
                // opens the store on that same touch.
                isComplete = true;
                isEngaged = false;
            }
        }
    }

    /// <summary>
    /// Blocks world interaction while the dialog is up; HideUIElements restores it.
    /// </summary>
    public void ShowUIElements() {
        NGUITools.SetActive(Core.instance.UIDialogCollection, true);
        Core.instance.worldInteractionEnabled = false;
    }

    /// <summary>
    /// Entry point for interacting with the NPC.
    /// </summary>
    public void Touched() {
        if (!isEngaged) {
            isEngaged = true;
            // Shows the party's coin count, coloured by the NGUI colour tags around it.
            Feedback.instance.ShowFeedback(string.Format("Votre bourse contient [FFCC00]{0}[FFFFFF] pi/ces d'or.", Party.instance.coins), false, false);
            // Zooms the main camera to a 30 degree field of view over half a second.
            TweenFOV.Begin(Camera.main.gameObject, 0.5f, 30.0f);
            PlayWelcome();
            Core.instance.cancelRun = true;
            // Speakers must be assigned before ShowNextDialog reads ConversationLines.
            AssignSpeakers();
            ShowNextDialog();
            // Only a completed NPC opens its store, after its quip is shown.
            if (isComplete) { gameObject.BroadcastMessage("ShowStore"); }
        }
    }

    /// <summary>
    /// Parses conversationText, then casts party slots 0 to 3 in two passes: lines with a role
    /// preference first, then the rest at random. Every line sharing an index receives its group's
    /// speaker.
    /// </summary>
    private void AssignSpeakers() {
        #region Gets the scripted conversations set up
        // Split the text into lines

        if (conversationText.Length > 0) {
            // Splits on "\n" only; blank lines, a trailing newline among them, are left out.
            string[] conversationEntries = conversationText.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            if (conversationEntries.Length > 0) {
                // Get individuals lines of conversation
                foreach (string entry in conversationEntries) {
                    // Each entry needs at least three "|"-separated fields and a numeric first
                    // field, otherwise the indexing or int.Parse throws; any fields after the
                    // third are ignored.
                    string[] parsingString = entry.Split(new string[] { "|" }, System.StringSplitOptions.None);
                    ConversationLine line = new ConversationLine {
                        index = int.Parse(parsingString[0]),
                        preference = parsingString[1],
                        dialog = parsingString[2],
                        speaker = -1
                    };

                    // Add to collection
                    ConversationLines.Add(line);
                }
            }
        }
        #endregion

        #region Handles the priority assigned lines first

        // Keep track
        List< int > uniqueIndexes = new List<int>();

        // First find any other conversation lines
        foreach (ConversationLine line in ConversationLines) {
            // Skips "A" lines and lines that already received a speaker through an earlier line
            // with the same index.
            if (line.speaker == -1 && line.preference != "A") {
                bool isAssigned = false;

                switch (line.preference) {
                    case "N":
                        // N gives the line to the NPC without using up a party slot.
                        line.speaker = -2;
                        isAssigned = true;
                        break;
                    case "M":
                        // A coin flip decides whether slots are scanned from 0 up or from 3 down,
                        // so either of two matching members may be chosen; members already in
                        // uniqueIndexes are passed over.
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].gender == "-H-") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].gender == "-H-") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                    case "F":
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].gender == "-F-") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].gender == "-F-") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                    // W, R, C and S match on the profession string rather than gender, using the
                    // same scan.
                    case "W":
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].profession == "Guerrier") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].profession == "Guerrier") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                    case "R":
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].profession == "Voleur") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].profession == "Voleur") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                    case "C":
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].profession == "Mage") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].profession == "Mage") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                    case "S":
                        if (Random.Range(0, 2) == 0) {
                            for (int characterIndex = 0; characterIndex < 4; characterIndex++) { if (Party.instance.Characters[characterIndex].profession == "Shaman") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        } else {
                            for (int characterIndex = 3; characterIndex > -1; characterIndex--) { if (Party.instance.Characters[characterIndex].profession == "Shaman") { if (!uniqueIndexes.Contains(characterIndex)) { line.speaker = characterIndex; uniqueIndexes.Add(characterIndex); isAssigned = true; break; } } }
                        }
                        break;
                }

                // Set the speaker for all the lines that fall under the same index
                if (!isAssigned) {
                    // Set when no unused member fits or the letter is unknown, so the random pass
                    // below takes the line.
                    line.preference = "A";
                } else {
                    // Propagates the speaker to the whole index group, e.g. "0|W|a" and "0|W|b"
                    // both get the warrior's slot, and the second line is then skipped.
                    foreach (ConversationLine foundLine in ConversationLines) {
                        if (foundLine.index == line.index) {
                            foundLine.speaker = line.speaker;
                        }
                    }
                }
            }
        }

        #endregion

        #region Sets the scripted dialogue

        // Second pass for any that couldn't be assigned by specified preferences
        foreach (ConversationLine line in ConversationLines) {
            if (line.speaker == -1) {
                // Select a random person and make them the priotity speaker
                bool selectedPerson = false;

                // Loops until an unused member is drawn; once all four have spoken, each may speak
                // again.
                if (uniqueIndexes.Count == 4) { uniqueIndexes.Clear(); }
                // uniqueIndexes holds only slots 0 to 3 with no repeats, so after the clear fewer
                // than four are used and a free slot is always drawn eventually.
                while (!selectedPerson) {
                    // Assign
                    int person = Random.Range(0, 4);

                    if (!uniqueIndexes.Contains(person)) {
                        line.speaker = person;
                        uniqueIndexes.Add(person);
                        selectedPerson = true;
                    }
                }

                // Copy to the rest of the entries
                foreach (ConversationLine foundLine in ConversationLines) {
                    if (foundLine.index == line.index) {
                        foundLine.speaker = line.speaker;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Caches the RecordableObject that RequireComponent guarantees, since Start reads its
    /// globalId.
    /// </summary>
    private void Awake() {
        recordableObject = gameObject.GetComponent<RecordableObject>();
    }

    private void PlayIdle() {
        gameObject.animation.wrapMode = WrapMode.PingPong;
        // PingPong plays the idle clip back and forth continuously.
        animation.CrossFadeQueued("idle", 0.5f, QueueMode.PlayNow);
    }

    private void PlayWelcome() {
        gameObject.animation.wrapMode = WrapMode.Once;
        animation.CrossFadeQueued("hello", 0.5f, QueueMode.PlayNow);
        // Switches from the one-shot "hello" clip to the idle loop two seconds later.
        Invoke("PlayIdle", 2.0f);
    }

    private void Start() {
        // Restore from save file
        if (!Location.instance.isFirstVisit) {
            // Reads the key Save writes, falling back to the current value when the key is absent;
            // on a first visit the saved flag is not read.
            isComplete = (PlayerPrefs.GetInt(string.Format("{0}:{1}_isComplete", Core.instance.gameSlot, recordableObject.globalId), isComplete ? 1 : 0) == 1);
        }

        // Do startup stuff
        isEngaged = false;
        // Only Start resets the conversation position.
        conversationIndex = 0;
        if (quipsText.Length > 0) {
            // Unlike conversationText, empty entries are kept here, so a blank line or a trailing
            // newline becomes an empty quip that can be shown.
            string[] quips = quipsText.Split(new string[] { "\n" }, System.StringSplitOptions.None);

            if (quips.Length > 0) {
                foreach (string quip in quips) {
                    Quips.Add(quip);
                }
            }
        }
    }

}
