using UnityEngine;

/// <summary>
/// A waypoint of the civilian traffic AI; LevelCreatorTool shows or hides them all with the traffic.
/// </summary>
public class CivilianWayPoint : MonoBehaviour
{
}
