using UnityEngine;

/// <summary>
/// A ray-cast hit with its distance from the one who looks, for sorting the nearest first.
/// </summary>
public class Measurement
{
    public RaycastHit hitInfo;
    public float distanceFromSubject;
}
