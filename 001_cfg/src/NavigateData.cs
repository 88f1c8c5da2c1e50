using UnityEngine;

/// <summary>
/// Where a route arrow of the map is drawn: its world position and its turn toward the next cell.
/// </summary>
public class NavigateData
{
    public Vector3 WorldPostion;
    public Quaternion rotation;
}
