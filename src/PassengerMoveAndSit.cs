using UnityEngine;

/// <summary>
/// Walks a passenger along its waypoints at Speed. CurWaypoint is the one it heads for and grows as
/// each is reached; past the last one the passenger stays, seated. Speed starts at 0, so a child
/// waits until GamePlay sets it, and setting CurWaypoint back to 0 replays the walk.
/// </summary>
public class PassengerMoveAndSit : MonoBehaviour
{
    public Transform[] Waypoints;
    public float Speed;
    public int CurWaypoint;

    void Update()
    {
        if (CurWaypoint >= Waypoints.Length)
            return;
        Transform point = Waypoints[CurWaypoint];
        transform.LookAt(point);
        transform.position = Vector3.MoveTowards(transform.position, point.position, Speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, point.position) < 0.01f)
            CurWaypoint++;
    }
}
