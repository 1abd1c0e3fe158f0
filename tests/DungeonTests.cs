/*
 * Plays a whole game through the Play helpers. Each test starts fresh from Play.InDungeon or
 * Play.Start, presses buttons and waits game time through Play.Do, then reads state from
 * singletons such as Player.instance, Party.instance, Movement.instance, Location.instance and
 * Core.instance. The tests cover stepping, turning and strafing on the map, the pressure plate and
 * the stairs, running against endurance, the look-down camera, per-turn upkeep through
 * Party.TurnPassed, game over, the party sheet and the main menu. Commands run strictly in order,
 * so each assertion sees the state left by the last wait, and any command that answers with an
 * error fails the test inside Play.Do.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Walking the dungeon, the turn clock, game over, the party sheet.</summary>
public class DungeonTests
{
    /// <summary>
    /// Reads the player's world position. The step assertions show one square as 10 units along z,
    /// so a forward step from the start lands at z 10.
    /// </summary>
    private static Vector3 Position()
    {
        return Player.instance.MyTransform.position;
    }

    [Fact]
    public void StepMovesOneSquareWithFootstepsAndMarksTheAutomap()
    {
        Play.InDungeon();
        // The starting square is on the automap before any move. After one forward step, from z 0
        // to z 10, the key 0_1 joins it.
        Assert.Contains("0_0", Location.instance.AutomapTiles);
        // One second of game time lets a normal step finish before the position is read. The
        // overloaded test shows that a slower step is still moving at that point.
        Play.Do("press GUI_Movement_Forward", "wait 1");
        Assert.Equal(new Vector3(0f, 0f, 10f), Position());
        Assert.Equal("footstep1", Player.instance.asSfx.played.Last().name);
        Assert.Contains("0_1", Location.instance.AutomapTiles);
        Assert.NotNull(GameObject.Find("Automap_South(Clone)"));
        // The automap camera follows the player and sits 40 units above the new square.
        Assert.Equal(new Vector3(0f, 40f, 10f), Core.instance.AutomapCamera.transform.position);
        // Stepping back from z 10 returns the party exactly to the origin.
        Play.Do("press GUI_Movement_Backward", "wait 1");
        Assert.Equal(Vector3.zero, Position());
    }

    [Fact]
    public void WallsBlockASteppingOrStrafingParty()
    {
        Play.InDungeon();
        // Backing away from the start is blocked, so the party stays at the origin.
        Play.Do("press GUI_Movement_Backward", "wait 1");
        Assert.Equal(Vector3.zero, Position());
        // The strafe buttons are used only after traditional controls are switched on.
        // UpdateForSelectedControlScheme applies that change without going through the party
        // sheet.
        Party.instance.traditionalControls = true;
        Location.instance.UpdateForSelectedControlScheme();
        Play.Do("press GUI_Movement_StrafeLeft", "wait 1", "press GUI_Movement_StrafeRight", "wait 1");
        Assert.Equal(Vector3.zero, Position());
        // A blocked move plays no footstep, so no clip whose name begins with footstep may appear
        // among the clips played.
        Assert.Empty(Player.instance.asSfx.played.Where(clip => clip.name.StartsWith("footstep")));
    }

    [Fact]
    public void ThePlateIsPressedAndSteppedOffAndTheStairsLeadOn()
    {
        Play.InDungeon();
        Play.Do("press GUI_Movement_Forward", "wait 1");
        // The first forward step from the start lands on the pressure plate named plate1. Pressing
        // it lights the brazier's particle emission.
        Assert.Equal("plate1", Player.instance.standingOnPressurePlate);
        Assert.True(GameObject.Find("Brazier").GetComponent<ParticleSystem>().enableEmission);
        // Turning right and stepping moves the party off the plate. This clears
        // standingOnPressurePlate to an empty string and releases the plate.
        Play.Do("press GUI_Movement_TurnRight", "wait 1", "press GUI_Movement_Forward", "wait 1");
        Assert.Equal(string.Empty, Player.instance.standingOnPressurePlate);
        Assert.False(GameObject.Find("PressurePlate").GetComponent<PressurePlate>().isPressed);
        // A wait of only 0.2 seconds is enough here. The stairs switch the location to 2 and put
        // the party at the origin of the new level.
        Play.Do("press GUI_Movement_Forward", "wait 0.2");
        Assert.Equal("2", Location.instance.location);
        Assert.Equal(Vector3.zero, Position());
    }

    [Fact]
    public void AnOverloadedPartyStepsSlower()
    {
        Play.InDungeon();
        // With partyOverloaded set, a step is still in progress after one second and finished by
        // 1.6 seconds. It lands on the same square as a normal step.
        Party.instance.partyOverloaded = true;
        Play.Do("press GUI_Movement_Forward", "wait 1");
        Assert.True(Movement.instance.isMoving);
        Play.Do("wait 0.6");
        Assert.False(Movement.instance.isMoving);
        Assert.Equal(new Vector3(0f, 0f, 10f), Position());
    }

    [Fact]
    public void TurningWrapsFacingAndTurnsTheCompass()
    {
        Play.InDungeon();
        // Four left turns from the start show west, south, east and then north. So the party
        // starts facing north, and each left turn moves the compass sprite one quarter
        // anticlockwise.
        string[] compass = { "arrow_game_w", "arrow_game_s", "arrow_game_e", "arrow_game_n" };
        for (int turn = 0; turn < 4; turn++)
        {
            Play.Do("press GUI_Movement_TurnLeft", "wait 1");
            Assert.Equal(compass[turn], Engine.Objects.First("UIButtonGameStatus").GetComponent<UISprite>().spriteName);
        }
        // After four left turns, facing wraps back to 1. One right turn then gives 2, which is a
        // yaw of 90 degrees.
        Assert.Equal(1, Movement.instance.facing);
        Play.Do("press GUI_Movement_TurnRight", "wait 1");
        Assert.Equal(2, Movement.instance.facing);
        Assert.Equal(90f, Player.instance.MyTransform.eulerAngles.y, 2);
    }

    [Fact]
    public void NoTurnOnAWeighedDownPlate()
    {
        Play.InDungeon();
        Play.Do("press GUI_Movement_Forward", "wait 1");
        // The plate under the party is forced into its weighed-down state, so the right turn that
        // follows must be refused and facing stays at 1.
        GameObject.Find("PressurePlate").GetComponent<PressurePlate>().isWeighedDown = true;
        Play.Do("press GUI_Movement_TurnRight", "wait 1");
        Assert.Equal(1, Movement.instance.facing);
    }

    [Fact]
    public void RunStopsAtTheTalkAndAtTheMonsterSpendingEndurance()
    {
        Play.InDungeon();
        // A new party starts with 11 endurance. The first run stops two squares on, at z 20, where
        // a conversation begins, and spends 2 points.
        Assert.Equal(11, Party.instance.enduranceRemain);
        Play.Do("press GUI_Movement_Run", "wait 3");
        Assert.Equal(new Vector3(0f, 0f, 20f), Position());
        Assert.Equal(9, Party.instance.enduranceRemain);
        for (int line = 0; line < 3; line++)
        {
            // The conversation is advanced three times, 0.3 seconds apart, before the second run.
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
        // Endurance is read after the conversation, so the check below counts only the second run.
        // That run stops one square on, at z 30, facing the monster.
        int endurance = Party.instance.enduranceRemain;
        Play.Do("press GUI_Movement_Run", "wait 3");
        Assert.Equal(new Vector3(0f, 0f, 30f), Position());
        // One square run costs one point; the blocked try costs none.
        Assert.Equal(endurance - 1, Party.instance.enduranceRemain);
    }

    [Fact]
    public void RunningOutOfEnduranceStopsAndSoundsExhausted()
    {
        Play.InDungeon();
        // With one endurance point the run covers one square and then runs out. The exhausted clip
        // is the last sound played.
        Party.instance.enduranceRemain = 1;
        Play.Do("press GUI_Movement_Run", "wait 3");
        Assert.Equal(new Vector3(0f, 0f, 10f), Position());
        Assert.Equal("soundPlayerExhausted", Player.instance.asSfx.played.Last().name);
        // With no endurance left, a further run does not move the party at all.
        Play.Do("press GUI_Movement_Run", "wait 1");
        Assert.Equal(new Vector3(0f, 0f, 10f), Position());
    }

    [Fact]
    public void LookTiltsTheCameraDownAndBack()
    {
        Play.InDungeon();
        // Looking tilts the main camera down to 45 degrees and disables movement.
        Play.Do("press GUI_Movement_Look", "wait 1");
        Assert.True(Movement.instance.lookingDown);
        Assert.Equal(45f, Camera.main.transform.eulerAngles.x, 1);
        Assert.False(Core.instance.movementEnabled);
        // Because movement is disabled while looking down, this forward press leaves the party at
        // the origin.
        Play.Do("press GUI_Movement_Forward", "wait 1");
        Assert.Equal(Vector3.zero, Position());
        // Pressing look a second time levels the camera back to 0 degrees and enables movement
        // again.
        Play.Do("press GUI_Movement_Look", "wait 1");
        Assert.False(Movement.instance.lookingDown);
        Assert.Equal(0f, Camera.main.transform.eulerAngles.x, 1);
        Assert.True(Core.instance.movementEnabled);
    }

    [Fact]
    public void TurnsPassOnTheClockAndTheBarsFollow()
    {
        Play.InDungeon();
        // Just over 10 seconds of play in the dungeon leaves the first member's nourishment at 98.
        Play.Do("wait 10.1");
        Assert.Equal(98f, Party.instance.Characters[0].nourishment);
        // Taking 4 HP from member 1 leaves that member's summary slider at 0.5, which is remaining
        // HP over total HP.
        Party.instance.AdjustCharacterHPs(1, -4, false);
        Assert.Equal(0.5f, Engine.Objects.First("UICharacter1SummaryHP").GetComponent<UISlider>().sliderValue);
        // A level 16 Mage with intellect 10 has no mana at all: a blow leaves her an empty bar.
        Character mage = Party.instance.Characters[2];
        mage.level = 16;
        mage.intellect = 10;
        Party.instance.CalculateCharacterMPTotal(2);
        // The blow refreshes the summary bars, and member 2's MP slider reads 0 after it.
        Party.instance.AdjustCharacterHPs(2, -1, false);
        Assert.Equal(0f, Engine.Objects.First("UICharacter2SummaryMP").GetComponent<UISlider>().sliderValue);
        // The MP bar background differs by member: member 0 shows the empty background, while
        // member 2 keeps the full one even with no mana.
        Assert.Equal("bar_empty_vertical", Engine.Objects.First("UICharacter0SummaryMP").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
        Assert.Equal("bar_full_vertical", Engine.Objects.First("UICharacter2SummaryMP").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
        Character shaman = Party.instance.Characters[3];
        // The shaman's summary portrait sprite name is the member's portrait value with an f in
        // front.
        Assert.Equal("f" + shaman.portrait, Engine.Objects.First("UICharacter3SummaryPortrait").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void StarvingMembersLoseTheirLevelInHitPointsEveryFifthTurn()
    {
        Play.InDungeon();
        Character guerrier = Party.instance.Characters[0];
        // Nourishment of 1 leaves this member starving during the turns below. Four turns leave HP
        // unchanged, and the fifth takes one point.
        guerrier.nourishment = 1f;
        int hp = guerrier.hpRemain;
        for (int turn = 1; turn <= 4; turn++)
        {
            Party.instance.TurnPassed();
        }
        Assert.Equal(hp, guerrier.hpRemain);
        Party.instance.TurnPassed();
        Assert.Equal(hp - 1, guerrier.hpRemain);
        // The message added on that fifth turn is the last one in Feedback.
        Assert.Contains("a faim", Feedback.instance.Messages.Last());
    }

    [Fact]
    public void CastersRegainManaEverySeventhTurnAndEffectsExpire()
    {
        Play.InDungeon();
        Character mage = Party.instance.Characters[2];
        // The mage starts at 0 MP with a 2-turn Immunity. Six turns expire the effect without
        // returning any mana, and the seventh gives back exactly one point.
        mage.mpRemain = 0;
        mage.StatusEffects.Add(new StatusEffect { effect = Core.Effect.Immunity, duration = 2, origin = "Immunity" });
        for (int turn = 1; turn <= 6; turn++)
        {
            Party.instance.TurnPassed();
        }
        Assert.Equal(0, mage.mpRemain);
        Assert.True(mage.StatusEffects[0].expired);
        Party.instance.TurnPassed();
        Assert.Equal(1, mage.mpRemain);
        // Member 0 gains no MP on that same seventh turn.
        Assert.Equal(0, Party.instance.Characters[0].mpRemain);
    }

    [Fact]
    public void TheOverloadWarningShowsOnlyOnTheTurnItStarts()
    {
        Play.InDungeon();
        // A load of 500 on member 1 overloads the party. Two turns pass, but the warning appears
        // only once, on the turn the overload starts.
        Party.instance.Characters[1].load = 500f;
        Party.instance.TurnPassed();
        Party.instance.TurnPassed();
        Assert.True(Party.instance.partyOverloaded);
        Assert.Single(Feedback.instance.Messages.Where(message => message.Contains("trop <lev<e")));
    }

    [Fact]
    public void AWipedOutPartyEndsTheGameOnceAndReturnsToTheTitle()
    {
        Play.InDungeon();
        foreach (Character character in Party.instance.Characters)
        {
            // All HP are zeroed, then frames are stepped one at a time, up to 300. This waits for
            // the game-over panel without relying on a fixed delay.
            character.hpRemain = 0;
        }
        for (int frame = 0; frame < 300 && !Play.Active("UIGameOverCollection"); frame++)
        {
            Engine.Step();
        }
        Assert.True(Play.Active("UIGameOverCollection"));
        Assert.Equal("Le groupe est an<anti...", Play.Text("UIGameOverLabel"));
        // Once the game is over, the monster is deactivated and movement is disabled.
        Assert.False(GameObject.Find("Monster").GetComponent<Monster>().isActive);
        Assert.False(Core.instance.movementEnabled);
        // After 4.1 seconds the camera is fully faded while the level still exists. Half a second
        // later the title screen is up and the fade is back at 0.
        Play.Do("wait 4.1");
        Assert.Equal(1f, Camera.main.GetComponent<CameraFadeControl>().fadeLevel);
        Assert.NotNull(GameObject.Find("Location"));
        Play.Do("wait 0.5");
        Assert.True(Play.Active("UIMainMenuCollection"));
        Assert.False(Play.Active("UIGameOverCollection"));
        Assert.Equal(0f, Camera.main.GetComponent<CameraFadeControl>().fadeLevel);
        // Ten more seconds pass to show that the game-over sound plays only once.
        Play.Do("wait 10");
        Assert.Single(Player.instance.asSfx.played.Where(clip => clip.name == "soundGameOver"));
    }

    [Fact]
    public void PartySheetShowsThePartyAndItsOptions()
    {
        Play.InDungeon();
        Party.instance.coins = 12;
        // 65 minutes of play time is shown on the sheet as 1:05, hours then two-digit minutes.
        Party.instance.playTimeMinutes = 65;
        Play.Do("press UIButtonGameStatus", "wait 0.3");
        Assert.True(Play.Active("UIPartySheetCollection"));
        // Opening the party sheet turns on the automap camera and hides the movement controls.
        Assert.True(Core.instance.AutomapCamera.enabled);
        Assert.False(Play.Active("UIMovementCollection"));
        Assert.Equal("[FFFFFF]Zone actuelle: [77FF00]1", Play.Text("UIPartySheetLocationLabel"));
        Assert.Equal("[77FF00]Pièces d'or: [FFFFFF]12", Play.Text("UIPartySheetCoinsLabel"));
        Assert.Equal("[77FF00]Temps de jeu:[FFFFFF] 1:05", Play.Text("UIPartySheetPlaytimeLabel"));
        // Reverse swipes is clicked twice, so it ends up off, while traditional controls stays on
        // after a single click.
        Play.Do("click UIPartySheetCheckboxTraditionalControls", "click UIPartySheetCheckboxReverseSwipes", "click UIPartySheetCheckboxReverseSwipes");
        Assert.True(Party.instance.traditionalControls);
        Assert.False(Party.instance.reversedTouchControls);
        Play.Do("press GUI_PartySheet_Hide", "wait 0.3");
        Assert.False(Play.Active("UIPartySheetCollection"));
        // With traditional controls on, hiding the sheet shows the strafe buttons and enables
        // movement again.
        Assert.True(Play.Active("GUI_Movement_StrafeLeft"));
        Assert.True(Core.instance.movementEnabled);
    }

    [Fact]
    public void MainMenuAsksFirstThenLeavesForTheTitle()
    {
        Play.InDungeon();
        Party.instance.playTimeMinutes = 5;
        // Choosing the main menu from the sheet first asks yes or no. While that question is open,
        // pressing the save button is refused with an error.
        Play.Do("press UIButtonGameStatus", "wait 0.3", "press UIPartySheetMainMenuButton", "wait 0.6");
        Assert.True(Play.Active("UIQuitYesNoCollection"));
        Assert.StartsWith("erreur", Commands.Execute("press UIPartySheetSaveGameButton"));
        // Answering no closes the question and leaves the game running.
        Play.Do("press GUI_PartySheet_MainMenu_No", "wait 0.6");
        Assert.False(Play.Active("UIQuitYesNoCollection"));
        // Answering yes goes back to the title screen and removes the Location object.
        Play.Do("press UIPartySheetMainMenuButton", "wait 0.6", "press GUI_PartySheet_MainMenu_Yes", "wait 0.6");
        Assert.True(Play.Active("UIMainMenuCollection"));
        Assert.Null(GameObject.Find("Location"));
        Assert.False(Play.Active("UIQuitYesNoCollection"));
        // The next game takes touches, starts its play time at 0 and counts it once.
        Play.NewGame();
        // The new game must still open the journal from a touch, with the automap camera off.
        Play.Do("press GUI_Tutorial_Close1", "wait 0.6", "touch Journal", "wait 0.1");
        Assert.True(Play.Active("UIJournalCollection"));
        Assert.False(Core.instance.AutomapCamera.enabled);
        Assert.Equal(0, Party.instance.playTimeMinutes);
        // Sixty seconds of play in the new game add exactly one minute to the count that started
        // at 0.
        Play.Do("wait 60");
        Assert.Equal(1, Party.instance.playTimeMinutes);
    }

    [Fact]
    public void ClosingTheTutorialResumesPlay()
    {
        // Start and NewGame alone leave the first tutorial open with movement disabled. Closing it
        // is the extra step that InDungeon adds.
        Play.Start();
        Play.NewGame();
        Assert.True(Play.Active("UITutorial1Collection"));
        Assert.False(Core.instance.movementEnabled);
        Play.Do("press GUI_Tutorial_Close1", "wait 0.6");
        Assert.False(Play.Active("UITutorial1Collection"));
        Assert.True(Core.instance.movementEnabled);
    }
}
