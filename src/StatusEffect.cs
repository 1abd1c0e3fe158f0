/// <summary>
/// A spell's or chant's lasting effect on a character or a monster: it applies for duration turns,
/// then is marked expired.
/// </summary>
public class StatusEffect
{
    public int amount;
    public string dice = string.Empty;
    public int duration;
    public Core.Effect effect;
    public int elapsed;
    public bool expired;
    public string origin = string.Empty;
}
