/*
 * At start, creates one path and one follower for each spawn point and links the follower to its
 * path.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Spawns a path and a single path follower for each specified Transform.
    public class PathSpawner : MonoBehaviour
    {
        public PathCreator pathPrefab;
        public PathFollower followerPrefab;
        public Transform[] spawnPoints;

        void Start()
        {
            foreach (Transform point in spawnPoints)
            {
                // The path copy takes the spawn point's position and rotation, and the follower
                // keeps its prefab position until its first Update places it on the path.
                PathCreator path = Instantiate(pathPrefab, point.position, point.rotation);
                PathFollower follower = Instantiate(followerPrefab);
                // Assigned before the new follower's Start runs, so it subscribes to this path's
                // updates.
                follower.pathCreator = path;
                // Parenting to the spawn point makes the path move with that point.
                path.transform.parent = point;
            }
        }
    }
}
