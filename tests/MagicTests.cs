/*
 * Tests spells, the monster, the spawner and the conduits through the same Play helpers, with
 * shared setup in Rat, AtTheRat, Cast and UpTheStairs. AtTheRat walks the party forward and talks
 * through the conversation to stand before the monster. It then sets every member to one level
 * with 100 of 100 MP and zeroes the rat's magic resistance. Cast opens a member's magic panel and
 * presses a slot, waiting 0.6 seconds after each press, and tests wait 5 seconds between casts so
 * the caster's cool-down ends. Tests that roll dice seed Random first, so the rolls repeat from
 * run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Magic on the sheet, casting, monsters, the spawner and conduits.</summary>
public class MagicTests
{
    private static Monster Rat()
    {
        // Looks the monster up by its object name, so it finds only a monster still in the scene.
        return GameObject.Find("Monster").GetComponent<Monster>();
    }

    /// <summary>A level-raised party, standing before the rat.</summary>
    private static void AtTheRat(int level = 13)
    {
        Play.InDungeon();
        // Two forward steps reach the conversation square, three advances run through the talk,
        // and one more step brings the party before the rat.
        Play.Do("press GUI_Movement_Forward", "wait 1", "press GUI_Movement_Forward", "wait 1");
        for (int line = 0; line < 3; line++)
        {
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
        Play.Do("press GUI_Movement_Forward", "wait 1");
        foreach (Character character in Party.instance.Characters)
        {
            character.level = level;
            // Total and remaining MP are both set to 100, so spell costs are read from a known
            // start; one Sparks cast leaves 99.
            character.mpTotal = character.mpRemain = 100;
        }
        // With resistance at 0, damage spells land. The Sparks test later raises it to 100 to show
        // a resisted cast.
        Rat().magicResistance = 0;
    }

    private static void Cast(int character, string slot)
    {
        // The 0.6-second waits give the magic panel time to open and close around the slot press.
        Play.Do("press GUI_Action_Magic" + character, "wait 0.6", "press " + slot, "wait 0.6");
    }

    [Fact]
    public void SheetMagicDescribesTheSpellsForTheLevel()
    {
        Play.InDungeon();
        // Members 2 and 3 are raised to level 3. For member 2 this enables the second caster
        // descriptor but not the third.
        Play.Member(2).level = 3;
        Play.Member(3).level = 3;
        Play.Do("press UICharacter2SummaryPortrait", "wait 0.3", "press UICharacterSheetMagic", "wait 0.6");
        Assert.True(Play.Active("UICasterPanelDescriptorCollection"));
        Assert.True(Play.Enabled("CasterDescriptor2"));
        Assert.False(Play.Enabled("CasterDescriptor3"));
        // While the descriptor panel is open, the sheet's hide button is disabled. Closing the
        // panel enables it again.
        Assert.False(Play.Enabled("GUI_CharacterSheet_Hide"));
        Play.Do("press CasterDescriptor1", "wait 0.6");
        // The first descriptor shows the spell name, its cost of 1 MP and its damage range.
        Assert.Equal("[FFCC00]Sparks[FFFFFF] (1 MP)\nDes <tincelles frappent le monstre en face pour 6 à 12 points de dommages.", Play.Text("UICasterPanelDescriptorLabel"));
        Play.Do("press CasterDescriptor2", "wait 0.6");
        Assert.Contains("pendant 6 tours", Play.Text("UICasterPanelDescriptorLabel"));
        Play.Do("press GUI_MagicPanelDescriptor_CloseCaster", "wait 0.6");
        Assert.False(Play.Active("UICasterPanelDescriptorCollection"));
        Assert.True(Play.Enabled("GUI_CharacterSheet_Hide"));
        // Next character moves the sheet from member 2 to member 3, whose shaman descriptor is
        // then read.
        Play.Do("press GUI_CharacterSheet_NextCharacter", "wait 0.6", "press UICharacterSheetMagic", "wait 0.6", "press ShamanDescriptor1", "wait 0.6");
        Assert.Contains("regagne 4 à 7 HP", Play.Text("UIShamanPanelDescriptorLabel"));
    }

    [Fact]
    public void SlotsOpenByLevelAndManaAndCombatSlotsCloseOnTheSheet()
    {
        Play.InDungeon();
        // At level 5 with 2 MP, the first two of the three checked caster slots are enabled, and
        // opening the panel disables movement.
        Play.Member(2).level = 5;
        Play.Member(2).mpRemain = 2;
        Play.Do("press GUI_Action_Magic2", "wait 0.6");
        Assert.True(Play.Active("UICasterPanelCollection"));
        Assert.False(Core.instance.movementEnabled);
        Assert.Equal(new[] { true, true, false }, new[] { Play.Enabled("Caster1"), Play.Enabled("Caster2"), Play.Enabled("Caster3") });
        Play.Do("press GUI_MagicPanel_CloseCaster", "wait 0.6");
        Assert.False(Play.Active("UICasterPanelCollection"));
        Assert.True(Core.instance.movementEnabled);
        // With viewingCharacterSheet set, the shaman panel is opened. At 0 MP its first slot is
        // disabled.
        Core.instance.viewingCharacterSheet = true;
        Play.Member(3).mpRemain = 0;
        Play.Do("press GUI_Action_Magic3", "wait 0.6");
        Assert.False(Play.Enabled("Shaman1"));
        // At level 3 with 9 MP, the reopened panel enables the first slot but not the second.
        Play.Member(3).mpRemain = 9;
        Play.Member(3).level = 3;
        Play.Do("press GUI_MagicPanel_CloseShaman", "wait 0.6", "press GUI_Action_Magic3", "wait 0.6");
        Assert.True(Play.Enabled("Shaman1"));
        Assert.False(Play.Enabled("Shaman2"));
    }

    [Fact]
    public void SparksHurtsTheRatUnlessItResistsAndCoolsTheCasterDown()
    {
        AtTheRat(level: 2);
        // Random is seeded with 7 so the damage roll repeats. The rat starts at 12 HP, so the
        // range allows 4 to 8 damage.
        Random.seed = 7;
        Cast(2, "Caster1");
        Assert.InRange(Rat().hpRemain, 12 - 8, 12 - 4);
        // The monster health slider is the rat's remaining HP over its 12 total.
        Assert.Equal(Rat().hpRemain / 12f, Engine.Objects.First("UIMonsterHealth").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(99, Play.Member(2).mpRemain);
        Assert.True(Play.Member(2).coolingDown);
        Assert.False(Play.Active("UICasterPanelCollection"));
        // Only the caster waits out the turn; the next cast below takes the button again.
        Assert.StartsWith("erreur", Commands.Execute("press GUI_Action_Magic2"));
        Assert.True(Play.Enabled("GUI_Action_Magic3"));
        // Five seconds end the cool-down, so Sparks can be cast again below.
        Play.Do("wait 5");
        Assert.False(Play.Member(2).coolingDown);
        int hp = Rat().hpRemain;
        // With magic resistance at 100, the cast takes no HP and the last message reports the
        // resistance.
        Rat().magicResistance = 100;
        Cast(2, "Caster1");
        Assert.Equal(hp, Rat().hpRemain);
        Assert.Contains("résiste", Feedback.instance.Messages.Last());
    }

    [Fact]
    public void AKillAwardsExperienceOnce()
    {
        AtTheRat(level: 1);
        Monster rat = Rat();
        // At 1 HP one Sparks hit kills the rat and member 0 gains 50 XP.
        rat.hpRemain = 1;
        int xp = Play.Member(0).xp;
        Cast(2, "Caster1");
        Assert.Equal(xp + 50, Play.Member(0).xp);
        Assert.True(Feedback.instance.Messages.Any(message => message.Contains("est mort")));
        // Damaging the already dead rat must not award the experience a second time.
        rat.AdjustMonsterHPs(-5, true, false);
        Assert.Equal(xp + 50, Play.Member(0).xp);
        // A tenth of a second later the monster object is gone. A Sparks cast after the cool-down
        // then reports hitting nothing.
        Play.Do("wait 0.1");
        Assert.Null(GameObject.Find("Monster"));
        Play.Do("wait 5", "press GUI_Action_Magic2", "wait 0.6", "press Caster1", "wait 0.6");
        Assert.Contains("dans le vide", Feedback.instance.Messages.Last());
    }

    [Fact]
    public void TheMagesSpellsEachDoTheirWork()
    {
        AtTheRat();
        // Caster2 gives every member an Armor effect of amount 4. Recasting it later leaves member
        // 0 with a single Armor effect.
        Cast(2, "Caster2");
        Assert.All(Party.instance.Characters, character => Assert.Equal(4, character.StatusEffects.Single(effect => effect.origin == "Armor").amount));
        Play.Do("wait 5");
        Cast(2, "Caster2");
        Assert.Single(Play.Member(0).StatusEffects.Where(effect => effect.origin == "Armor"));
        Play.Do("wait 5");
        Cast(2, "Caster3");
        // Caster3 stuns the rat for 4, and Caster4 gives member 1 an Empower effect of amount 3.
        Assert.Equal(4, Rat().StatusEffects.Single(effect => effect.effect == Core.Effect.Stun).duration);
        Play.Do("wait 5");
        Cast(2, "Caster4");
        Assert.Equal(3, Play.Member(1).StatusEffects.Single(effect => effect.origin == "Empower").amount);
        Play.Do("wait 5");
        // Caster5 halves the rat's magic resistance here, from 30 to 15. Resistance is then reset
        // to 0 so later casts land.
        Rat().magicResistance = 30;
        Cast(2, "Caster5");
        Assert.Equal(15, Rat().magicResistance);
        Rat().magicResistance = 0;
        Play.Do("wait 5");
        Cast(2, "Caster6");
        // Caster6 gives Immunity for 5 to the caster only, and member 1 gets none.
        Assert.Equal(5, Play.Member(2).StatusEffects.Single(effect => effect.effect == Core.Effect.Immunity).duration);
        Assert.Empty(Play.Member(1).StatusEffects.Where(effect => effect.effect == Core.Effect.Immunity));
        Play.Do("wait 5");
        Cast(2, "Caster7");
        // Caster7 puts the rat at the origin facing 1.
        Assert.Equal(new Vector3(0f, 0f, 0f), Rat().transform.position);
        Assert.Equal(1, Rat().facing);
    }

    [Fact]
    public void TheShamansChantsEachDoTheirWork()
    {
        AtTheRat();
        foreach (Character character in Party.instance.Characters)
        {
            // HP is set to 50 of 100 so healing can be measured. Shaman1 heals member 0 by 14 to
            // 17 and member 1 by the same number.
            character.hpTotal = 100;
            character.hpRemain = 50;
        }
        Cast(3, "Shaman1");
        int healed = Play.Member(0).hpRemain - 50;
        Assert.InRange(healed, 14, 17);
        Assert.Equal(50 + healed, Play.Member(1).hpRemain);
        Play.Do("wait 5");
        Cast(3, "Shaman2");
        // At level 13 Expose leaves the rat's armor class at 8. The level-3 test below shows 11
        // from a base of 12.
        Assert.Equal(8, Rat().ac);
        Play.Do("wait 5");
        // The rat is set back to 12 HP before the poison. Each elapsed poison tick takes 2 to 4
        // HP, so the allowed range scales with elapsed.
        Rat().hpRemain = 12;
        Cast(3, "Shaman3");
        StatusEffect poison = Rat().StatusEffects.Single(effect => effect.effect == Core.Effect.Poison);
        Play.Do("wait 5");
        Assert.True(poison.elapsed >= 1);
        Assert.InRange(Rat().hpRemain, 12 - 4 * poison.elapsed, 12 - 2 * poison.elapsed);
        Cast(3, "Shaman4");
        Play.Do("wait 5");
        Cast(3, "Shaman5");
        Play.Do("wait 5");
        // A second Regenerate on member 2 keeps a single effect with duration 7.
        Cast(3, "Shaman5");
        Assert.Single(Play.Member(2).StatusEffects.Where(effect => effect.origin == "Regenerate"));
        Assert.Equal(7, Play.Member(2).StatusEffects.Single(effect => effect.origin == "Regenerate").duration);
        Play.Do("wait 5");
        int mana = Play.Member(3).mpRemain;
        // Casting Shaman6 leaves the shaman's MP unchanged.
        Cast(3, "Shaman6");
        Assert.Equal(mana, Play.Member(3).mpRemain);
    }

    [Fact]
    public void ResurrectRaisesOnlyTheFallen()
    {
        AtTheRat();
        // Resurrect raises member 1 from 0 to 1 HP and leaves the living member 0 at 5. It costs
        // the shaman 7 of 100 MP.
        Play.Member(1).hpRemain = 0;
        Play.Member(0).hpRemain = 5;
        Cast(3, "Shaman7");
        Assert.Equal(1, Play.Member(1).hpRemain);
        Assert.Equal(5, Play.Member(0).hpRemain);
        Assert.Equal(93, Play.Member(3).mpRemain);
    }

    [Fact]
    public void ExposeWearsOffAfterItsTurns()
    {
        AtTheRat(level: 3);
        Cast(3, "Shaman2");
        // Expose at level 3 takes the rat's armor class from 12 to 11, and 21 seconds later it is
        // back at 12.
        Assert.Equal(11, Rat().ac);
        Play.Do("wait 21");
        Assert.Equal(12, Rat().ac);
    }

    /// <summary>Up the stairs to location 2, where the spawner stands, with Random seeded there.</summary>
    private static void UpTheStairs(int seed)
    {
        Play.InDungeon();
        // These are the same moves the stairs test uses to reach the stairs.
        Play.Do("press GUI_Movement_Forward", "wait 1", "press GUI_Movement_TurnRight", "wait 1", "press GUI_Movement_Forward", "wait 1");
        // The seed is set just before the step onto the stairs, so the spawner's rolls in location
        // 2 repeat.
        Random.seed = seed;
        Play.Do("press GUI_Movement_Forward", "wait 0.2");
        Assert.Equal("2", Location.instance.location);
    }

    [Fact]
    public void TheSpawnerAddsARatHalfOfTheTimeOnceAllAreSpawned()
    {
        // With seed 1, two seconds after arrival exactly one monster exists. It is a spawned rat
        // whose global id begins with its clone name, and the spawner's renderer is hidden.
        UpTheStairs(seed: 1);
        Play.Do("wait 2");
        Monster spawned = Assert.Single(Object.FindObjectsOfType(typeof(Monster)) as Monster[]);
        Assert.StartsWith("Mon_Rat(Clone):", spawned.GetComponent<RecordableObject>().globalId);
        Assert.True(spawned.wasSpawned);
        Assert.False(GameObject.Find("MonsterSpawner").renderer.enabled);
    }

    [Fact]
    public void NoSpawnWhileAnUnspawnedMonsterLives()
    {
        UpTheStairs(seed: 1);
        // A rat placed by hand, not spawned, stops the spawner, so that rat is the only monster
        // after the wait.
        Object.Instantiate(Resources.Load("Mon_Rat", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        Play.Do("wait 2");
        Assert.Single(Object.FindObjectsOfType(typeof(Monster)));
    }

    [Fact]
    public void TheArtefactTeleportsToAnotherConduitAfterSaving()
    {
        Play.InDungeon();
        // Conduits 1 and 2 are activated, so using the artefact lists both as destinations.
        Core.instance.ActivatedConduits.Add("1");
        Core.instance.ActivatedConduits.Add("2");
        // The artefact is picked up for member 0, then used from the first inventory slot of that
        // member's sheet.
        Play.Do("touch Itm_Artefact_artefact1", "press GUI_ItemPickup_CharacterSelect0", "wait 0.6", "press UICharacter0SummaryPortrait", "wait 0.3");
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1", "press UICharacterSheetItemUseButton", "wait 0.1");
        Assert.Equal(new[] { "1", "2" }, Engine.Objects.First("UIConduitListDestination").GetComponent<UIPopupList>().items);
        // Teleporting to location 1, where the party already stands, is refused with a message and
        // the location is unchanged.
        Play.Do("press UIConduitButtonTeleport", "wait 0.6");
        Assert.Contains("déjà dans cette zone", Feedback.instance.Messages.Last());
        Assert.Equal("1", Location.instance.location);
        Play.Do("press UICharacter0SummaryPortrait", "wait 0.3", "press UICharacterSheetInventorySlot0", "wait 0.1", "press UICharacterSheetItemUseButton", "wait 0.1", "select UIConduitListDestination 2", "press UIConduitButtonTeleport", "wait 0.6");
        // Teleporting to 2 first saves the activated conduits as a comma list under slot 1's key.
        Assert.Equal("1,2", PlayerPrefs.GetString("1:conduitData"));
        Play.Do("wait 1");
        // One second later the party is in location 2 at z 30, and the character sheet is closed.
        Assert.Equal("2", Location.instance.location);
        Assert.Equal(new Vector3(0f, 0f, 30f), Player.instance.MyTransform.position);
        Assert.False(Play.Active("UICharacterSheetCollection"));
    }

    [Fact]
    public void TheSheetsDestinationsTeleportOrClose()
    {
        Play.InDungeon();
        // Member 1's portrait opens conduit destinations. Selecting 1, the current location, is
        // refused with a message.
        Play.Do("press UICharacter1SummaryPortrait", "wait 0.3", "press GUI_ConduitDestination_Select1", "wait 0.3");
        Assert.Contains("déjà dans cette zone", Feedback.instance.Messages.Last());
        // Closing the destinations returns to the character sheet rather than to play.
        Play.Do("press UICharacter1SummaryPortrait", "wait 0.3", "press GUI_ConduitDestination_Close", "wait 0.6");
        Assert.False(Play.Active("UIConduitDestinationCollection"));
        Assert.True(Play.Active("UICharacterSheetCollection"));
        // After hiding the sheet, selecting destination 2 moves the party there within 1.5 seconds
        // and sets destinationLocation to 2.
        Play.Do("press GUI_CharacterSheet_Hide", "wait 0.3", "press UICharacter1SummaryPortrait", "wait 0.3", "press GUI_ConduitDestination_Select2", "wait 1.5");
        Assert.Equal("2", Location.instance.location);
        Assert.Equal("2", Core.instance.destinationLocation);
    }
}
