using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plate on the floor: the party stepping on it fires its targets, and stepping off releases it
/// unless something weighs it down.
/// </summary>
public class PressurePlate : MonoBehaviour
{
    public bool isWeighedDown;
    public bool isPressed;
    public List<string> Targets = new List<string>();

    public void StepOff()
    {
        Player.instance.standingOnPressurePlate = string.Empty;
        if (!isWeighedDown)
        {
            isPressed = false;
        }
    }

    private void OnTriggerEnter(Collider incomingObject)
    {
        if (incomingObject.tag == "Player")
        {
            Player.instance.standingOnPressurePlate = GetComponent<RecordableObject>().globalId;
            if (!isPressed)
            {
                isPressed = true;
                Core.instance.TriggerTargets(Targets);
            }
        }
    }
}
