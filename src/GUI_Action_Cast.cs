/*
 * Runs the spell chosen in the magic selection window once its cast button is pressed. A press
 * arms a half-second delayed call. That call puts the selected character on cooldown and casts a
 * forward ray from the player to find the nearest blocking collider. If that collider is a
 * monster, it rolls once against the monster's magic resistance. It then branches on the spell
 * caption to spend mana, apply damage, healing, status effects or a teleport to the party or the
 * target, and posts a feedback message. Finally it re-arms the button and hides both magic panels,
 * handing input back to the world.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on a cast button, and each instance casts only the spell named by magicCaption. The caster
/// is not stored here; it is read from Core's selection index when the delayed cast runs.
/// </summary>
public class GUI_Action_Cast : MonoBehaviour
{
    /// <summary>
    /// Picks the spell branch by exact, case-sensitive match against the case labels. It is also
    /// stored as the origin of every status effect the spell creates, which is how the
    /// already-active checks recognise a running effect. A caption with no matching label still
    /// puts the caster on cooldown and closes the panels, but spends no mana and shows no message.
    /// </summary>
    public string magicCaption = string.Empty;
    /// <summary>
    /// Set by the first press and cleared at the end of the delayed cast, so presses during the
    /// half-second wait are ignored and one press yields one cast.
    /// </summary>
    private bool buttonEngaged = false;

    /// <summary>
    /// Runs at the end of every cast, whichever branch was taken. It hides both spell panel
    /// collections and hands control back to world interaction.
    /// </summary>
    private void CloseMagicPanels()
    {
        NGUITools.SetActive(Core.instance.UICasterPanelCollection, false);
        NGUITools.SetActive(Core.instance.UIShamanPanelCollection, false);
        Core.instance.worldInteractionEnabled = true;
        Core.instance.magicPanelOpen = false;
    }

    /// <summary>
    /// NGUI sends this with isDown true on press and false on release. Only a press while the
    /// button is not already engaged starts a cast; the release is ignored.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (isDown && !buttonEngaged)
        {
            buttonEngaged = true;
            // Invoke finds the method by this name string. If PerformButtonAction is renamed
            // without updating the string, the cast never runs and buttonEngaged is never cleared.
            Invoke("PerformButtonAction", 0.5f);
        }
    }

    /// <summary>
    /// Casts the spell in one pass, in this order: cooldown, target search, resistance roll, the
    /// spell branch, then reset and panel close.
    /// </summary>
    private void PerformButtonAction()
    {
        // The four case labels below match the four per-character cooldown methods, so an index
        // outside 0 to 3 skips the cooldown step.
        int characterIndex = Core.instance.magicSelectionWindowCharacterIndex;

        switch (characterIndex)
        {
            case 0:
                Party.instance.CoolDownCharacter0();
                break;

            case 1:
                Party.instance.CoolDownCharacter1();
                break;

            case 2:
                Party.instance.CoolDownCharacter2();
                break;

            case 3:
                Party.instance.CoolDownCharacter3();
                break;
        }

        // Check if a monster is in combat readiness range
        RaycastHit[] rayCastHits = Physics.RaycastAll(new Vector3(Player.instance.MyTransform.position.x, 1f, Player.instance.MyTransform.position.z), Player.instance.MyTransform.forward, Core.instance.combatReadinessRange);
        // The ray above starts at the player's x and z at a fixed height of 1. It points along the
        // player's facing and stops at combatReadinessRange. Hits are gathered here, minus
        // triggers and colliders whose name contains Shaft, so they can be sorted by distance.
        List<Measurement> monsterMeasurements = new List<Measurement>();
        if (rayCastHits.Length > 0)
        {
            for (int h = 0; h < rayCastHits.Length; h++)
            {
                // Trigger colliders and anything named with Shaft are skipped, so they never block
                // or become the target.
                if (!rayCastHits[h].collider.isTrigger && !rayCastHits[h].collider.name.Contains("Shaft"))
                {
                    // The distance is that of the hit point along the ray, so a wall in front of a
                    // monster comes first whatever the objects' centres.
                    monsterMeasurements.Add(new Measurement() { hitInfo = rayCastHits[h], distanceFromSubject = rayCastHits[h].distance });
                }
            }
            // Sorts ascending by hit distance. RaycastAll gives no distance order, so for example
            // hits at 3.2 and 1.5 become 1.5, 3.2 and the nearest ends up at index 0.
            monsterMeasurements.Sort(delegate (Measurement o1, Measurement o2) { return o1.distanceFromSubject.CompareTo(o2.distanceFromSubject); });
        }

        Monster targetedMonster = null;

        // Only the nearest kept hit is examined. If a wall is hit at 2 and a monster at 3, the
        // wall comes first, its tag is not Monster, and there is no target.
        if (monsterMeasurements.Count > 0)
        {
            RaycastHit hit = monsterMeasurements[0].hitInfo;

            if (hit.collider.tag == "Monster")
            {
                // A collider tagged Monster without a Monster component leaves targetedMonster
                // null, and every branch then treats the cast as aimed at nothing.
                targetedMonster = hit.collider.gameObject.GetComponent<Monster>();
            }
        }

        // Determine if the monster in combat range is magic resistant
        bool monsterIsMagicResistant = false;
        if (targetedMonster != null)
        {
            if (targetedMonster.magicResistance > 0)
            {
                // Random.Range with int arguments excludes the upper bound, giving 1 to 100. A
                // magicResistance of 30 therefore resists on 30 of 100 rolls, and 100 or more
                // always resists. The roll is made once per cast, before the spell is known. Only
                // Sparks, Stun, Dismiss, Expose and Poison look at the result.
                if (Random.Range(1, 101) <= targetedMonster.magicResistance)
                {
                    monsterIsMagicResistant = true;
                }
            }
        }

        // Reads the caster's name, level and gender once. The level drives every formula below.
        // Characters must hold at least four entries, because several branches address indices 0
        // to 3 directly.
        string characterCaption = Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].caption;
        int characterLevel = Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].level;
        string characterGender = Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].gender;

        // Each branch plays its sound and deducts its mana cost first, before it knows whether the
        // spell lands. Casting at nothing, at a dead monster or while the effect is already
        // running still spends the mana.
        switch (magicCaption)
        {
            case "Sparks":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellSparks);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -1);
                
                if (targetedMonster != null)
                {
                    // A dead target takes no damage and produces no message, though the mana is
                    // already spent.
                    if (!targetedMonster.isDead)
                    {
                        if (monsterIsMagicResistant)
                        {
                            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] résiste au sort de [77FF00]{1}[FFFFFF].", targetedMonster.caption, characterCaption));
                        }
                        else
                        {
                            // Damage comes from Core.DiceRoll with this dice string and the
                            // caster's level. It is negated so that AdjustMonsterHPs lowers the
                            // monster's hit points.
                            int damage = Core.instance.DiceRoll("lvld3+lvl", characterLevel);
                            targetedMonster.AdjustMonsterHPs(-damage, true, false);
                            targetedMonster.InvokeEffect(magicCaption, false);
                        }
                    }
                }
                else
                {
                    // No target in range: only the miss message is shown.
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Armor":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellBuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -2);

                int addAcAmount;
                // The AC bonus is half the level rounded down, capped at 4. Level 5 gives 2 and
                // level 9 gives 4.
                if (Mathf.FloorToInt((float)characterLevel / 2) > 4)
                {
                    addAcAmount = 4;
                }
                else
                {
                    addAcAmount = Mathf.FloorToInt((float)characterLevel / 2);
                }

                int spellDuration;
                // The duration is twice the level, capped at 10. Level 3 gives 6 and level 7 gives
                // 10.
                if (characterLevel * 2 > 10) { spellDuration = 10; } else { spellDuration = characterLevel * 2; }

                bool armorAlreadyActive = false;
                // Only the caster's own list is searched for an unexpired effect whose origin is
                // this caption. The effect itself is added to all four characters, so the caster's
                // list stands in for the party.
                foreach (StatusEffect s in Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].StatusEffects)
                {
                    if ((!s.expired) && (s.origin == magicCaption))
                    {
                        armorAlreadyActive = true;
                        break;
                    }
                }

                if (!armorAlreadyActive)
                {
                    // Each character gets its own StatusEffect instance starting at elapsed 0. The
                    // four copies can therefore be advanced and expired one by one.
                    Party.instance.Characters[0].StatusEffects.Add(new StatusEffect() { amount = addAcAmount, dice = string.Empty, duration = spellDuration, effect = Core.Effect.Ac, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[1].StatusEffects.Add(new StatusEffect() { amount = addAcAmount, dice = string.Empty, duration = spellDuration, effect = Core.Effect.Ac, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[2].StatusEffects.Add(new StatusEffect() { amount = addAcAmount, dice = string.Empty, duration = spellDuration, effect = Core.Effect.Ac, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[3].StatusEffects.Add(new StatusEffect() { amount = addAcAmount, dice = string.Empty, duration = spellDuration, effect = Core.Effect.Ac, elapsed = 0, expired = false, origin = magicCaption });

                    Player.instance.InvokeEffect(magicCaption, true);

                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF].>Le groupe gagne [FFCC00]+{2}[FFFFFF] points d'AC pendant [FFCC00]{3}[FFFFFF] tours.", characterCaption, magicCaption, addAcAmount, spellDuration));
                }
                else
                {
                    // Already running: the mana is spent but nothing else changes.
                    Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est activé sur le groupe.", magicCaption));
                }

                break;

            case "Stun":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellDebuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -3);

                if (targetedMonster != null)
                {
                    if (!targetedMonster.isDead)
                    {
                        bool stunAlreadyActive = false;
                        // Here the already-active test scans the target monster's effects rather
                        // than the caster's.
                        foreach (StatusEffect s in targetedMonster.StatusEffects)
                        {
                            if ((!s.expired) && (s.origin == magicCaption))
                            {
                                stunAlreadyActive = true;
                                break;
                            }
                        }

                        if (!stunAlreadyActive)
                        {
                            // Resistance is consulted only after the repeat check, so recasting on
                            // a stunned monster reports the repeat whatever the roll.
                            if (monsterIsMagicResistant)
                            {
                                Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] résiste au sort [77FF00]{1}[FFFFFF].", targetedMonster.caption, characterCaption));
                            }
                            else
                            {
                                int stunDuration;
                                // Lost turns are half the level rounded down, capped at 4. Level 5
                                // gives 2 and level 12 gives 4.
                                if (Mathf.FloorToInt((float)characterLevel / 2) > 4) { stunDuration = 4; } else { stunDuration = Mathf.FloorToInt((float)characterLevel / 2); }

                                // Stun carries no amount; its strength lies entirely in duration.
                                targetedMonster.StatusEffects.Add(new StatusEffect() { amount = 0, dice = string.Empty, duration = stunDuration, effect = Core.Effect.Stun, elapsed = 0, expired = false, origin = magicCaption });
                                targetedMonster.InvokeEffect(magicCaption, false);

                                Feedback.instance.ShowFeedback(string.Format("[77FF00]{2}[FFFFFF] lance [FFCC00]{3}[FFFFFF].>[FFCC00]{0}[FFFFFF] perd [FFCC00]{1}[FFFFFF] tour(s).", targetedMonster.caption, stunDuration, characterCaption, magicCaption));
                            }
                        }
                        else
                        {
                            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est déjà activé sur [FFCC00]{1}[FFFFFF].", magicCaption, targetedMonster.caption));
                        }
                    }
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Empower":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellBuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -4);

                bool empowerAlreadyActive = false;
                // Same caster-only repeat check as Armor, while the bonus goes to all four
                // characters.
                foreach (StatusEffect s in Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].StatusEffects)
                {
                    if ((!s.expired) && (s.origin == magicCaption))
                    {
                        empowerAlreadyActive = true;
                        break;
                    }
                }

                if (!empowerAlreadyActive)
                {
                    // The bonus is a quarter of the level rounded down. It lasts half the level
                    // rounded down, capped at 4. Level 6 gives +1 for 3 turns, and level 12 gives
                    // +3 for 4 turns.
                    Party.instance.Characters[0].StatusEffects.Add(new StatusEffect() { amount = Mathf.FloorToInt((float)characterLevel / 4), dice = string.Empty, duration = Mathf.FloorToInt((float)characterLevel / 2) > 4 ? 4 : Mathf.FloorToInt((float)characterLevel / 2), effect = Core.Effect.AddHit, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[1].StatusEffects.Add(new StatusEffect() { amount = Mathf.FloorToInt((float)characterLevel / 4), dice = string.Empty, duration = Mathf.FloorToInt((float)characterLevel / 2) > 4 ? 4 : Mathf.FloorToInt((float)characterLevel / 2), effect = Core.Effect.AddHit, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[2].StatusEffects.Add(new StatusEffect() { amount = Mathf.FloorToInt((float)characterLevel / 4), dice = string.Empty, duration = Mathf.FloorToInt((float)characterLevel / 2) > 4 ? 4 : Mathf.FloorToInt((float)characterLevel / 2), effect = Core.Effect.AddHit, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[3].StatusEffects.Add(new StatusEffect() { amount = Mathf.FloorToInt((float)characterLevel / 4), dice = string.Empty, duration = Mathf.FloorToInt((float)characterLevel / 2) > 4 ? 4 : Mathf.FloorToInt((float)characterLevel / 2), effect = Core.Effect.AddHit, elapsed = 0, expired = false, origin = magicCaption });

                    Player.instance.InvokeEffect(magicCaption, true);

                    // The message recomputes the same two expressions, so any change to the
                    // formulas above must be made here too to keep the text accurate.
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF].>Le groupe gagne [FFCC00]+{2}[FFFFFF] bonus de combat pendant [FFCC00]{3}[FFFFFF] tours.", characterCaption, magicCaption, Mathf.FloorToInt((float)characterLevel / 4), Mathf.FloorToInt((float)characterLevel / 2) > 4 ? 4 : Mathf.FloorToInt((float)characterLevel / 2)));
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est actif pour le groupe entier.", magicCaption, characterCaption));
                }

                break;

            case "Breach":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellDebuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -5);

                // Breach skips both the resistance roll and any repeat check, so each cast halves
                // the current value again.
                if (targetedMonster != null)
                {
                    if (!targetedMonster.isDead)
                    {
                        targetedMonster.InvokeEffect(magicCaption, false);
                        // CeilToInt rounds the half up: 25 becomes 13, 13 becomes 7, and 1 stays
                        // 1. A positive resistance never reaches 0 through this spell.
                        targetedMonster.magicResistance = Mathf.CeilToInt((float)targetedMonster.magicResistance / 2);

                        Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF]lance magie résistance réduite de moitié [77FF00]{1}[FFFFFF] de [FFCC00]{2}[FFFFFF] sort.", targetedMonster.caption, characterCaption, magicCaption));
                    }
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Immunity":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellBuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -6);

                bool immunityAlreadyActive = false;
                // Checks and later adds the effect on the caster alone; Immunity is the one
                // party-side buff here not copied to all four characters.
                foreach (StatusEffect s in Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].StatusEffects)
                {
                    if ((!s.expired) && (s.origin == magicCaption))
                    {
                        immunityAlreadyActive = true;
                        break;
                    }
                }

                if (!immunityAlreadyActive)
                {
                    int durationFixed;
                    // Half the level rounded down, capped at 5. Level 7 gives 3 and level 11 gives
                    // 5.
                    if (Mathf.FloorToInt((float)characterLevel / 2) > 5) { durationFixed = 5; } else { durationFixed = Mathf.FloorToInt((float)characterLevel / 2); }
                    
                    Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].StatusEffects.Add(new StatusEffect() { amount = 0, dice = string.Empty, duration = durationFixed, effect = Core.Effect.Immunity, elapsed = 0, expired = false, origin = magicCaption });
                    Player.instance.InvokeEffect(magicCaption, true);

                    // The message picks spell for a Mage and chant for anyone else, and her when
                    // the gender is -F- and him otherwise.
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] {2} bonus {3} en immunité pendant [FFCC00]{4}[FFFFFF] tours.", characterCaption, magicCaption, Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].profession == "Mage" ? "spell" : "chant", characterGender == "-F-" ? "her" : "him", durationFixed));
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est actif sur [77FF00]{1}[FFFFFF].", magicCaption, characterCaption));
                }                

                break;

            case "Dismiss":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerTeleport);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -7);
                // The visual effect plays for any target, including a dead or resisting one,
                // before the outcome checks below.
                if (targetedMonster != null)
                {
                    targetedMonster.InvokeEffect(magicCaption, false);
                }

                if (targetedMonster != null)
                {
                    if (!targetedMonster.isDead)
                    {
                        if (monsterIsMagicResistant)
                        {
                            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] résiste au sort [77FF00]{1}[FFFFFF].", targetedMonster.caption, characterCaption));
                        }
                        else
                        {
                            // GameObject.Find looks up the scene objects named SP1 and SPF1 by
                            // name on each cast. The monster is moved to the first and turned to
                            // look at the second.
                            targetedMonster.gameObject.transform.position = GameObject.Find("SP1").transform.position;
                            targetedMonster.gameObject.transform.LookAt(GameObject.Find("SPF1").transform.position);

                            // SetFacing is called only after the move and turn, so it sees the
                            // monster's new position and rotation.
                            targetedMonster.SetFacing();

                            Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] et téléporte [FFCC00]{2}[FFFFFF].", characterCaption, magicCaption, targetedMonster.caption));
                        }
                    }
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Heal":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellHeal);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -1);

                // One roll is shared by all four characters, so each heals the same amount. No
                // feedback message is posted for this spell.
                int healAmount = Core.instance.DiceRoll("1d4+lvl", characterLevel);

                Party.instance.AdjustCharacterHPs(0, healAmount, false, false);
                Party.instance.AdjustCharacterHPs(1, healAmount, false, false);
                Party.instance.AdjustCharacterHPs(2, healAmount, false, false);
                Party.instance.AdjustCharacterHPs(3, healAmount, false, false);

                Player.instance.InvokeEffect(magicCaption, true);

                break;

            case "Expose":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellDebuff);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -2);

                if (targetedMonster != null)
                {
                    if (!targetedMonster.isDead)
                    {
                        bool exposeAlreadyActive = false;
                        // As with Stun, the repeat test reads the monster's status effects for one
                        // whose origin is this caption.
                        foreach (StatusEffect s in targetedMonster.StatusEffects)
                        {
                            if ((!s.expired) && (s.origin == magicCaption))
                            {
                                exposeAlreadyActive = true;
                                break;
                            }
                        }

                        if (!exposeAlreadyActive)
                        {
                            if (monsterIsMagicResistant)
                            {
                                Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] résiste au chant [77FF00]{1}[FFFFFF].", targetedMonster.caption, characterCaption));
                            }
                            else
                            {
                                int acAmount;
                                // The AC reduction is half the level rounded down, capped at 4.
                                // Level 3 gives 1 and level 10 gives 4.
                                if (Mathf.FloorToInt((float)characterLevel / 2) > 4) { acAmount = 4; } else { acAmount = Mathf.FloorToInt((float)characterLevel / 2); }

                                int duration;
                                // The duration equals the level, capped at 5. Level 3 gives 3 and
                                // level 8 gives 5.
                                if (characterLevel > 5) { duration = 5; } else { duration = characterLevel; }

                                // Unlike Stun and Poison, this effect is applied through
                                // Monster.Expose rather than added to StatusEffects here.
                                targetedMonster.Expose(acAmount, duration);
                                targetedMonster.InvokeEffect(magicCaption, false);

                                Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] lance [FFCC00]{1}[FFFFFF] sur [FFCC00]{2}[FFFFFF]>L'AC est diminué de [FFCC00]{3}[FFFFFF] pendant [FFCC00]{4}[FFFFFF] tours.", characterCaption, magicCaption, targetedMonster.caption, acAmount, duration));
                            }
                        }
                        else
                        {
                            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est actif pour [FFCC00]{1}[FFFFFF].", magicCaption, targetedMonster.caption));
                        }
                    }
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] chante [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Poison":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellPoison);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -3);

                if (targetedMonster != null)
                {
                    if (!targetedMonster.isDead)
                    {
                        bool poisonAlreadyActive = false;
                        foreach (StatusEffect s in targetedMonster.StatusEffects)
                        {
                            if ((!s.expired) && (s.origin == magicCaption))
                            {
                                poisonAlreadyActive = true;
                                break;
                            }
                        }

                        if (!poisonAlreadyActive)
                        {
                            if (monsterIsMagicResistant)
                            {
                                Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] résiste au chant [77FF00]{1}[FFFFFF].", targetedMonster.caption, characterCaption));
                            }
                            else
                            {
                                // The dice string is stored on the effect with amount 0 rather
                                // than rolled now. The duration is the level capped at 5, so level
                                // 2 gives 2 and level 9 gives 5.
                                string poisonDice = "1d3+lvl";
                                int duration;
                                if (characterLevel > 5) { duration = 5; } else { duration = characterLevel; }

                                targetedMonster.StatusEffects.Add(new StatusEffect() { amount = 0, dice = poisonDice, duration = duration, effect = Core.Effect.Poison, elapsed = 0, expired = false, origin = magicCaption });
                                // A successful poison posts no feedback. Messages appear only for
                                // resistance, a repeat cast or an empty target.
                                targetedMonster.InvokeEffect(magicCaption, false);
                            }
                        }
                        else
                        {
                            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est actif sur [FFCC00]{1}[FFFFFF].", magicCaption, targetedMonster.caption));
                        }
                    }
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] chante [FFCC00]{1}[FFFFFF] dans le vide.", characterCaption, magicCaption));
                }

                break;

            case "Restore":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellHeal);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -4);

                // Works like Heal but with a larger dice string and a cost of 4. One roll applies
                // to all four characters.
                int restoreAmount = Core.instance.DiceRoll("1d8+lvl", characterLevel);

                Party.instance.AdjustCharacterHPs(0, restoreAmount, false, false);
                Party.instance.AdjustCharacterHPs(1, restoreAmount, false, false);
                Party.instance.AdjustCharacterHPs(2, restoreAmount, false, false);
                Party.instance.AdjustCharacterHPs(3, restoreAmount, false, false);

                Player.instance.InvokeEffect(magicCaption, true);

                break;

            case "Regenerate":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellHeal);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -5);

                bool regenerateAlreadyActive = false;
                // Caster-only repeat check, as with Armor and Empower, while the effect goes to
                // all four characters.
                foreach (StatusEffect s in Party.instance.Characters[Core.instance.magicSelectionWindowCharacterIndex].StatusEffects)
                {
                    if ((!s.expired) && (s.origin == magicCaption))
                    {
                        regenerateAlreadyActive = true;
                        break;
                    }
                }

                if (!regenerateAlreadyActive)
                {
                    // Stored as dice, like Poison, with a duration of the level capped at 7. Level
                    // 4 gives 4 and level 10 gives 7.
                    string regenDice = "1d4+lvl";
                    int regenDuration;
                    if (characterLevel > 7) { regenDuration = 7; } else { regenDuration = characterLevel; }

                    Party.instance.Characters[0].StatusEffects.Add(new StatusEffect() { amount = 0, dice = regenDice, duration = regenDuration, effect = Core.Effect.AddHp, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[1].StatusEffects.Add(new StatusEffect() { amount = 0, dice = regenDice, duration = regenDuration, effect = Core.Effect.AddHp, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[2].StatusEffects.Add(new StatusEffect() { amount = 0, dice = regenDice, duration = regenDuration, effect = Core.Effect.AddHp, elapsed = 0, expired = false, origin = magicCaption });
                    Party.instance.Characters[3].StatusEffects.Add(new StatusEffect() { amount = 0, dice = regenDice, duration = regenDuration, effect = Core.Effect.AddHp, elapsed = 0, expired = false, origin = magicCaption });

                    Player.instance.InvokeEffect(magicCaption, true);

                    // DiceToEnglish turns the dice string and level into readable text for the
                    // message.
                    Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] chante [FFCC00]{1}[FFFFFF] et soigne [FFCC00]{2}[FFFFFF] HP pendant [FFCC00]{3}[FFFFFF] tours.", characterCaption, magicCaption, Core.instance.DiceToEnglish(regenDice, characterLevel), regenDuration));
                }
                else
                {
                    Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est déjà activé.", magicCaption, characterCaption));
                }
                break;

            case "Resurrect":
                Player.instance.asSfx.PlayOneShot(Player.instance.soundSpellResurrect);

                Party.instance.AdjustCharacterMPs(Core.instance.magicSelectionWindowCharacterIndex, -7);

                // Only characters at 0 or fewer hit points are raised, each by 1. These calls pass
                // true as the third argument, while the heal spells pass false.
                if (Party.instance.Characters[0].hpRemain <= 0)
                {
                    Party.instance.AdjustCharacterHPs(0, 1, true, false);
                }
                if (Party.instance.Characters[1].hpRemain <= 0)
                {
                    Party.instance.AdjustCharacterHPs(1, 1, true, false);
                }
                if (Party.instance.Characters[2].hpRemain <= 0)
                {
                    Party.instance.AdjustCharacterHPs(2, 1, true, false);
                }
                if (Party.instance.Characters[3].hpRemain <= 0)
                {
                    Party.instance.AdjustCharacterHPs(3, 1, true, false);
                }

                Player.instance.InvokeEffect(magicCaption, true);

                // The message is posted whether or not anyone was actually revived.
                Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] chante [FFCC00]{1}[FFFFFF] et ressuscite un membre mort du groupe.", characterCaption, magicCaption));

                break;
        }

        // Re-arms the button before the panels close. This runs for every caption, including
        // unmatched ones, and allows the next press to start a new cast.
        buttonEngaged = false;
        CloseMagicPanels();
    }
}
