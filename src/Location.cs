using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon location that was loaded: its name, whether the party has saved here before, the
/// squares seen on the automap and their legend marks. It sets the party at its spawn point and
/// runs the turn clock while the game plays.
/// </summary>
public class Location : MonoBehaviour
{
    private static Location privInstance;

    public string location = "1";
    public bool isFirstVisit = true;
    public List<string> AutomapTiles = new List<string>();
    public GameObject AutomapLegendConduit;
    public GameObject AutomapLegendUp;
    public GameObject AutomapLegendDown;
    public GameObject AutomapLegendNorth;
    public GameObject AutomapLegendSouth;
    public GameObject AutomapLegendEast;
    public GameObject AutomapLegendWest;
    public float automapCameraHeight = 40f;

    /// <summary>
    /// The on-screen controls shown only with the traditional control scheme (the strafe buttons).
    /// </summary>
    public List<GameObject> TraditionalControls = new List<GameObject>();

    public static Location instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(Location)) as Location;
            }
            if (privInstance == null)
            {
                GameObject locationObject = new GameObject("Location");
                privInstance = locationObject.AddComponent(typeof(Location)) as Location;
            }
            return privInstance;
        }
    }

    /// <summary>
    /// Puts the automap camera high above the party, looking down.
    /// </summary>
    public void RepositionAutomapCamera()
    {
        if (Core.instance.AutomapCamera != null)
        {
            Vector3 position = Player.instance.MyTransform.position;
            Core.instance.AutomapCamera.transform.position = new Vector3(position.x, position.y + automapCameraHeight, position.z);
            Core.instance.AutomapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }
    }

    /// <summary>
    /// The traditional controls show only when the party chose them.
    /// </summary>
    public void UpdateForSelectedControlScheme()
    {
        foreach (GameObject control in TraditionalControls)
        {
            if (control != null)
            {
                NGUITools.SetActive(control, Party.instance.traditionalControls && Core.instance.UIMovementCollection.activeInHierarchy);
            }
        }
    }

    private void Awake()
    {
        location = Core.instance.destinationLocation;
        isFirstVisit = PlayerPrefs.GetInt(string.Format("{0}:location{1}_visited", Core.instance.gameSlot, location)) == 0;
        // The party arrives on the spawn marker, facing its facing marker.
        GameObject spawn = GameObject.Find("SP" + Core.instance.destinationSpawn);
        GameObject spawnFacing = GameObject.Find("SPF" + Core.instance.destinationSpawn);
        Player.instance.MyTransform.position = spawn.transform.position;
        Player.instance.MyTransform.LookAt(spawnFacing.transform.position);
        Player.instance.standingOnPressurePlate = string.Empty;
    }

    private void Start()
    {
        Core.instance.isPlaying = true;
        NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, true);
        NGUITools.SetActive(Core.instance.UIMovementCollection, true);
        Core.instance.SetInterfaceMode("playing");
        UpdateForSelectedControlScheme();
        Party.instance.CalculateCharacterStats();
        PortraitInitiator.instance.SetPortraits();
        if (isFirstVisit && location == "1")
        {
            Core.instance.SetInterfaceMode("playingFocused");
            NGUITools.SetActive(Core.instance.UITutorial1Collection, true);
            Core.instance.worldInteractionEnabled = false;
        }
        InvokeRepeating("TurnPassed", Core.instance.turnDuration, Core.instance.turnDuration);
    }

    private void TurnPassed()
    {
        if (Core.instance.isPlaying)
        {
            Party.instance.TurnPassed();
        }
    }
}
