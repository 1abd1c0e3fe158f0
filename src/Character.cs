using System.Collections.Generic;

/// <summary>
/// One party member: scores, hit and magic points, equipment and what it carries. A new member is
/// level 1 with 25 pool points to spend, fully fed, with nothing equipped ("---").
/// </summary>
public class Character
{
    public string caption = string.Empty;
    public string gender = string.Empty;
    public string profession = string.Empty;
    public int portrait;
    public int level = 1;
    public int xp;
    public int poolPointsRemaining = 25;
    public int brawn;
    public int agility;
    public int intellect;
    public int vitality;
    public int effectiveBrawn;
    public int effectiveAgility;
    public int effectiveIntellect;
    public int effectiveVitality;
    public int effectiveReach;
    public int hpTotal;
    public int hpRemain;
    public int mpTotal;
    public int mpRemain;
    public int ac;
    public int hitBonus;
    public int damageBonus;
    public string damageDice = string.Empty;
    public float nourishment = 100f;
    public float load;
    public float loadLimit;
    public bool coolingDown;
    public string equipWeapon = "---";
    public string equipShield = "---";
    public string equipArmor = "---";
    public string equipAmulet = "---";
    public string equipRing1 = "---";
    public string equipRing2 = "---";
    public List<Item> Inventory = new List<Item>();
    public List<StatusEffect> StatusEffects = new List<StatusEffect>();
}
