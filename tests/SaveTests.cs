using UnityEngine;
using Xunit;

/// <summary>A game saved in one run comes back in the next.</summary>
public class SaveTests
{
    /// <summary>A party that carried a sword and a shield in hand, talked in the zone and lit the conduit, saved in slot 1.</summary>
    private static void SavedGame()
    {
        Play.InDungeon();
        Party.instance.coins = 42;
        Party.instance.traditionalControls = true;
        Play.Do("touch Itm_LongSword_sword1", "press GUI_ItemPickup_CharacterSelect2", "wait 0.6");
        Play.Do("touch Itm_Shield_shield1", "press GUI_ItemPickup_CharacterSelect0", "wait 0.6", "press UICharacter0SummaryPortrait", "wait 0.3");
        Play.Do("select UICharacterSheetEquipShieldList Bouclier rond", "press GUI_CharacterSheet_Hide", "wait 0.3");
        Play.Do("press GUI_Movement_Forward", "wait 1", "press GUI_Movement_Forward", "wait 1");
        for (int line = 0; line < 3; line++)
        {
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
        Play.Do("press GUI_Movement_Forward", "wait 1", "press UIButtonGameStatus", "wait 0.3", "press UIPartySheetSaveGameButton", "wait 1.2");
    }

    [Fact]
    public void SavedGameLoadsInALaterRun()
    {
        SavedGame();
        string[] names = { Party.instance.Characters[0].caption, Party.instance.Characters[3].caption };
        Play.Start(keepSaves: true);
        Assert.True(Engine.Objects.First("UIMainMenuButtonLoadGame").GetComponent<UIButton>().isEnabled);
        Play.Do("press UIMainMenuButtonLoadGame", "wait 0.3");
        Assert.Equal("m" + PlayerPrefs.GetInt("1:character0_portrait"), Engine.Objects.First("UIGameSlotSelector1Portrait0").GetComponent<UISprite>().spriteName);
        Assert.StartsWith("erreur", Commands.Execute("press UIGameSlotSelector2Button"));
        Play.Do("press UIGameSlotSelector1Button", "wait 0.3");
        Play.Do("wait 2");
        Assert.False(Player.instance.asTheme.isPlaying);
        Assert.Equal(names, new[] { Party.instance.Characters[0].caption, Party.instance.Characters[3].caption });
        Assert.Equal("Épée longue", Party.instance.Characters[2].Inventory[0].caption);
        Assert.Equal(2, Party.instance.Characters[2].Inventory[0].owner);
        Assert.Equal(42, Party.instance.coins);
        // The shield still counts: 10 + 2 + agility 14 (+2).
        Assert.Equal(14, Party.instance.Characters[0].ac);
        Assert.True(Party.instance.traditionalControls);
        Assert.Equal(new[] { "1" }, Core.instance.ActivatedConduits.ToArray());
        Assert.NotNull(GameObject.Find("Location"));
        // The sword lies no more where it was found, and the finished talk does not start again.
        Assert.Null(GameObject.Find("Itm_LongSword_sword1"));
        Assert.Null(GameObject.Find("ConversationZone"));
    }

    [Fact]
    public void NewGameInAUsedSlotDeletesItsOldKeys()
    {
        SavedGame();
        Assert.True(PlayerPrefs.HasKey("1:coins"));
        Play.Start(keepSaves: true);
        Play.NewGame(1);
        Assert.False(PlayerPrefs.HasKey("1:coins"));
        Assert.False(PlayerPrefs.HasKey("1:character2_inventory"));
        // Left without saving, the slot holds no save, in this run and the next.
        Play.Do("press UIButtonGameStatus", "wait 0.3", "press UIPartySheetMainMenuButton", "wait 0.6", "press GUI_PartySheet_MainMenu_Yes", "wait 0.6");
        Assert.False(Play.Enabled("UIMainMenuButtonLoadGame"));
        Play.Start(keepSaves: true);
        Assert.False(Play.Enabled("UIMainMenuButtonLoadGame"));
    }
}
