/*
 * Runs a scripted party conversation attached to a trigger volume. Its multiline text is parsed
 * into lines, and each line is given a speaker from the four party members. This happens either
 * when the player walks into the collider or, after a one-second delay, when Triggered is called.
 * Each ShowNextDialog call puts the next line and its speaker's portrait into the dialog UI. The
 * call after the last line restores the interface, marks the conversation complete and disables
 * the collider of every Conversation that shares the same global id. Completion is stored per game
 * slot through Save and read back in Start, which destroys conversations already completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RecordableObject))]
[RequireComponent(typeof(BoxCollider))]
public class Conversation : MonoBehaviour
{
	/// <summary>
	/// Position of the next line ShowNextDialog will display; reset to 0 in Start and advanced
	/// after each shown line.
	/// </summary>
	private int conversationIndex;
	/// <summary>
	/// Filled by AssignSpeakers from conversationText; each call appends the parsed lines to this
	/// list.
	/// </summary>
	private List<ConversationLine> ConversationLines = new List<ConversationLine>();
	
	/// <summary>
	/// Read from and written to PlayerPrefs; once true, Triggered and OnTriggerEnter do nothing.
	/// </summary>
	public bool isComplete { get; set; }

	/// <summary>
	/// True from the first shown line until the conversation ends; this class only writes it.
	/// </summary>
	public bool isEngaged { get; set; }
	
	/// <summary>
	/// When set, Start disables the collider and OnTriggerEnter ignores the player, so only
	/// Triggered can start the conversation.
	/// </summary>
	public bool isExternallyTriggered;
	
	private RecordableObject recordableObject;

	/// <summary>
	/// One text line per conversation line, in the pipe-separated form parsed by AssignSpeakers.
	/// </summary>
	[Multiline]
	public string conversationText;
	
	/// <summary>
	/// Hides the dialog panel and gives input back to the world; ShowUIElements does the reverse.
	/// </summary>
	public void HideUIElements()
	{
		NGUITools.SetActive(Core.instance.UIDialogCollection, false);
		Core.instance.worldInteractionEnabled = true;
	}
	
	/// <summary>
	/// Stores completion as 1 or 0 under a key built from the game slot and this object's global
	/// id, the same key Start reads.
	/// </summary>
	public void Save()
	{
		// Fetches the component here too, in case Awake has not run yet.
		if (recordableObject == null)
		{
			recordableObject = gameObject.GetComponent<RecordableObject>();
		}
		Core.instance.SetPlayerPrefInt(string.Format("{0}:{1}_isComplete", Core.instance.gameSlot, recordableObject.globalId), isComplete ? 1 : 0);
	}
	
	/// <summary>
	/// Each call shows the line at conversationIndex and advances it; the first call past the last
	/// line ends the conversation instead. With three lines, calls one to three show them and the
	/// fourth closes the dialog.
	/// </summary>
	public void ShowNextDialog()
	{
		if (conversationIndex < ConversationLines.Count)
		{
			Core.instance.SetInterfaceMode("playingFocused");
			
			// Party member index set by AssignSpeakers; it indexes Party.instance.Characters.
			int speakerOfLine = ConversationLines[conversationIndex].speaker;
			
			ShowUIElements();
			
			// The sprite name is a gender prefix, f for a speaker whose gender is -F- and m
			// otherwise, followed by the speaker's portrait value.
			Core.instance.UIDialogPortrait.GetComponent<UISprite>().spriteName = string.Format("{0}{1}", Party.instance.Characters[speakerOfLine].gender == "-F-" ? "f" : "m", Party.instance.Characters[ConversationLines[conversationIndex].speaker].portrait);
			Core.instance.UIDialogLabel.GetComponent<UILabel>().text = ConversationLines[conversationIndex].dialog;
			conversationIndex++;
		}
		else
		{
			// Returns to the interface mode that matches whether the player is looking down.
			if (Movement.instance.lookingDown)
			{
				Core.instance.SetInterfaceMode("playingLookingDown");
			}
			else
			{
				Core.instance.SetInterfaceMode("playing");
			}
			
			HideUIElements();
			
			isComplete = true;
			isEngaged = false;
			
			// Disabling the collider stops OnTriggerEnter from starting this conversation again.
			collider.enabled = false;
			
			// Other Conversation objects with the same global id are marked complete too, so none
			// of them plays again in this scene.
			Conversation[] conversations = FindObjectsOfType(typeof(Conversation)) as Conversation[];
			
			foreach (Conversation conversation in conversations)
			{
				if (conversation.recordableObject.globalId == recordableObject.globalId)
				{
					conversation.isComplete = true;
					conversation.gameObject.collider.enabled = false;
				}
			}
		}
	}

	public void ShowUIElements()
	{
		NGUITools.SetActive(Core.instance.UIDialogCollection, true);
		
		Core.instance.worldInteractionEnabled = false;
	}
	
	/// <summary>
	/// Starts the conversation from outside the trigger volume; ignored once complete.
	/// </summary>
	public void Triggered()
	{
		if (!isComplete)
		{
			AssignSpeakers();
			StartCoroutine(TriggeredExternally());
		}
	}

	/// <summary>
	/// Parses conversationText and gives every line a party member index from 0 to 3 in speaker.
	/// The index field groups lines: lines sharing an index share one speaker. Preferences A, M, F,
	/// W, R, C and S choose any member, a gender or a profession. A preference that no member
	/// matches falls back to a random member.
	/// </summary>
	private void AssignSpeakers()
	{
		// Sum of all parsed indices, used below to choose between one speaker for everything and
		// one speaker per group.
		int indexSum = 0;
		
		if (conversationText.Length > 0)
		{
			string[] lines = conversationText.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			
			if (lines.Length > 0)
			{
				foreach (string line in lines)
				{
					// Each line has the format "index|preference|dialog". A line with fewer than
					// three fields, or a non-numeric index, throws here; blank lines are left out
					// by the split above.
					string[] parameters = line.Split(new string[] { "|" }, System.StringSplitOptions.None);
					ConversationLine conversationLine = new ConversationLine()
					{
						index = int.Parse(parameters[0]),
						preference = parameters[1],
						dialog = parameters[2],
						speaker = -1
					};
					
					ConversationLines.Add(conversationLine);
					
					indexSum += conversationLine.index;
				}
			}
		}

		// Only one speaker needed
		if (indexSum == ConversationLines.Count)
		{
			// This branch runs when the indices add up to the line count, as with three lines that
			// each have index 1 (1+1+1 = 3). The first line picks a speaker from its own
			// preference, and the loop at the end copies it to every line. Later lines then
			// already have a speaker and are skipped.
			foreach (ConversationLine line in ConversationLines)
			{
				if (line.speaker == -1)
				{
					bool isSpeakerSet = false;
					
					switch(line.preference)
					{
						case "A":	// Any
							// Random.Range with integers excludes the upper bound, so this yields
							// 0 to 3.
							line.speaker = Random.Range(0, 4);
							isSpeakerSet = true;
							break;
						case "M":	// Male
							// A coin flip decides whether the search runs upward from member 0 or
							// downward from member 3, so either the first or the last matching
							// member is picked. The cases below follow the same pattern.
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].gender == "-H-")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].gender == "-H-")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "F":	// Female
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].gender == "-F-")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].gender == "-F-")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "W":	// Warrior
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Guerrier")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Guerrier")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "R":	// Rogue
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Voleur")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Voleur")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "C":	// Caster
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Mage")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Mage")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "S":	// Shaman
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Shaman")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Shaman")
									{
										line.speaker = i;
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						default:
							break;
					}
					
					// No member matched the preference, or the letter is not a known one, so any
					// member is picked.
					if (!isSpeakerSet)
					{
						line.speaker = Random.Range(0, 4);
					}
					
					foreach (ConversationLine cLine in ConversationLines)
					{
						cLine.speaker = line.speaker;
					}
				}
			}
		}
		else
		{
			// Members already given to a line group; the preference pass below skips them so that
			// different groups get different speakers.
			List<int> usedSpeakers = new List<int>();
			
			foreach (ConversationLine line in ConversationLines)
			{
				// First pass: only lines with a specific preference, so matching members are
				// reserved before any random picks are made.
				if (line.speaker == -1 && line.preference != "A")
				{
					bool isSpeakerSet = false;
					
					switch(line.preference)
					{
						case "M":	// Male
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].gender == "-H-" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].gender == "-H-" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "F":	// Female
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].gender == "-F-" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].gender == "-F-" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "W":	// Warrior
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Guerrier" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Guerrier" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "R":	// Rogue
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Voleur" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Voleur" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "C":	// Caster
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Mage" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Mage" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						case "S":	// Shaman
							if (Random.Range(0, 2) == 0)
							{
								for (int i = 0; i < 4; i++)
								{
									if (Party.instance.Characters[i].profession == "Shaman" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							else
							{
								for (int i = 3; i > -1; i--)
								{
									if (Party.instance.Characters[i].profession == "Shaman" && !usedSpeakers.Contains(i))
									{
										line.speaker = i;
										usedSpeakers.Add(i);
										isSpeakerSet = true;
										break;
									}
								}
							}
							break;
						default:
							break;
					}
					
					// An unmatched preference is turned into A and the line keeps speaker -1,
					// which leaves it for the random pass below.
					if (!isSpeakerSet)
					{
						line.preference = "A";
					}
					else
					{
						// Copies the chosen member to every line of the same group; those lines
						// then have a speaker and are skipped by both passes.
						foreach (ConversationLine cLine in ConversationLines)
						{
							if (cLine.index == line.index)
							{
								cLine.speaker = line.speaker;
							}
						}
					}
				}
			}
			
			// Second pass: every line still without a speaker, including A lines and unmatched
			// ones, gets a random member not yet used.
			foreach (ConversationLine line in ConversationLines)
			{
				if (line.speaker == -1)
				{
					bool isSpeakerSet = false;
					
					int newUnusedSpeaker;
					
					// Repeats random picks until an unused index from 0 to 3 comes up. Once all
					// four members are taken, each may speak again.
					if (usedSpeakers.Count == 4) { usedSpeakers.Clear(); }
					do { newUnusedSpeaker = Random.Range(0, 4);

						if (!usedSpeakers.Contains(newUnusedSpeaker))
						{
							line.speaker = newUnusedSpeaker;
							usedSpeakers.Add(newUnusedSpeaker);
							isSpeakerSet = true;
						}
					} while (!isSpeakerSet);
					
					// Spreads the random pick to the rest of the group, as in the first pass.
					foreach (ConversationLine cLine in ConversationLines)
					{
						if (cLine.index == line.index)
						{
							cLine.speaker = line.speaker;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Cached here so that Start, Save and other conversations' ShowNextDialog can read the global
	/// id.
	/// </summary>
	private void Awake()
	{
		recordableObject = gameObject.GetComponent<RecordableObject>();
	}

	/// <summary>
	/// Only the player starts the conversation, and only if it is neither complete nor reserved for
	/// Triggered.
	/// </summary>
	private void OnTriggerEnter(Collider incomingObject)
	{
		if (incomingObject.tag == "Player" && !isComplete && !isExternallyTriggered)
		{
			AssignSpeakers();
			
			// Sets Core's cancelRun flag before the first line is shown, as TriggeredExternally
			// also does.
			Core.instance.cancelRun = true;
			
			isEngaged = true;
			
			ShowNextDialog();
		}
	}
		
	private void Start()
	{
		// On a first visit the stored value is ignored and the conversation starts incomplete.
		// Otherwise the stored 1 or 0 is read, falling back to the current isComplete when no
		// value exists.
		isComplete = Location.instance.isFirstVisit ? false : PlayerPrefs.GetInt(string.Format("{0}:{1}_isComplete", Core.instance.gameSlot, recordableObject.globalId), isComplete ? 1 : 0) == 1;
		isEngaged = false;
		conversationIndex = 0;
		
		if (isComplete)
		{
			// A completed conversation is removed so it cannot be triggered again.
			Destroy(gameObject);
		}
		
		if (isExternallyTriggered)
		{
			collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Switches to the focused mode at once, then waits one second before showing the first line;
	/// later lines still need ShowNextDialog calls.
	/// </summary>
	private IEnumerator TriggeredExternally()
	{
		Core.instance.SetInterfaceMode("playingFocused");
		yield return new WaitForSeconds(1f);
		Core.instance.cancelRun = true;
		isEngaged = true;
		ShowNextDialog();
		yield return 0;
	}
}
