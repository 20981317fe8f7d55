/*
 * Moves the object along a PathCreator's path each frame by accumulated distance and faces it
 * along the path. It re-syncs the distance when the path is edited.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Moves along a path at constant speed.
    // Depending on the end of path instruction, will either loop, reverse, or stop at the end of the path.
    public class PathFollower : MonoBehaviour
    {
        public PathCreator pathCreator;
        public EndOfPathInstruction endOfPathInstruction;
        public float speed = 5;
        /// <summary>
        /// Grows without bound; GetPointAtDistance applies the end-of-path instruction to map it
        /// onto the path.
        /// </summary>
        float distanceTravelled;

        void Start()
        {
            if (pathCreator != null)
            {
                // Subscribed to the pathUpdated event so that we're notified if the path changes during the game
                pathCreator.pathUpdated += OnPathChanged;
            }
        }

        void OnDestroy()
        {
            if (pathCreator != null)
            {
                pathCreator.pathUpdated -= OnPathChanged;
            }
        }

        void Update()
        {
            if (pathCreator != null)
            {
                // Example: speed 5 at 60 frames per second adds about 0.083 units each frame.
                distanceTravelled += speed * Time.deltaTime;
                transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, endOfPathInstruction);
                transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, endOfPathInstruction);
            }
        }

        // If the path changes during the game, update the distance travelled so that the follower's position on the new path
        // is as close as possible to its position on the old path
        void OnPathChanged()
        {
            distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath(transform.position);
        }
    }
}
