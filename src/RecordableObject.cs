using UnityEngine;

/// <summary>
/// Gives a world object the id under which its state is saved.
/// </summary>
public class RecordableObject : MonoBehaviour
{
    public string globalId = string.Empty;

    public void SetGlobalId(string newGlobalId)
    {
        globalId = newGlobalId;
    }
}
