using UnityEngine;

/// <summary>
/// Stairs that block a square: walking into them takes the party to their destination.
/// </summary>
public class Stairs : MonoBehaviour
{
    public string destinationLocation = "1";
    public int destinationSpawn = 1;

    public void CallTriggered()
    {
        Core.instance.destinationLocation = destinationLocation;
        Core.instance.destinationSpawn = destinationSpawn;
        Application.LoadLevel("Loader");
    }
}
