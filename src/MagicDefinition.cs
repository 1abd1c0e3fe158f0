/// <summary>
/// One entry of Core.SpellLibrary or Core.ChantLibrary. The description may hold {0} for the dice
/// and {1} for the duration, both worked out for the caster's level.
/// </summary>
public class MagicDefinition
{
    public string caption = string.Empty;
    public bool combatOnly;
    public string description = string.Empty;
    public string dice = string.Empty;
    public float durationPerLevel;
    public int maxDuration;
}
