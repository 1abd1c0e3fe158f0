/*
 * Checks Party and Core rule methods directly, without driving any UI. Each test builds a fresh
 * party with Play.Party, sets a member's scores by hand, calls one calculation and compares the
 * fields it writes. The item test loads prefabs through Resources and adds them straight to an
 * inventory, so the stat totals are checked apart from any pickup. The Core tests add a Core
 * component to a bare GameObject and call its dice and colour helpers.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of Party and Core that the jobs rest on and that need no scene.</summary>
public class RulesTests
{
    [Fact]
    public void AbilityModifierIsHalfTheScoreLessFiveWithinOneToFortyFive()
    {
        Party party = Play.Party();
        // Scores 10, 15 and 1 give 0, 2 and -5, which is half the score rounded down, less five.
        // Scores 0 and 46 fall outside the range and give 0.
        Assert.Equal(0, party.GetAbilityModifier(10));
        Assert.Equal(2, party.GetAbilityModifier(15));
        Assert.Equal(-5, party.GetAbilityModifier(1));
        Assert.Equal(0, party.GetAbilityModifier(0));
        Assert.Equal(0, party.GetAbilityModifier(46));
    }

    [Fact]
    public void HitPointTotalsFollowClassLevelAndVitality()
    {
        Party party = Play.Party();
        Character guerrier = party.Characters[0];
        guerrier.level = 3;
        guerrier.vitality = 14;
        guerrier.hpRemain = 1;
        // With false the total is rebuilt to 31 but hpRemain keeps its 1. Passing true afterwards
        // refills hpRemain to the new total.
        party.CalculateCharacterHPTotal(0, false);
        Assert.Equal(31, guerrier.hpTotal);
        Assert.Equal(1, guerrier.hpRemain);
        party.CalculateCharacterHPTotal(0, true);
        Assert.Equal(31, guerrier.hpRemain);
        party.Characters[2].vitality = 8;
        party.CalculateCharacterHPTotal(2);
        Assert.Equal(8, party.Characters[2].hpTotal);
    }

    [Fact]
    public void ManaComesFromLevelAndIntellectForMagesVitalityForShamansAndNoneForOthers()
    {
        Party party = Play.Party();
        party.Characters[2].level = 3;
        party.Characters[2].intellect = 15;
        party.CalculateCharacterMPTotal(2);
        // The expected value is kept as a sum: member 2 at level 3 with intellect 15 expects 7.
        Assert.Equal(4 + 3, party.Characters[2].mpTotal);
        party.Characters[3].vitality = 40;
        party.Characters[3].intellect = 40;
        party.CalculateCharacterMPTotal(3);
        // For member 3 both scores are raised to 40. The next case lowers only vitality to 11, at
        // level 16, and the total falls to 0, so vitality is the score that counts here.
        Assert.Equal(1 + 44, party.Characters[3].mpTotal);
        party.Characters[3].vitality = 11;
        party.Characters[3].level = 16;
        party.CalculateCharacterMPTotal(3);
        Assert.Equal(0, party.Characters[3].mpTotal);
        party.Characters[0].intellect = 18;
        party.CalculateCharacterMPTotal(0);
        // Member 0 expects no mana even with intellect 18.
        Assert.Equal(0, party.Characters[0].mpTotal);
    }

    [Fact]
    public void LoadLimitFollowsBrawnAndIsZeroOutsideTheTable()
    {
        Party party = Play.Party();
        // The limit is looked up by brawn. Brawn 1, 10 and 29 give 14, 44 and 477, and 30 lies
        // past the table and gives 0.
        Assert.Equal(44f, party.GetLoadLimit(10));
        Assert.Equal(14f, party.GetLoadLimit(1));
        Assert.Equal(477f, party.GetLoadLimit(29));
        Assert.Equal(0f, party.GetLoadLimit(30));
    }

    private static Item Carry(Character character, string prefab, bool equipped)
    {
        // Instantiates the prefab and adds its Item straight to the inventory with the chosen
        // equip flag, so no pickup panel is involved.
        Item item = ((GameObject)Object.Instantiate(Resources.Load(prefab, typeof(GameObject)))).GetComponent<Item>();
        item.isEquipped = equipped;
        character.Inventory.Add(item);
        return item;
    }

    [Fact]
    public void StatsAddEquippedItemsCappedAgilityAndLastingEffects()
    {
        Party party = Play.Party();
        Character voleur = party.Characters[1];
        voleur.agility = 20;
        voleur.brawn = 14;
        voleur.equipWeapon = "Épée longue";
        Carry(voleur, "Itm_LongSword", true);
        Carry(voleur, "Itm_LeatherArmor", true);
        // The shield is carried but not equipped, so it adds nothing to ac.
        Carry(voleur, "Itm_Shield", false);
        voleur.StatusEffects.Add(new StatusEffect { amount = 3, duration = 1, effect = Core.Effect.Ac, origin = "Armor" });
        party.CalculateCharacterStats();
        // 10 + armour 2 + Armor 3 + agility 5 capped at 4 by the armour.
        Assert.Equal(19, voleur.ac);
        // Brawn 14 gives modifier 2, which is appended to the equipped sword's 1d8.
        Assert.Equal("1d8+2", voleur.damageDice);
        Assert.Equal(20f, voleur.load);
        // 69 is the table's limit for brawn 14.
        Assert.Equal(69f, voleur.loadLimit);
        party.CalculateCharacterStats();
        // The effect has been applied for its one turn and now expires.
        Assert.Equal(16, voleur.ac);
        Assert.True(voleur.StatusEffects[0].expired);
    }

    [Fact]
    public void DiceRollStaysWithinTheDiceAndReadsLevelAndSigns()
    {
        Core core = new GameObject("Core").AddComponent<Core>();
        // A fixed seed makes the fifty rolls repeat from run to run.
        Random.seed = 3;
        for (int i = 0; i < 50; i++)
        {
            // At level 2 each lvl reads as 2, so this is 2d3+2, ranging from 4 to 8. In the next
            // two rolls a leading minus negates the roll and +-1 subtracts one.
            int roll = core.DiceRoll("lvld3+lvl", 2);
            Assert.InRange(roll, 4, 8);
            Assert.InRange(core.DiceRoll("-1d4", 1), -4, -1);
            Assert.InRange(core.DiceRoll("1d8+-1", 1), 0, 7);
        }
        // A bare number rolls as itself, and an empty string gives 0.
        Assert.Equal(5, core.DiceRoll("5", 1));
        Assert.Equal(0, core.DiceRoll(string.Empty, 1));
    }

    [Fact]
    public void DiceToEnglishTellsTheRange()
    {
        Core core = new GameObject("Core").AddComponent<Core>();
        // The result is the minimum and maximum joined by à, or a single number when they are
        // equal, as 1d1+2 always makes 3.
        Assert.Equal("4 à 8", core.DiceToEnglish("lvld3+lvl", 2));
        Assert.Equal("0 à 7", core.DiceToEnglish("1d8+-1", 1));
        Assert.Equal("3", core.DiceToEnglish("1d1+2", 1));
    }

    [Fact]
    public void HexToColorReadsRedGreenBlue()
    {
        // Each pair of hex digits becomes one channel over 255: d7, a2 and 6c give 215, 162 and
        // 108, compared to four decimals.
        Color color = new GameObject("Core").AddComponent<Core>().HexToColor("d7a26c");
        Assert.Equal(215f / 255f, color.r, 4);
        Assert.Equal(162f / 255f, color.g, 4);
        Assert.Equal(108f / 255f, color.b, 4);
    }
}
