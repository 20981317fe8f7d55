/*
 * At start, builds a Bezier path through the waypoints' positions and assigns it to the
 * PathCreator on the same object. It is closed or open according to closedLoop, and nothing
 * changes when there are no waypoints.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Example of creating a path at runtime from a set of waypoints. 
    [RequireComponent(typeof(PathCreator))]
    public class GeneratePathExample : MonoBehaviour
    {
        public Transform[] waypoints;
        public bool closedLoop = true;

        void Start()
        {
            if (waypoints.Length > 0)
            {
                // Create path using all the waypoint positions
                BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
                GetComponent<PathCreator>().bezierPath = bezierPath;
            }
        }
    }
}
