using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the game's messages on the in-game feedback label ("UIFeedbackLabel"), the latest few
/// one under another. A message can first clear the ones before it; a warning is also written to
/// the log.
/// </summary>
public class Feedback : MonoBehaviour
{
    private static Feedback privInstance;

    public int linesShown = 4;
    public List<string> Messages = new List<string>();

    public static Feedback instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(Feedback)) as Feedback;
            }
            if (privInstance == null)
            {
                GameObject feedbackObject = new GameObject("Feedback");
                privInstance = feedbackObject.AddComponent(typeof(Feedback)) as Feedback;
            }
            return privInstance;
        }
    }

    public void ShowFeedback(string message, bool clearFirst = false, bool isWarning = false)
    {
        if (clearFirst)
        {
            Messages.Clear();
        }
        Messages.Add(message);
        if (isWarning)
        {
            Debug.Log(message);
        }
        GameObject label = GameObject.Find("UIFeedbackLabel");
        if (label != null)
        {
            int shownCount = Mathf.Min(Messages.Count, linesShown);
            label.GetComponent<UILabel>().text = string.Join("\n", Messages.GetRange(Messages.Count - shownCount, shownCount).ToArray());
        }
    }
}
