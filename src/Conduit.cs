using UnityEngine;

/// <summary>
/// A conduit the party can travel to once it has been activated by standing at it.
/// </summary>
public class Conduit : MonoBehaviour
{
    public bool isDeactivated;

    private void OnTriggerEnter(Collider incomingObject)
    {
        if (incomingObject.tag == "Player" && !isDeactivated && !Core.instance.ActivatedConduits.Contains(Location.instance.location))
        {
            Core.instance.ActivatedConduits.Add(Location.instance.location);
            Feedback.instance.ShowFeedback(string.Format("Le conduit de la zone [FFCC00]{0}[FFFFFF] est activ<.", Location.instance.location), false, false);
        }
    }
}
