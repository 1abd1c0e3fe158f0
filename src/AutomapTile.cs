using UnityEngine;

/// <summary>
/// The roof of one square, shown on the automap once the party has stood under it, with the legend
/// marks its square needs.
/// </summary>
public class AutomapTile : MonoBehaviour
{
    public string tileID = string.Empty;
    public bool isConduit;
    public bool isUp;
    public bool isDown;
    public bool isNorthPointDown;
    public bool isSouthPointUp;
    public bool isEastPointLeft;
    public bool isWestPointRight;
}
