using UnityEngine;

/// <summary>
/// A bundle of arrows lying in the world; a touch adds them to the party's arrows.
/// </summary>
public class Arrows : MonoBehaviour
{
    private string globalId = string.Empty;

    public int quantity;

    public void SetGlobalId(string newGlobalId)
    {
        globalId = newGlobalId;
    }

    private void Touched()
    {
        Party.instance.arrows += quantity;
        Feedback.instance.ShowFeedback(string.Format("Le groupe ramasse [FFCC00]{0}[FFFFFF] fl/ches.", quantity), false, false);
        Destroy(gameObject);
    }
}
