/*
 * Runs the title screen, the intro, the slot picker and party creation through Play.Start and
 * Play.Do. It checks which panel collection is active, the sprites and labels shown, and the party
 * fields that the creation controls write. Creation is the shared setup: it reaches the creation
 * screen through slot 1. Commands.Execute is used where a press must be refused, since its reply
 * then starts with erreur. The last test goes on past creation into the dungeon and checks the
 * state a new game starts in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title screen, the slot picker and the creation of the party.</summary>
public class TitleTests
{
    /// <summary>
    /// Returns the sprite name of the first UISprite on the named object.
    /// </summary>
    private static string Sprite(string name)
    {
        return Engine.Objects.First(name).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void TitleScreenOpens()
    {
        Play.Start();
        // On the title screen the player sits at the origin, the theme plays at full volume and
        // the cursor is hidden and locked.
        Assert.Equal(Vector3.zero, GameObject.Find("_Player").transform.position);
        Assert.Equal(215f / 255f, Camera.main.backgroundColor.r, 4);
        Assert.Equal("title_screen_169", Sprite("UITitleScreenBackground"));
        // With no save in any slot, the load button is disabled.
        Assert.False(Engine.Objects.First("UIMainMenuButtonLoadGame").GetComponent<UIButton>().isEnabled);
        Assert.True(Player.instance.asTheme.isPlaying);
        Assert.Equal(1f, Player.instance.asTheme.volume);
        Assert.False(Screen.showCursor);
        Assert.True(Screen.lockCursor);
    }

    [Fact]
    public void CreditsOpenAndGoBack()
    {
        Play.Start();
        Play.Do("press GUI_MainMenu_Credits", "wait 0.3");
        Assert.True(Play.Active("UICreditsCollection"));
        Assert.False(Play.Active("UIMainMenuCollection"));
        Play.Do("press GUI_Credits_Back", "wait 0.3");
        Assert.True(Play.Active("UIMainMenuCollection"));
        Assert.False(Play.Active("UICreditsCollection"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play.Start();
        Play.Do("press GUI_MainMenu_QuitGame", "wait 0.3");
        // Quitting sets the engine's quit flag, which the test reads.
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void IntroNarratesOverAQuieterThemeAndLeadsBackOrOn()
    {
        Play.Start();
        Play.Do("press GUI_MainMenu_NewGame", "wait 0.3");
        Assert.True(Play.Active("UIIntroCollection"));
        Assert.True(Player.instance.asNarration.isPlaying);
        // Narration lowers the theme to a quarter, and going back stops the narration and restores
        // full volume.
        Assert.Equal(0.25f, Player.instance.asTheme.volume);
        Play.Do("press GUI_Intro_Back", "wait 0.3");
        Assert.True(Play.Active("UIMainMenuCollection"));
        Assert.False(Player.instance.asNarration.isPlaying);
        Assert.Equal(1f, Player.instance.asTheme.volume);
        Play.Do("press GUI_MainMenu_NewGame", "wait 0.3", "press GUI_Intro_Forward", "wait 0.3");
        // Going forward from the intro leads to the slot picker, whose back button returns to the
        // main menu.
        Assert.True(Play.Active("UIGameSlotSelectorCollection"));
        Play.Do("press GUI_GameSlotSelector_Back", "wait 0.3");
        Assert.True(Play.Active("UIMainMenuCollection"));
    }

    [Fact]
    public void SlotPickerShowsEmptySlotsAndRefusesToLoadThem()
    {
        Play.Start();
        Play.Do("press GUI_MainMenu_NewGame", "wait 0.3", "press GUI_Intro_Forward", "wait 0.3");
        // Slot 2 has no save, so it shows noportrait but its button stays enabled for a new game.
        Assert.Equal("noportrait", Sprite("UIGameSlotSelector2Portrait3"));
        Assert.True(Engine.Objects.First("UIGameSlotSelector2Button").GetComponent<UIButton>().isEnabled);
        Core.instance.isLoadingGame = true;
        // Setting the loading flag and rebuilding the picker puts it in load mode, where pressing
        // the empty slot is refused.
        GUI__Logic_MainMenu.instance.SetStateGameSlotSelector();
        Assert.StartsWith("erreur", Commands.Execute("press UIGameSlotSelector2Button"));
    }

    [Fact]
    public void NewPartyFillsTheCreationScreen()
    {
        Play.Start();
        Play.Do("press GUI_MainMenu_NewGame", "wait 0.3", "press GUI_Intro_Forward", "wait 0.3", "press UIGameSlotSelector3Button", "wait 0.3");
        // Choosing slot 3 records it as the game slot and opens creation with a preset party.
        Assert.Equal(3, Core.instance.gameSlot);
        Assert.True(Play.Active("UICharacterCreationCollection"));
        // The portrait sprite is f followed by member 1's portrait number.
        Assert.Equal("f" + Play.Member(1).portrait, Sprite("UICharacterCreation1Portrait"));
        Assert.Equal("Mage", Engine.Objects.First("UICharacterCreation2Class").GetComponent<UIPopupList>().selection);
        Assert.Equal("-F-", Engine.Objects.First("UICharacterCreation3Gender").GetComponent<UIPopupList>().selection);
        // The labels show the preset totals: 8 hp for member 3 and 1 mp for member 2.
        Assert.Equal("[77FF00]HP: [FFFFFF]8", Play.Text("UICharacterCreation3HPLabel"));
        Assert.Equal("[77FF00]MP: [FFFFFF]1", Play.Text("UICharacterCreation2MPLabel"));
        // The class description follows class and gender, so the -F- member 3 gets the shamane
        // text.
        Assert.Contains("shamane", Play.Text("UICharacterCreation3ClassDescription"));
    }

    private static void Creation()
    {
        Play.Start();
        // Reaches the creation screen for slot 1, the setup for the tests below.
        Play.Do("press GUI_MainMenu_NewGame", "wait 0.3", "press GUI_Intro_Forward", "wait 0.3", "press UIGameSlotSelector1Button", "wait 0.3");
    }

    [Fact]
    public void CreationControlsChangeClassGenderNamePortraitAndScores()
    {
        Creation();
        // A select command picks a popup entry and a type command fills the name input.
        Play.Do("select UICharacterCreation0Class Voleur", "select UICharacterCreation0Gender -F-", "type UICharacterCreation0NameInput Aude");
        Assert.Equal("Voleur", Play.Member(0).profession);
        Assert.Equal("Aude", Play.Member(0).caption);
        // The class's own score is shown in a different colour: agility for the Voleur here, brawn
        // for the Guerrier later.
        Assert.Equal("[FFF000]Agilit<: [FFFFFF]10", Play.Text("UICharacterCreation0AgilityLabel"));
        Assert.StartsWith("[77FF00]Force", Play.Text("UICharacterCreation0BrawnLabel"));
        Assert.Contains("voleuse", Play.Text("UICharacterCreation0ClassDescription"));
        int portrait = Play.Member(0).portrait;
        Play.Do("press GUI_CharacterCreation_PortraitPlus0", "wait 0.1");
        // Portraits wrap after six: the number following portrait p is p % 6 + 1, so 6 goes to 1.
        Assert.Equal("f" + (portrait % 6 + 1), Sprite("UICharacterCreation0Portrait"));
        Play.Do("press GUI_CharacterCreation_PortraitMinus0", "wait 0.1");
        Assert.Equal(portrait, Play.Member(0).portrait);
        Play.Do("press GUI_CharacterCreation_AgilityPlus0", "press GUI_CharacterCreation_BrawnMinus0", "press GUI_CharacterCreation_IntellectPlus0", "press GUI_CharacterCreation_VitalityPlus0", "wait 0.1");
        // Each press moves one score by one. Three rises cost a point each and the brawn drop
        // refunds one, so 25 becomes 23.
        Assert.Equal(new[] { 11, 9, 11, 11 }, new[] { Play.Member(0).agility, Play.Member(0).brawn, Play.Member(0).intellect, Play.Member(0).vitality });
        Assert.Equal(25 - 1 + 1 - 1 - 1, Play.Member(0).poolPointsRemaining);
        Assert.Equal("[77FF00]Disponible: [FFFFFF]23", Play.Text("UICharacterCreation0PoolLabel"));
        // The status line explains the last score touched, here vitality.
        Assert.Equal(Core.instance.inGameText_vitalityDefinition, Play.Text("UICharacterCreationStatus"));
        Play.Do("press GUI_CharacterCreation_Back", "wait 0.3");
        // Back from creation returns to the main menu.
        Assert.True(Play.Active("UIMainMenuCollection"));
    }

    [Fact]
    public void ScoresCostMoreAsTheyRiseAndStopAtTheCapsOrAnEmptyPool()
    {
        Creation();
        for (int i = 0; i < 8; i++)
        {
            Play.Do("press GUI_CharacterCreation_BrawnPlus1", "wait 0.05");
        }
        // 10 to 18 costs 1+1+1+2+2+3+3+4 = 17, and 18 is the cap.
        Assert.Equal(18, Play.Member(1).brawn);
        Assert.Equal(8, Play.Member(1).poolPointsRemaining);
        // A ninth press at the cap of 18 changes nothing.
        Play.Do("press GUI_CharacterCreation_BrawnPlus1", "wait 0.05");
        Assert.Equal(18, Play.Member(1).brawn);
        for (int i = 0; i < 6; i++)
        {
            Play.Do("press GUI_CharacterCreation_AgilityPlus1", "wait 0.05");
        }
        // 10 to 15 costs 1+1+1+2+2 = 7; the sixth step (3) is more than the 1 left.
        Assert.Equal(15, Play.Member(1).agility);
        Assert.Equal(1, Play.Member(1).poolPointsRemaining);
        for (int i = 0; i < 4; i++)
        {
            Play.Do("press GUI_CharacterCreation_IntellectMinus1", "wait 0.05");
        }
        // Down to the floor of 7, refunding 1+1+2 then nothing.
        Assert.Equal(7, Play.Member(1).intellect);
        Assert.Equal(5, Play.Member(1).poolPointsRemaining);
    }

    [Fact]
    public void VitalityRecomputesHitPointsAndShamanMana()
    {
        Creation();
        for (int i = 0; i < 4; i++)
        {
            Play.Do("press GUI_CharacterCreation_VitalityPlus3", "wait 0.05");
        }
        Assert.Equal(14, Play.Member(3).vitality);
        // Raising member 3's vitality from 10 to 14 gives 10 hp and 4 mp.
        Assert.Equal(10, Play.Member(3).hpTotal);
        Assert.Equal("[77FF00]HP: [FFFFFF]10", Play.Text("UICharacterCreation3HPLabel"));
        Assert.Equal("[77FF00]MP: [FFFFFF]4", Play.Text("UICharacterCreation3MPLabel"));
        Play.Do("press GUI_CharacterCreation_VitalityMinus3", "wait 0.05");
        // One step down to 13 drops hp to 9.
        Assert.Equal(9, Play.Member(3).hpTotal);
        Play.Do("select UICharacterCreation3Class Guerrier");
        // Switching to Guerrier at the same vitality recomputes hp to 11 and highlights brawn
        // instead.
        Assert.Equal(11, Play.Member(3).hpTotal);
        Assert.Equal("[FFF000]Force: [FFFFFF]10", Play.Text("UICharacterCreation3BrawnLabel"));
    }

    [Fact]
    public void ForwardFillsBlankNamesAndPresetsThenEntersTheDungeon()
    {
        Creation();
        // Member 1 is named and member 2 spends a vitality point; members 0 and 3 are left
        // untouched.
        Play.Do("type UICharacterCreation1NameInput Aude", "press GUI_CharacterCreation_VitalityPlus2", "wait 0.1", "press GUI_CharacterCreation_Forward", "wait 2");
        Assert.Equal("Aude", Play.Member(1).caption);
        // Blank names are filled, and all four names come out distinct.
        Assert.Equal(4, new[] { Play.Member(0).caption, Play.Member(1).caption, Play.Member(2).caption, Play.Member(3).caption }.Distinct().Count());
        // Member 0 spent nothing, so its class preset replaces the scores.
        Assert.Equal(new[] { 18, 14, 7, 15 }, new[] { Play.Member(0).brawn, Play.Member(0).agility, Play.Member(0).intellect, Play.Member(0).vitality });
        // The Mage spent a point, so keeps the scores chosen.
        Assert.Equal(new[] { 10, 11 }, new[] { Play.Member(2).brawn, Play.Member(2).vitality });
        // Every pool ends at zero, whether spent or replaced by a preset.
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.Equal(0, Play.Member(i).poolPointsRemaining));
        Assert.Equal(1 + 10, Play.Member(3).mpTotal);
        Assert.NotNull(GameObject.Find("Location"));
        Assert.Equal("1", Location.instance.location);
        Assert.True(Core.instance.isPlaying);
        // The dungeon scene loads at location 1 with play started and the player back at the
        // origin.
        Assert.Equal(new Vector3(0f, 0f, 0f), Player.instance.MyTransform.position);
    }
}
