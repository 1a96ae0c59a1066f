/*
 * Draws editor gizmo lines that link this object's child transforms in hierarchy order.
 */
using UnityEngine;

public class PathShow : MonoBehaviour
{

    public Transform[] AllPaths;
    public Color Cgizmoz;
    private void OnDrawGizmos()
    {

        AllPaths = GetComponentsInChildren<Transform>();

        for (int x = 0; x < AllPaths.Length; x++)
        {
            // Index 0 is this object itself, so the first line runs from index 1 to 2.
            if (x > 1 && AllPaths[x] != transform)
            {
                Gizmos.DrawLine(AllPaths[x - 1].position, AllPaths[x].position);  // draw a line between this and previous position
            }
        }
    }
}
