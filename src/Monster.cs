using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster in the dungeon: its hit points, armour and magic resistance, and the status effects
/// that tick on it every turn as the party's do.
/// </summary>
public class Monster : MonoBehaviour
{
    public string caption = string.Empty;
    public int hpTotal = 10;
    public int hpRemain = 10;
    public int ac = 10;
    public int magicResistance;
    public int xpValue = 50;
    public int facing = 1;
    public bool isDead;
    public bool isActive = true;
    public bool wasSpawned;
    public List<StatusEffect> StatusEffects = new List<StatusEffect>();

    /// <summary>
    /// Adds the amount to its HP (negative hurts), shows its health when asked, and at 0 HP it
    /// dies, once, and the party earns its experience. A dead monster only comes back through
    /// raiseDead.
    /// </summary>
    public void AdjustMonsterHPs(int amount, bool showHealth, bool raiseDead)
    {
        if (isDead && !raiseDead)
        {
            return;
        }
        isDead = false;
        hpRemain = Mathf.Min(hpRemain + amount, hpTotal);
        if (hpRemain < 0)
        {
            hpRemain = 0;
        }
        if (showHealth)
        {
            GUI_Monster_Health.instance.UpdateValue((float)hpRemain / hpTotal);
        }
        if (hpRemain == 0)
        {
            isDead = true;
            isActive = false;
            Feedback.instance.ShowFeedback(string.Format("[FFCC00]{0}[FFFFFF] est mort.", caption), false, false);
            Party.instance.AwardExponentialPartyXP(xpValue);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Lowers its AC by the amount for the given turns.
    /// </summary>
    public void Expose(int amount, int duration)
    {
        ac -= amount;
        StatusEffects.Add(new StatusEffect() { amount = -amount, dice = string.Empty, duration = duration, effect = Core.Effect.Ac, elapsed = 0, expired = false, origin = "Expose" });
    }

    public void InvokeEffect(string effectName, bool onParty)
    {
        Object effect = Resources.Load("Effect_" + effectName, typeof(GameObject));
        if (effect != null)
        {
            Instantiate(effect, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Facing from its rotation: 1 north, 2 east, 3 south, 4 west.
    /// </summary>
    public void SetFacing()
    {
        facing = (Mathf.RoundToInt(transform.eulerAngles.y / 90f) % 4) + 1;
    }

    /// <summary>
    /// Each effect applies for its duration, then expires: Poison rolls its dice as damage, and an
    /// expiring Ac effect gives the AC back.
    /// </summary>
    private void TurnPassed()
    {
        foreach (StatusEffect statusEffect in StatusEffects.ToArray())
        {
            if (statusEffect.expired || isDead)
            {
                continue;
            }
            if (statusEffect.elapsed == statusEffect.duration)
            {
                statusEffect.expired = true;
                if (statusEffect.effect == Core.Effect.Ac)
                {
                    ac -= statusEffect.amount;
                }
                continue;
            }
            if (statusEffect.effect == Core.Effect.Poison)
            {
                AdjustMonsterHPs(-Core.instance.DiceRoll(statusEffect.dice, 1), true, false);
            }
            statusEffect.elapsed++;
        }
    }

    private void Start()
    {
        InvokeRepeating("TurnPassed", Core.instance.turnDuration, Core.instance.turnDuration);
    }
}
