/*
 * Keeps the state of a four-member party as a single Unity component that survives scene loads:
 * each member's hit points, mana, nourishment, experience and derived combat stats, plus
 * party-wide coins, arrows, endurance and play time. Gameplay code calls the Adjust and Award
 * methods, which clamp values and then refresh the HP and MP sliders cached in Start. TurnPassed
 * advances hunger, item and status-effect ticks, mana regeneration and the overload flag once per
 * turn. GameStarting starts repeating timers for play time and for a death check that ends the
 * game when no member has hit points. Save and Load write and read every member through
 * PlayerPrefs keys prefixed with the current game slot, and many methods index Characters 0 to 3
 * directly, so they need the four members that InitParty creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Party : MonoBehaviour
{
    /// <summary>
    /// Base mana for casters, indexed by level minus one. CalculateCharacterMPTotal reads it for
    /// levels 1 through 15 and uses 0 base mana for any level outside that range; level 4 reads
    /// index 3, which is 7.
    /// </summary>
    private static readonly int[] BaseManaByLevel = { 1, 2, 4, 7, 10, 15, 20, 27, 34, 43, 52, 63, 74, 87, 92 };
    /// <summary>
    /// Bonus mana read by GetManaBonus, one step for every two ability points from 12 up. Scores
    /// beyond the last step stay on the last entry.
    /// </summary>
    private static readonly int[] ManaBonusByScore = { 1, 3, 6, 10, 16, 24, 34, 38, 44 };
    /// <summary>
    /// Carrying capacity indexed by brawn minus one, covering brawn 1 through 29; GetLoadLimit
    /// returns 0 for any other score. Brawn 10 reads index 9, which is 44.
    /// </summary>
    private static readonly float[] LoadLimitByBrawn =
    {
        14f, 17f, 21f, 24f, 27f, 31f, 34f, 37f, 41f, 44f,
        49f, 54f, 61f, 69f, 77f, 87f, 97f, 111f, 127f, 144f,
        164f, 184f, 211f, 244f, 277f, 317f, 357f, 411f, 477f
    };

    /// <summary>
    /// Cached singleton, filled lazily by the instance getter.
    /// </summary>
    private static Party privInstance;
    /// <summary>
    /// Scene object found by name in Start; Load spawns rebuilt inventory items at its position.
    /// </summary>
    private GameObject itemRallyPointObject;
    /// <summary>
    /// Turns since the last starvation damage. TurnPassed raises it once per turn and resets it to
    /// 0 when it equals Core's starvation interval.
    /// </summary>
    private int starvationTurnCounter;
    /// <summary>
    /// Turns toward caster mana regeneration. TurnPassed grants mana when it has reached 6 and then
    /// resets it to 0, so regeneration lands on every seventh turn.
    /// </summary>
    private int manaRegenTurnCounter;
    /// <summary>
    /// Slider components cached in Start from Core's summary bar objects, one HP and one MP slider
    /// per party slot. UpdateCharacterBars writes their values and InitManaBars restyles the MP
    /// backgrounds.
    /// </summary>
    private UISlider UICharacter0SummaryHP;
    private UISlider UICharacter0SummaryMP;
    private UISlider UICharacter1SummaryHP;
    private UISlider UICharacter1SummaryMP;
    private UISlider UICharacter2SummaryHP;
    private UISlider UICharacter2SummaryMP;
    private UISlider UICharacter3SummaryHP;
    private UISlider UICharacter3SummaryMP;

    /// <summary>
    /// Party members. The list index is the slot that matches the portrait, the sliders and the
    /// per-member save keys.
    /// </summary>
    public List<Character> Characters = new List<Character>();

    /// <summary>
    /// Sets the starting values of the party-wide properties. InitParty sets coins, arrows, fishing
    /// rank and play time to the same values again whenever a new party is made.
    /// </summary>
    public Party()
    {
        reversedTouchControls = false;
        traditionalControls = false;
        coins = 0;
        arrows = 0;
        fishingRank = 20f;
        partyOverloaded = false;
        playTimeMinutes = 0;
    }

    /// <summary>
    /// Returns the one Party: first from the cache, then by searching the loaded scene, and as a
    /// last resort by creating a GameObject named "Party" with the component added. Awake marks it
    /// to survive scene loads, so later scenes reach the same party.
    /// </summary>
    public static Party instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(Party)) as Party;
            }
            if (privInstance == null)
            {
                GameObject partyObject = new GameObject("Party");
                privInstance = partyObject.AddComponent(typeof(Party)) as Party;
            }
            return privInstance;
        }
    }

    public int arrows { get; set; }

    public int coins { get; set; }

    /// <summary>
    /// Set to the full total by GameStarting and Load, then raised by 1 per turn in TurnPassed,
    /// never above enduranceTotal.
    /// </summary>
    public int enduranceRemain { get; set; }

    /// <summary>
    /// Set by CalculateEnduranceTotal to 10 plus the rounded-up average level of the party.
    /// </summary>
    public int enduranceTotal { get; set; }

    public float fishingRank { get; set; }

    public bool isCarryingBlock { get; set; }

    /// <summary>
    /// Recomputed every turn by TurnPassed; true while any member's load is above its load limit.
    /// </summary>
    public bool partyOverloaded { get; set; }

    /// <summary>
    /// Raised by one each minute by the UpdatePlayTime timer that GameStarting starts.
    /// </summary>
    public int playTimeMinutes { get; set; }

    public bool reversedTouchControls { get; set; }

    public bool traditionalControls { get; set; }

    /// <summary>
    /// Applies a hit-point change to one member and clamps the result to 0..hpTotal. A negative
    /// amount is damage and only lands on a living member. A positive amount is added, and an
    /// amount of exactly 0 means a full heal. A dead member (hpRemain at or below 0) is healed only
    /// when raiseDead is set. Portraits and bars are refreshed in every case, even when nothing
    /// changed.
    /// </summary>
    public void AdjustCharacterHPs(int characterIndex, int amount, bool raiseDead, bool allowSaveForHalf = false)
    {
        Character character = Characters[characterIndex];
        int adjustedAmount = amount;
        if (amount < 0)
        {
            // Damage to a member who is already down is ignored; hpRemain keeps its value apart
            // from the final clamp.
            if (character.hpRemain > 0)
            {
                if (allowSaveForHalf)
                {
                    int damage = -amount;
                    // Random.Range with integer bounds gives 1..100, so a member with intellect 14
                    // halves the damage 14 times in 100.
                    if (Random.Range(1, 101) <= character.intellect)
                    {
                        // Halved damage rounds up: an amount of -7 gives damage 7, then ceil(3.5)
                        // = 4, so the member loses 4.
                        adjustedAmount = -Mathf.CeilToInt(damage / 2f);
                        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] <vite partiellement les dommages.", character.caption), false, false);
                    }
                }

                // Any unexpired Immunity effect cancels the whole hit, halved or not. No sound and
                // no splash play, and hpRemain is left unchanged.
                bool immune = false;
                foreach (StatusEffect statusEffect in character.StatusEffects)
                {
                    if (!statusEffect.expired && statusEffect.effect == Core.Effect.Immunity)
                    {
                        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] est immunis< aux dommages.", character.caption), false, false);
                        immune = true;
                        break;
                    }
                }

                if (!immune)
                {
                    // InitParty gives "-H-" to the first and third members. Any other gender value
                    // plays the second pair of hurt sounds.
                    if (character.gender == "-H-")
                    {
                        // Integer Random.Range(1, 3) gives 1 or 2, so each of the two sounds plays
                        // with even odds.
                        Player.instance.asSfx.PlayOneShot(Random.Range(1, 3) == 1 ? Player.instance.soundHurtMale1 : Player.instance.soundHurtMale2);
                    }
                    else
                    {
                        Player.instance.asSfx.PlayOneShot(Random.Range(1, 3) == 1 ? Player.instance.soundHurtFemale1 : Player.instance.soundHurtFemale2);
                    }

                    // The splash is placed at the hurt member's portrait. An index outside 0..3
                    // gets no splash, but the damage still applies.
                    switch (characterIndex)
                    {
                        case 0:
                            SpawnBloodSplash(Core.instance.UICharacter0SummaryPortrait.transform.position);
                            break;
                        case 1:
                            SpawnBloodSplash(Core.instance.UICharacter1SummaryPortrait.transform.position);
                            break;
                        case 2:
                            SpawnBloodSplash(Core.instance.UICharacter2SummaryPortrait.transform.position);
                            break;
                        case 3:
                            SpawnBloodSplash(Core.instance.UICharacter3SummaryPortrait.transform.position);
                            break;
                    }

                    // adjustedAmount is the raw amount unless the save above halved it.
                    character.hpRemain += adjustedAmount;
                }
            }
        }
        else if (character.hpRemain <= 0)
        {
            // A dead member is revived only when raiseDead is set. An amount of 0 restores full
            // HP, and any other amount is added, so a revive of 5 from 0 leaves 5.
            if (raiseDead)
            {
                if (amount == 0)
                {
                    character.hpRemain = character.hpTotal;
                }
                else
                {
                    character.hpRemain += amount;
                }
            }
        }
        else if (amount == 0)
        {
            // As for a raised member, 0 means a full heal for a living one.
            character.hpRemain = character.hpTotal;
        }
        else
        {
            character.hpRemain += amount;
        }

        // This clamp runs after every branch: damage never leaves hpRemain below 0, and healing
        // never leaves it above hpTotal.
        if (character.hpRemain < 0)
        {
            character.hpRemain = 0;
        }
        if (character.hpRemain > character.hpTotal)
        {
            character.hpRemain = character.hpTotal;
        }
        PortraitInitiator.instance.SetPortraits();
        UpdateCharacterBars();
    }

    /// <summary>
    /// Members with no mana total are left untouched, so non-casters, whose total
    /// CalculateCharacterMPTotal sets to 0, are skipped. An amount of 0 refills to full, and any
    /// other amount is added and capped at mpTotal. For example, with mpTotal 12 and mpRemain 3, an
    /// amount of 0 gives 12, and an amount of 20 also gives 12.
    /// </summary>
    public void AdjustCharacterMPs(int characterIndex, int amount)
    {
        Character character = Characters[characterIndex];
        if (character.mpTotal > 0)
        {
            character.mpRemain += amount;
            if (character.mpRemain > character.mpTotal || amount == 0)
            {
                character.mpRemain = character.mpTotal;
            }
            UpdateCharacterBars();
        }
    }

    /// <summary>
    /// Keeps nourishment within 0..100. An amount of exactly 0 sets it to 100, and any other amount
    /// is added and clamped, so 95 + 10 gives 100. Bars and portraits are not refreshed here.
    /// </summary>
    public void AdjustCharacterNourishment(int characterIndex, float amount)
    {
        Character character = Characters[characterIndex];
        character.nourishment += amount;
        if (character.nourishment < 0f)
        {
            character.nourishment = 0f;
        }
        if (character.nourishment > 100f || amount == 0f)
        {
            character.nourishment = 100f;
        }
    }

    /// <summary>
    /// An index of -1 awards the amount to every living member. Otherwise only the given member
    /// gains, and only while alive; a dead target gets neither XP nor a message. The level-up pass
    /// then checks every living member, not only those who just gained XP.
    /// </summary>
    public void AwardCharacterXP(int amount, int characterIndex = -1)
    {
        if (characterIndex == -1)
        {
            Feedback.instance.ShowFeedback(string.Format("Le groupe gagne [FFCC00]{0}[FFFFFF] points d'exp<rience.", amount), false, false);
            foreach (Character member in Characters)
            {
                if (member.hpRemain > 0)
                {
                    member.xp += amount;
                }
            }
        }
        else if (Characters[characterIndex].hpRemain > 0)
        {
            Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] gagne [FFCC00]{1}[FFFFFF] points d'exp<rience.", Characters[characterIndex].caption, amount), false, false);
            Characters[characterIndex].xp += amount;
        }

        bool anyLevelUp = false;
        // Each member gains at most one level per call. XP beyond the next threshold is kept and
        // checked on the next award.
        for (int index = 0; index < Characters.Count; index++)
        {
            Character character = Characters[index];
            if (character.hpRemain <= 0)
            {
                continue;
            }

            // XP is cumulative. Level 1 needs 700 to advance, level 2 needs 2100, and level 3
            // needs 4200.
            int xpNeeded = 350 * character.level * (character.level + 1);
            if (character.xp < xpNeeded)
            {
                continue;
            }

            anyLevelUp = true;
            character.level++;
            // Odd levels from 3 up (3, 5, 7...) grant one pool point and the ability-bonus
            // message. Every other level gets the plain level message.
            if (character.level >= 3 && character.level % 2 != 0)
            {
                character.poolPointsRemaining++;
                PortraitInitiator.instance.SetPortraits();
                // The announced entry uses integer division of the new level: level 3 names index
                // 1, and level 5 names index 2.
                if (character.profession == "Mage" && character.level <= Core.instance.SpellLibrary.Count)
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] apprend le sort [FFCC00]{1}[FFFFFF].", character.caption, Core.instance.SpellLibrary[character.level / 2].caption), false, false);
                }
                if (character.profession == "Shaman" && character.level <= Core.instance.ChantLibrary.Count)
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] apprend la chanson [FFCC00]{1}[FFFFFF].", character.caption, Core.instance.ChantLibrary[character.level / 2].caption), false, false);
                }
                Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] [FFCC00]NIVEAU +[FFFFFF] {1} BONUS EN ABILITE", character.caption, character.level), false, false);
            }
            else
            {
                Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] [FFCC00]NIVEAU +[FFFFFF] {1}", character.caption, character.level), false, false);
            }
            // Both totals are recomputed with reset set, so a level-up also refills HP and MP to
            // the new totals.
            CalculateCharacterHPTotal(index, true);
            CalculateCharacterMPTotal(index, true);
            UpdateCharacterBars();
        }

        // The level-up sound plays once per call, however many members advanced.
        if (anyLevelUp)
        {
            Player.instance.asSfx.PlayOneShot(Player.instance.soundLevelUp);
        }
    }

    /// <summary>
    /// Scales baseXP by half the average level rounded up. An average of 5 gives 2.5, rounded to 3,
    /// so 3 × baseXP; an average of 1 gives 0.5, rounded to 1. An empty party averages 0 and awards
    /// 0. Returns the amount handed to AwardCharacterXP, which still credits only living members.
    /// </summary>
    public int AwardExponentialPartyXP(int baseXP)
    {
        float multiplier = GetAverageCharacterLevel() / 2f;
        int totalXP = baseXP * Mathf.CeilToInt(multiplier);
        AwardCharacterXP(totalXP, -1);
        return totalXP;
    }

    /// <summary>
    /// HP total is a profession base, plus a per-level gain, plus the vitality modifier once per
    /// level. A Guerrier at level 3 with vitality 14 (modifier +2) gets 10 + 15 + 6 = 31. An
    /// unmatched profession keeps its current hpTotal. With resetHPRemain set, hpRemain is refilled
    /// to the new total.
    /// </summary>
    public void CalculateCharacterHPTotal(int characterIndex, bool resetHPRemain = true)
    {
        Character character = Characters[characterIndex];
        int vitalityModifier = GetAbilityModifier(character.vitality);
        if (character.profession == "Guerrier")
        {
            character.hpTotal = 10 + character.level * 5 + character.level * vitalityModifier;
        }
        if (character.profession == "Voleur")
        {
            character.hpTotal = 8 + character.level * 4 + character.level * vitalityModifier;
        }
        if (character.profession == "Mage")
        {
            character.hpTotal = 6 + character.level * 3 + character.level * vitalityModifier;
        }
        if (character.profession == "Shaman")
        {
            character.hpTotal = 8 + character.level * 4 + character.level * vitalityModifier;
        }
        if (resetHPRemain)
        {
            character.hpRemain = character.hpTotal;
        }
    }

    /// <summary>
    /// Only Mage and Shaman get mana: base mana from the level table, plus a bonus from intellect
    /// for a Mage or from vitality for a Shaman. A Mage at level 2 with intellect 15 gets 2 + table
    /// index (15-12)/2 = 1, which is 3, so 5 in all. Every other profession gets mpTotal 0.
    /// </summary>
    public void CalculateCharacterMPTotal(int characterIndex, bool resetMPRemain = true)
    {
        Character character = Characters[characterIndex];
        int baseMana = 0;
        int bonusMana = 0;
        if (character.profession == "Mage" || character.profession == "Shaman")
        {
            if (character.level >= 1 && character.level <= BaseManaByLevel.Length)
            {
                baseMana = BaseManaByLevel[character.level - 1];
            }
            if (character.profession == "Mage")
            {
                bonusMana = GetManaBonus(character.intellect);
            }
            if (character.profession == "Shaman")
            {
                bonusMana = GetManaBonus(character.vitality);
            }
        }
        character.mpTotal = baseMana + bonusMana;
        if (resetMPRemain)
        {
            character.mpRemain = character.mpTotal;
        }
    }

    /// <summary>
    /// Rebuilds each member's derived stats from the base abilities. It resets them, adds equipped
    /// item bonuses, scales the item damage bonus by any Might multiplier, adds status-effect
    /// bonuses, then adds ability modifiers and finally sums the load. Starting from base values on
    /// every call keeps repeated calls from stacking. It also advances and expires the Ac, AddHit
    /// and AddDamage status effects, so each call uses one tick of them.
    /// </summary>
    public void CalculateCharacterStats()
    {
        foreach (Character character in Characters)
        {
            character.ac = 10;
            // Cap on the agility modifier added to AC. It starts at 100 so that it does not limit
            // anything, and the lowest acMaxAgilityBonus among equipped AC items becomes the cap.
            int maxAgilityBonus = 100;
            character.effectiveAgility = character.agility;
            character.effectiveBrawn = character.brawn;
            character.effectiveIntellect = character.intellect;
            character.effectiveVitality = character.vitality;
            character.hitBonus = 0;
            character.damageBonus = 0;
            character.damageDice = string.Empty;
            float damageMultiplier = 1f;

            foreach (Item item in character.Inventory)
            {
                if (!item.isEquipped)
                {
                    continue;
                }
                // An equipped item whose caption contains "Might" only sets the damage multiplier:
                // 1.1 for a bonus of 1, 1.2 for a bonus of 2. The continue skips its other
                // contributions (reach, stats, AC and dice), and when several are equipped, the
                // last one in inventory order sets the multiplier.
                if (item.caption.Contains("Might"))
                {
                    if (item.damageBonus == 1)
                    {
                        damageMultiplier = 1.1f;
                    }
                    if (item.damageBonus == 2)
                    {
                        damageMultiplier = 1.2f;
                    }
                    continue;
                }
                if (item.itemType == Core.ItemType.Weapon)
                {
                    // Reach comes from the last equipped weapon in inventory order.
                    character.effectiveReach = item.reach;
                }
                if (item.Effects.Contains(Core.Effect.Stat))
                {
                    character.effectiveAgility += item.agilityBonus;
                    character.effectiveBrawn += item.brawnBonus;
                    character.effectiveIntellect += item.intellectBonus;
                    character.effectiveVitality += item.vitalityBonus;
                    character.hitBonus += item.hitBonus;
                    character.damageBonus += item.damageBonus;
                }
                if (item.Effects.Contains(Core.Effect.Ac))
                {
                    character.ac += item.acBonus;
                    if (item.acMaxAgilityBonus < maxAgilityBonus)
                    {
                        maxAgilityBonus = item.acMaxAgilityBonus;
                    }
                }
                // Damage dice come from the item whose caption matches the equipWeapon name. With
                // no match the text stays empty, and the result below is only "+bonus".
                if (item.caption == character.equipWeapon)
                {
                    character.damageDice = string.Format("{0}", item.baseDamageDice);
                }
            }

            // The multiplier scales only the item damage bonus gathered above; status and brawn
            // bonuses are added afterwards unscaled. Item bonus 5 × 1.2 gives 6, and 3 × 1.1 = 3.3
            // floors to 3.
            character.damageBonus = Mathf.FloorToInt(character.damageBonus * damageMultiplier);

            foreach (StatusEffect statusEffect in character.StatusEffects)
            {
                if (statusEffect.expired)
                {
                    continue;
                }
                // An effect whose elapsed count has reached its duration is marked expired and
                // adds nothing. TurnPassed makes the same check, and whichever runs first reports
                // the expiry.
                if (statusEffect.elapsed == statusEffect.duration)
                {
                    Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] expired on [77FF00]{1}[FFFFFF].", statusEffect.origin, character.caption), false, false);
                    statusEffect.expired = true;
                    continue;
                }
                if (statusEffect.effect == Core.Effect.Ac)
                {
                    character.ac += statusEffect.amount;
                    statusEffect.elapsed++;
                }
                if (statusEffect.effect == Core.Effect.AddHit)
                {
                    character.hitBonus += statusEffect.amount;
                    statusEffect.elapsed++;
                }
                if (statusEffect.effect == Core.Effect.AddDamage)
                {
                    character.damageBonus += statusEffect.amount;
                    statusEffect.elapsed++;
                }
            }

            // The agility modifier added to AC is capped at the armor limit: agility 18 (modifier
            // +4) in armor limited to 2 adds 2. A negative modifier is always added in full.
            int agilityModifier = GetAbilityModifier(character.effectiveAgility);
            character.ac += agilityModifier > maxAgilityBonus ? maxAgilityBonus : agilityModifier;
            // The effective brawn modifier, item boosts included, is added to both hit and damage
            // bonus.
            character.hitBonus += GetAbilityModifier(character.effectiveBrawn);
            character.damageBonus += GetAbilityModifier(character.effectiveBrawn);
            // A weapon dice text D with a final damage bonus of 3 becomes "D+3".
            character.damageDice = string.Format("{0}+{1}", character.damageDice, character.damageBonus);
            // Load limit uses effective brawn, so brawn bonuses from items raise it. Load counts
            // the weight of every inventory item, equipped or not.
            character.loadLimit = GetLoadLimit(character.effectiveBrawn);
            character.load = 0f;
            foreach (Item item in character.Inventory)
            {
                character.load += item.weight;
            }
        }
    }

    /// <summary>
    /// Returns the change in modifier between two vitality scores: 13 to 14 gives 2 - 1 = 1, and 14
    /// to 15 gives 0.
    /// </summary>
    public int CalculateVitalityGain(int currentVitality, int newVitality)
    {
        return GetAbilityModifier(newVitality) - GetAbilityModifier(currentVitality);
    }

    /// <summary>
    /// Marks member 0 as cooling down, switches the interface mode and schedules
    /// EndCoolDownCharacter0 one turn duration later. Invoke calls a method by name with no
    /// arguments, so each slot has its own pair of methods with the index fixed inside.
    /// </summary>
    public void CoolDownCharacter0()
    {
        Characters[0].coolingDown = true;
        Core.instance.SetInterfaceMode("coolingDown0");
        Invoke("EndCoolDownCharacter0", Core.instance.turnDuration);
    }

    public void CoolDownCharacter1()
    {
        Characters[1].coolingDown = true;
        Core.instance.SetInterfaceMode("coolingDown1");
        Invoke("EndCoolDownCharacter1", Core.instance.turnDuration);
    }

    public void CoolDownCharacter2()
    {
        Characters[2].coolingDown = true;
        Core.instance.SetInterfaceMode("coolingDown2");
        Invoke("EndCoolDownCharacter2", Core.instance.turnDuration);
    }

    public void CoolDownCharacter3()
    {
        Characters[3].coolingDown = true;
        Core.instance.SetInterfaceMode("coolingDown3");
        Invoke("EndCoolDownCharacter3", Core.instance.turnDuration);
    }

    /// <summary>
    /// A member counts as living while hpRemain is above 0, the same test the rest of the class
    /// uses.
    /// </summary>
    public int CountLiveCharacters()
    {
        int liveCount = 0;
        foreach (Character character in Characters)
        {
            if (character.hpRemain > 0)
            {
                liveCount++;
            }
        }
        return liveCount;
    }

    /// <summary>
    /// Called by name from Invoke in CoolDownCharacter0, so renaming it breaks the cooldown.
    /// </summary>
    public void EndCoolDownCharacter0()
    {
        EndCoolDown(0);
    }

    public void EndCoolDownCharacter1()
    {
        EndCoolDown(1);
    }

    public void EndCoolDownCharacter2()
    {
        EndCoolDown(2);
    }

    public void EndCoolDownCharacter3()
    {
        EndCoolDown(3);
    }

    /// <summary>
    /// Refills endurance and starts the per-game timers; call it when play begins.
    /// </summary>
    public void GameStarting()
    {
        CalculateEnduranceTotal();
        enduranceRemain = enduranceTotal;
        // Both timers repeat by method name. The death check runs every turn duration and play
        // time counts whole minutes. A game started before in this run leaves its timers behind,
        // so they are cancelled first.
        CancelInvoke("CallDeathCheck");
        CancelInvoke("UpdatePlayTime");
        InvokeRepeating("CallDeathCheck", Core.instance.turnDuration, Core.instance.turnDuration);
        InvokeRepeating("UpdatePlayTime", 60f, 60f);
    }

    /// <summary>
    /// Modifier is score/2 - 5 with integer division for scores 1..45: 10 and 11 give 0, 14 gives
    /// 2, 8 gives -1, and 1 gives -5. Scores outside that range return 0.
    /// </summary>
    public int GetAbilityModifier(int abilityScore)
    {
        if (abilityScore >= 1 && abilityScore <= 45)
        {
            return abilityScore / 2 - 5;
        }
        return 0;
    }

    /// <summary>
    /// Average level rounded up: levels 1, 2, 2, 3 give 8/4 = 2, and levels 1, 1, 1, 2 give 1.25,
    /// rounded to 2. An empty party returns 0.
    /// </summary>
    public int GetAverageCharacterLevel()
    {
        if (Characters.Count > 0)
        {
            int totalLevel = 0;
            foreach (Character character in Characters)
            {
                totalLevel += character.level;
            }
            return Mathf.CeilToInt((float)totalLevel / Characters.Count);
        }
        return 0;
    }

    /// <summary>
    /// Counts key items of the given type in one member's inventory, equipped or not.
    /// </summary>
    public int GetKeyCount(int characterIndex, Core.KeyType keyType)
    {
        int keyCount = 0;
        foreach (Item item in Characters[characterIndex].Inventory)
        {
            if (item.itemType == Core.ItemType.Key && item.keyType == keyType)
            {
                keyCount++;
            }
        }
        return keyCount;
    }

    /// <summary>
    /// Brawn 1..29 maps to the table entry; any other score, effective brawn included, gives a load
    /// limit of 0.
    /// </summary>
    public float GetLoadLimit(int brawnScore)
    {
        if (brawnScore >= 1 && brawnScore <= LoadLimitByBrawn.Length)
        {
            return LoadLimitByBrawn[brawnScore - 1];
        }
        return 0f;
    }

    /// <summary>
    /// Needs Start to have cached the sliders and all four members to exist. Every background is
    /// first set to the full bar, then non-casters are switched to the empty one.
    /// </summary>
    public void InitManaBars()
    {
        UISprite background0 = GetBarBackground(UICharacter0SummaryMP);
        UISprite background1 = GetBarBackground(UICharacter1SummaryMP);
        UISprite background2 = GetBarBackground(UICharacter2SummaryMP);
        UISprite background3 = GetBarBackground(UICharacter3SummaryMP);
        // Guerrier and Voleur bars get the empty background. Casters get the full one back, which a
        // swap of places may have left to a non-caster.
        foreach (UISprite background in new[] { background0, background1, background2, background3 })
        {
            background.spriteName = "bar_full_vertical";
        }
        if (IsNonCaster(Characters[0]))
        {
            background0.spriteName = "bar_empty_vertical";
        }
        if (IsNonCaster(Characters[1]))
        {
            background1.spriteName = "bar_empty_vertical";
        }
        if (IsNonCaster(Characters[2]))
        {
            background2.spriteName = "bar_empty_vertical";
        }
        if (IsNonCaster(Characters[3]))
        {
            background3.spriteName = "bar_empty_vertical";
        }
    }

    /// <summary>
    /// Replaces the party with four fresh members with empty names and all abilities at 10. Integer
    /// Random.Range excludes its upper bound, so the first two get portraits 1..3 and the casters
    /// get 4..6. HP starts at 10, 8, 6 and 8, and mana starts at 0 until CalculateCharacterMPTotal
    /// runs.
    /// </summary>
    public void InitParty()
    {
        Characters.Clear();
        Characters.Add(CreateCharacter(Random.Range(1, 4), "-H-", "Guerrier", 10));
        Characters.Add(CreateCharacter(Random.Range(1, 4), "-F-", "Voleur", 8));
        Characters.Add(CreateCharacter(Random.Range(4, 7), "-H-", "Mage", 6));
        Characters.Add(CreateCharacter(Random.Range(4, 7), "-F-", "Shaman", 8));
        coins = 0;
        arrows = 0;
        fishingRank = 20f;
        playTimeMinutes = 0;
    }

    /// <summary>
    /// Removes only the first item with this caption; when nothing matches, the inventory is
    /// unchanged. The member's equip fields are not touched.
    /// </summary>
    public void InventoryRemoveFirstFound(int characterIndex, string itemCaption)
    {
        List<Item> inventory = Characters[characterIndex].Inventory;
        int foundIndex = inventory.FindIndex(item => item.caption == itemCaption);
        if (foundIndex != -1)
        {
            inventory.RemoveAt(foundIndex);
        }
    }

    /// <summary>
    /// Reads the save in the current game slot into the existing four members; it writes into them
    /// and does not create them. It then rebuilds inventories from prefabs, restores equip flags,
    /// keeps at least one member alive and recomputes endurance and derived stats.
    /// </summary>
    public void Load()
    {
        Core.instance.destinationLocation = PlayerPrefs.GetString(SlotKey("currentLocation"));
        reversedTouchControls = PlayerPrefs.GetInt(SlotKey("reversedTouchControls")) == 1;
        traditionalControls = PlayerPrefs.GetInt(SlotKey("traditionalControls")) == 1;
        coins = PlayerPrefs.GetInt(SlotKey("coins"));
        arrows = PlayerPrefs.GetInt(SlotKey("arrows"));
        fishingRank = PlayerPrefs.GetFloat(SlotKey("fishingRank"));
        enduranceRemain = PlayerPrefs.GetInt(SlotKey("enduranceRemain"));
        playTimeMinutes = PlayerPrefs.GetInt(SlotKey("playTimeMinutes"));
        Core.instance.playerPaidRent = PlayerPrefs.GetInt(SlotKey("playerPaidRent")) == 1;

        // Activated conduits are stored as one comma-separated string; an empty value keeps the
        // current list.
        string conduitData = PlayerPrefs.GetString(SlotKey("conduitData"));
        if (conduitData.Length > 0)
        {
            Core.instance.ActivatedConduits.Clear();
            foreach (string conduit in conduitData.Split(','))
            {
                Core.instance.ActivatedConduits.Add(conduit);
            }
        }

        // Exactly four slots are read, so Characters must already hold at least four members.
        for (int index = 0; index < 4; index++)
        {
            Character character = Characters[index];
            character.caption = PlayerPrefs.GetString(CharacterKey(index, "caption"));
            character.gender = PlayerPrefs.GetString(CharacterKey(index, "gender"));
            character.profession = PlayerPrefs.GetString(CharacterKey(index, "profession"));
            character.portrait = PlayerPrefs.GetInt(CharacterKey(index, "portrait"));
            character.level = PlayerPrefs.GetInt(CharacterKey(index, "level"));
            character.xp = PlayerPrefs.GetInt(CharacterKey(index, "xp"));
            character.ac = PlayerPrefs.GetInt(CharacterKey(index, "ac"));
            character.hpTotal = PlayerPrefs.GetInt(CharacterKey(index, "hpTotal"));
            character.hpRemain = PlayerPrefs.GetInt(CharacterKey(index, "hpRemain"));
            character.mpTotal = PlayerPrefs.GetInt(CharacterKey(index, "mpTotal"));
            character.mpRemain = PlayerPrefs.GetInt(CharacterKey(index, "mpRemain"));
            character.nourishment = PlayerPrefs.GetFloat(CharacterKey(index, "nourishment"));
            character.brawn = PlayerPrefs.GetInt(CharacterKey(index, "brawn"));
            character.agility = PlayerPrefs.GetInt(CharacterKey(index, "agility"));
            character.intellect = PlayerPrefs.GetInt(CharacterKey(index, "intellect"));
            character.vitality = PlayerPrefs.GetInt(CharacterKey(index, "vitality"));
            character.poolPointsRemaining = PlayerPrefs.GetInt(CharacterKey(index, "poolPointsRemaining"));
            character.equipAmulet = PlayerPrefs.GetString(CharacterKey(index, "equipAmulet"));
            character.equipArmor = PlayerPrefs.GetString(CharacterKey(index, "equipArmor"));
            character.equipRing1 = PlayerPrefs.GetString(CharacterKey(index, "equipRing1"));
            character.equipRing2 = PlayerPrefs.GetString(CharacterKey(index, "equipRing2"));
            character.equipShield = PlayerPrefs.GetString(CharacterKey(index, "equipShield"));
            character.equipWeapon = PlayerPrefs.GetString(CharacterKey(index, "equipWeapon"));
            character.Inventory.Clear();

            string inventoryData = PlayerPrefs.GetString(CharacterKey(index, "inventory"));
            if (inventoryData.Length > 0)
            {
                // Entries are separated by '|' and each is "prefab,globalId,owner", the format
                // Save writes. Each entry instantiates its prefab from Resources at the rally
                // point.
                foreach (string entry in inventoryData.Split('|'))
                {
                    string[] parts = entry.Split(',');
                    GameObject itemObject = Instantiate(Resources.Load(parts[0], typeof(GameObject)), itemRallyPointObject.transform.position, Quaternion.identity) as GameObject;
                    Item item = itemObject.GetComponent<Item>();
                    item.SetGlobalId(parts[1]);
                    item.owner = int.Parse(parts[2]);
                    character.Inventory.Add(item);
                }
            }
            // Equip flags are not saved; for each saved equipment slot, the first inventory item
            // whose caption matches is marked as equipped.
            foreach (string equipped in new[] { character.equipAmulet, character.equipArmor, character.equipRing1, character.equipRing2, character.equipShield, character.equipWeapon })
            {
                MarkFirstEquipped(index, equipped);
            }
        }

        // If every member was saved dead, member 0 comes back with 1 HP, so the repeating death
        // check does not end the game right after loading.
        if (Characters[0].hpRemain <= 0 && Characters[1].hpRemain <= 0 && Characters[2].hpRemain <= 0 && Characters[3].hpRemain <= 0)
        {
            Characters[0].hpRemain = 1;
        }
        // Endurance is refilled to the recalculated total, replacing the value read above.
        CalculateEnduranceTotal();
        enduranceRemain = enduranceTotal;
        CalculateCharacterStats();
    }

    /// <summary>
    /// "---" marks an empty equipment slot and flags nothing; otherwise only the first item with a
    /// matching caption is flagged.
    /// </summary>
    public void MarkFirstEquipped(int characterIndex, string itemCaption)
    {
        if (itemCaption != "---")
        {
            foreach (Item item in Characters[characterIndex].Inventory)
            {
                if (item.caption == itemCaption)
                {
                    item.isEquipped = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Matches the profession string exactly and counts dead members too.
    /// </summary>
    public bool PartyHasClass(string queryClass)
    {
        foreach (Character character in Characters)
        {
            if (character.profession == queryClass)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any member holds an item with this caption, dead or alive, equipped or not.
    /// </summary>
    public bool PartyHasItem(string itemCaption)
    {
        bool found = false;
        foreach (Character character in Characters)
        {
            foreach (Item item in character.Inventory)
            {
                if (item.caption == itemCaption)
                {
                    found = true;
                    break;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Removes the first matching item from each member, so up to one copy per member.
    /// </summary>
    public void RemoveItemFromParty(string itemCaption)
    {
        foreach (Character character in Characters)
        {
            int foundIndex = character.Inventory.FindIndex(item => item.caption == itemCaption);
            if (foundIndex != -1)
            {
                character.Inventory.RemoveAt(foundIndex);
            }
        }
    }

    /// <summary>
    /// Writes the party and all members to the current slot through Core's helpers, using the same
    /// keys and formats that Load reads.
    /// </summary>
    public void Save()
    {
        Core.instance.SetPlayerPrefInt(SlotKey("reversedTouchControls"), reversedTouchControls ? 1 : 0);
        Core.instance.SetPlayerPrefInt(SlotKey("traditionalControls"), traditionalControls ? 1 : 0);
        Core.instance.SetPlayerPrefInt(SlotKey("coins"), coins);
        Core.instance.SetPlayerPrefInt(SlotKey("arrows"), arrows);
        Core.instance.SetPlayerPrefFloat(SlotKey("fishingRank"), fishingRank);
        Core.instance.SetPlayerPrefInt(SlotKey("enduranceRemain"), enduranceRemain);
        Core.instance.SetPlayerPrefInt(SlotKey("playTimeMinutes"), playTimeMinutes);
        Core.instance.SetPlayerPrefInt(SlotKey("playerPaidRent"), Core.instance.playerPaidRent ? 1 : 0);

        // Counts along the foreach so the per-member keys get the indexes 0..3 that Load reads.
        int index = 0;
        foreach (Character character in Characters)
        {
            Core.instance.SetPlayerPrefString(CharacterKey(index, "caption"), character.caption);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "gender"), character.gender);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "profession"), character.profession);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "portrait"), character.portrait);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "level"), character.level);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "xp"), character.xp);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "ac"), character.ac);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "hpTotal"), character.hpTotal);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "hpRemain"), character.hpRemain);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "mpTotal"), character.mpTotal);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "mpRemain"), character.mpRemain);
            Core.instance.SetPlayerPrefFloat(CharacterKey(index, "nourishment"), character.nourishment);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "brawn"), character.brawn);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "agility"), character.agility);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "vitality"), character.vitality);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "intellect"), character.intellect);
            Core.instance.SetPlayerPrefInt(CharacterKey(index, "poolPointsRemaining"), character.poolPointsRemaining);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipAmulet"), character.equipAmulet);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipArmor"), character.equipArmor);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipRing1"), character.equipRing1);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipRing2"), character.equipRing2);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipShield"), character.equipShield);
            Core.instance.SetPlayerPrefString(CharacterKey(index, "equipWeapon"), character.equipWeapon);

            // Items are joined as "prefab,globalId,owner" separated by '|'. An empty inventory
            // stores an empty string, which Load skips.
            string inventoryData = string.Empty;
            foreach (Item item in character.Inventory)
            {
                if (inventoryData.Length == 0)
                {
                    inventoryData = string.Format("{0},{1},{2}", item.item3DPrefab, item.GetGlobalId(), item.owner);
                }
                else
                {
                    inventoryData = string.Format("{0}|{1},{2},{3}", inventoryData, item.item3DPrefab, item.GetGlobalId(), item.owner);
                }
            }
            Core.instance.SetPlayerPrefString(CharacterKey(index, "inventory"), inventoryData);
            index++;
        }
    }

    /// <summary>
    /// Runs one game turn in order: endurance gain, hunger and starvation, equipped item
    /// regeneration, caster mana regeneration, status-effect ticks, then the overload check.
    /// </summary>
    public void TurnPassed()
    {
        CalculateEnduranceTotal();
        // Endurance rises by 1 and is capped: with a total of 12, a value of 5 becomes 6 and a
        // value of 12 stays 12.
        enduranceRemain = enduranceRemain + 1 > enduranceTotal ? enduranceTotal : enduranceRemain + 1;

        int index = 0;
        // Raised once before the loop, so every starving member takes damage on the same turn.
        starvationTurnCounter++;
        foreach (Character character in Characters)
        {
            // AdjustCharacterNourishment treats an amount of exactly 0 as a full refill, so this
            // lowers nourishment only while Core's per-turn value is below 0.
            AdjustCharacterNourishment(index, Core.instance.nourishmentLossPerTurn);
            if (character.nourishment <= 0f)
            {
                character.nourishment = 0f;
                // A starving member loses HP equal to its level once per interval; a level 4
                // member loses 4. Damage to a dead member is ignored by AdjustCharacterHPs.
                if (starvationTurnCounter == Core.instance.starvationDamageIntervalTurns)
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] a faim.", character.caption), false, false);
                    AdjustCharacterHPs(index, -character.level, false, false);
                }
            }
            index++;
        }
        if (starvationTurnCounter == Core.instance.starvationDamageIntervalTurns)
        {
            starvationTurnCounter = 0;
        }

        index = 0;
        foreach (Character character in Characters)
        {
            foreach (Item item in character.Inventory)
            {
                if (!item.isEquipped)
                {
                    continue;
                }
                // An equipped AddHp or AddMp item fires when applicationElapsed equals
                // applicationFrequency, then starts counting again from 0. With frequency 3 it
                // fires on every fourth turn, and with frequency 0 on every turn.
                if (item.Effects.Contains(Core.Effect.AddHp) || item.Effects.Contains(Core.Effect.AddMp))
                {
                    if (item.applicationElapsed == item.applicationFrequency)
                    {
                        if (item.Effects.Contains(Core.Effect.AddHp))
                        {
                            // The roll goes straight to AdjustCharacterHPs, where a result of
                            // exactly 0 means a full heal.
                            AdjustCharacterHPs(index, Core.instance.DiceRoll(item.addHpDice, 1), false, false);
                        }
                        if (item.Effects.Contains(Core.Effect.AddMp))
                        {
                            AdjustCharacterMPs(index, Core.instance.DiceRoll(item.addMpDice, 1));
                        }
                        item.applicationElapsed = 0;
                    }
                    else
                    {
                        item.applicationElapsed++;
                    }
                }
            }
            index++;
        }

        // Every seventh turn, each Mage and Shaman, living or dead, gains half its level rounded
        // up: level 1 gains 1, level 4 gains 2, and level 5 gains 3.
        if (manaRegenTurnCounter >= 6)
        {
            index = 0;
            foreach (Character character in Characters)
            {
                if (character.profession == "Mage" || character.profession == "Shaman")
                {
                    AdjustCharacterMPs(index, Mathf.CeilToInt(character.level * 0.5f));
                }
                index++;
            }
            manaRegenTurnCounter = 0;
        }
        else
        {
            manaRegenTurnCounter++;
        }

        index = 0;
        foreach (Character character in Characters)
        {
            // Each unexpired effect acts once per turn until elapsed reaches duration, so a
            // duration of 3 acts on three turns and expires on the fourth. Immunity only counts
            // down here, because AdjustCharacterHPs checks it. Ac, AddHit and AddDamage effects
            // are counted in CalculateCharacterStats instead.
            if (character.StatusEffects.Count > 0)
            {
                foreach (StatusEffect statusEffect in character.StatusEffects)
                {
                    if (statusEffect.expired)
                    {
                        continue;
                    }
                    if (statusEffect.elapsed == statusEffect.duration)
                    {
                        Feedback.instance.ShowFeedback(string.Format("Le sort [FFCC00]{0}[FFFFFF] activ< sur [77FF00]{1}[FFFFFF] est termin<.", statusEffect.origin, character.caption), false, false);
                        statusEffect.expired = true;
                        continue;
                    }
                    switch (statusEffect.effect)
                    {
                        case Core.Effect.AddHp:
                            AdjustCharacterHPs(index, Core.instance.DiceRoll(statusEffect.dice, 1), false, false);
                            statusEffect.elapsed++;
                            break;
                        case Core.Effect.AddMp:
                            AdjustCharacterMPs(index, Core.instance.DiceRoll(statusEffect.dice, 1));
                            statusEffect.elapsed++;
                            break;
                        case Core.Effect.Poison:
                            AdjustCharacterHPs(index, Core.instance.DiceRoll(statusEffect.dice, 1), false, false);
                            statusEffect.elapsed++;
                            break;
                        case Core.Effect.Immunity:
                            statusEffect.elapsed++;
                            break;
                    }
                }
            }
            index++;
        }

        // Loads come from the last CalculateCharacterStats run. The warning shows only on the turn
        // the party becomes overloaded, not on every overloaded turn.
        bool wasOverloaded = partyOverloaded;
        partyOverloaded = false;
        foreach (Character character in Characters)
        {
            if (character.load > character.loadLimit)
            {
                partyOverloaded = true;
                if (!wasOverloaded)
                {
                    Feedback.instance.ShowFeedback("[E63232]La charge d'un personnage est trop <lev<e. Le groupe est ralenti.[FFFFFF]", false, true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Sets each slider to a fraction truncated to a whole percent: 7 of 9 HP gives 700/9 = 77, so
    /// 0.77. Every member needs a positive hpTotal for the division.
    /// </summary>
    public void UpdateCharacterBars()
    {
        for (int index = 0; index < 4; index++)
        {
            Character character = Characters[index];
            float hpPercent = Mathf.FloorToInt(character.hpRemain * 100 / character.hpTotal);
            float hpFraction = hpPercent / 100f;
            float mpFraction = 0f;
            // Only Mage and Shaman bars show mana. All other professions, and a caster with no
            // mana total, get an empty MP bar.
            if ((character.profession == "Mage" || character.profession == "Shaman") && character.mpTotal > 0)
            {
                float mpPercent = Mathf.FloorToInt(character.mpRemain * 100 / character.mpTotal);
                mpFraction = mpPercent / 100f;
            }

            switch (index)
            {
                case 0:
                    UICharacter0SummaryHP.sliderValue = hpFraction;
                    UICharacter0SummaryMP.sliderValue = mpFraction;
                    break;
                case 1:
                    UICharacter1SummaryHP.sliderValue = hpFraction;
                    UICharacter1SummaryMP.sliderValue = mpFraction;
                    break;
                case 2:
                    UICharacter2SummaryHP.sliderValue = hpFraction;
                    UICharacter2SummaryMP.sliderValue = mpFraction;
                    break;
                case 3:
                    UICharacter3SummaryHP.sliderValue = hpFraction;
                    UICharacter3SummaryMP.sliderValue = mpFraction;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the caption of a member holding the item, or "None". When several hold it, the later
    /// member in list order wins, since the break only leaves that member's inventory.
    /// </summary>
    public string WhichCharacterHas(string itemCaption)
    {
        string holder = "None";
        foreach (Character character in Characters)
        {
            foreach (Item item in character.Inventory)
            {
                if (item.caption == itemCaption)
                {
                    holder = character.caption;
                    break;
                }
            }
        }
        return holder;
    }

    /// <summary>
    /// Keeps the party alive across scene loads, including the MainMenu load at the end of
    /// DeathCheck.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Total endurance is 10 plus the rounded-up average level, so an average of 3 gives 13. An
    /// empty party keeps the previous total.
    /// </summary>
    private void CalculateEnduranceTotal()
    {
        if (Characters.Count > 0)
        {
            enduranceTotal = 10 + GetAverageCharacterLevel();
        }
    }

    /// <summary>
    /// Target of the repeating timer; it does nothing while Core reports that play is not running.
    /// </summary>
    private void CallDeathCheck()
    {
        if (Core.instance.isPlaying)
        {
            StartCoroutine(DeathCheck());
        }
    }

    /// <summary>
    /// The party is dead when no member has hpRemain above 0. A dead party then gets the game-over
    /// sequence: the panel is shown, every Monster is deactivated, the camera fades, the audio
    /// switches and MainMenu loads, about 4.5 seconds in all. A living party yields once and ends.
    /// </summary>
    private IEnumerator DeathCheck()
    {
        bool partyDead = true;
        foreach (Character character in Characters)
        {
            if (character.hpRemain > 0)
            {
                partyDead = false;
                break;
            }
        }

        if (partyDead)
        {
            // Cancelled first so the timer cannot start another check during the game-over
            // sequence.
            CancelInvoke("CallDeathCheck");
            Core.instance.SetInterfaceMode("playingFocused");
            if (Player.instance.soundGameOver)
            {
                Player.instance.asSfx.PlayOneShot(Player.instance.soundGameOver);
            }
            NGUITools.SetActive(Core.instance.UIGameOverCollection, true);
            GameObject.Find("UIGameOverLabel").GetComponent<UILabel>().text = "Le groupe est an<anti...";
            Monster[] monsters = FindObjectsOfType(typeof(Monster)) as Monster[];
            foreach (Monster monster in monsters)
            {
                monster.isActive = false;
            }
            yield return new WaitForSeconds(1f);

            Camera.main.GetComponent<CameraFadeControl>().fadeOut(3f);
            yield return new WaitForSeconds(3f);

            NGUITools.SetActive(Core.instance.UIGameOverCollection, false);
            Core.instance.DestroyHudTextManagers();
            Player.instance.asAmbient.Stop();
            Player.instance.asTheme.Play();
            yield return new WaitForSeconds(0.5f);

            Core.instance.SetInterfaceMode("playing");
            Application.LoadLevel("MainMenu");
        }
        yield return 0;
    }

    /// <summary>
    /// Caches the rally point and sliders, then builds a fresh party. Load writes into these
    /// members, so Start must run before it.
    /// </summary>
    private void Start()
    {
        itemRallyPointObject = GameObject.Find("_GlobalManagers");
        UICharacter0SummaryHP = Core.instance.UICharacter0SummaryHP.GetComponent<UISlider>();
        UICharacter1SummaryHP = Core.instance.UICharacter1SummaryHP.GetComponent<UISlider>();
        UICharacter2SummaryHP = Core.instance.UICharacter2SummaryHP.GetComponent<UISlider>();
        UICharacter3SummaryHP = Core.instance.UICharacter3SummaryHP.GetComponent<UISlider>();
        UICharacter0SummaryMP = Core.instance.UICharacter0SummaryMP.GetComponent<UISlider>();
        UICharacter1SummaryMP = Core.instance.UICharacter1SummaryMP.GetComponent<UISlider>();
        UICharacter2SummaryMP = Core.instance.UICharacter2SummaryMP.GetComponent<UISlider>();
        UICharacter3SummaryMP = Core.instance.UICharacter3SummaryMP.GetComponent<UISlider>();
        Characters.Clear();
        InitParty();
    }

    private void UpdatePlayTime()
    {
        playTimeMinutes++;
    }

    /// <summary>
    /// Clears the member's flag and returns the interface to "playing" only when no member is still
    /// cooling down and the magic panel is closed; otherwise the mode stays as it is.
    /// </summary>
    private void EndCoolDown(int characterIndex)
    {
        Characters[characterIndex].coolingDown = false;
        bool anyCoolingDown = false;
        foreach (Character character in instance.Characters)
        {
            if (character.coolingDown)
            {
                anyCoolingDown = true;
                break;
            }
        }
        if (!anyCoolingDown && !Core.instance.magicPanelOpen)
        {
            Core.instance.SetInterfaceMode("playing");
        }
    }

    /// <summary>
    /// Scores below 12 give 0. Scores 12-13 read index 0 (1), 14-15 read index 1 (3) and 16-17 read
    /// index 2 (6). The index is capped at the last entry, so any score from 28 up gives 44.
    /// </summary>
    private int GetManaBonus(int abilityScore)
    {
        if (abilityScore < 12)
        {
            return 0;
        }
        return ManaBonusByScore[Mathf.Min((abilityScore - 12) / 2, ManaBonusByScore.Length - 1)];
    }

    /// <summary>
    /// Loads the splash prefab from Resources on every call and places the new object at the given
    /// world position.
    /// </summary>
    private void SpawnBloodSplash(Vector3 position)
    {
        GameObject bloodSplash = Instantiate(Resources.Load("Effect_BloodSplashCharacter", typeof(GameObject))) as GameObject;
        bloodSplash.transform.position = position;
    }

    /// <summary>
    /// Expects the slider to have a child named "Background" carrying a UISprite.
    /// </summary>
    private static UISprite GetBarBackground(UISlider slider)
    {
        return slider.transform.FindChild("Background").GetComponent<UISprite>();
    }

    /// <summary>
    /// Only these two professions count as non-casters; any other profession string gets the full
    /// bar background.
    /// </summary>
    private static bool IsNonCaster(Character character)
    {
        return character.profession == "Guerrier" || character.profession == "Voleur";
    }

    /// <summary>
    /// The level is left at Character's default, and mana starts at 0 until
    /// CalculateCharacterMPTotal runs.
    /// </summary>
    private static Character CreateCharacter(int portrait, string gender, string profession, int hitPoints)
    {
        Character character = new Character();
        character.caption = string.Empty;
        character.portrait = portrait;
        character.gender = gender;
        character.profession = profession;
        character.brawn = 10;
        character.agility = 10;
        character.vitality = 10;
        character.intellect = 10;
        character.hpTotal = hitPoints;
        character.hpRemain = hitPoints;
        character.mpTotal = 0;
        character.mpRemain = 0;
        return character;
    }

    /// <summary>
    /// Party keys take the form "slot:name", so changing Core's gameSlot changes which save Load
    /// and Save use.
    /// </summary>
    private static string SlotKey(string name)
    {
        return string.Format("{0}:{1}", Core.instance.gameSlot, name);
    }

    /// <summary>
    /// Slot 1, member 2 and "level" give "1:character2_level".
    /// </summary>
    private static string CharacterKey(int characterIndex, string name)
    {
        return string.Format("{0}:character{1}_{2}", Core.instance.gameSlot, characterIndex, name);
    }
}
