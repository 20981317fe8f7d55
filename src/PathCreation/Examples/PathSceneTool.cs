/*
 * Base for scene tools that react to a PathCreator. Subclasses implement PathUpdated, which
 * TriggerUpdate calls on request. Listeners to onDestroyed are told when the tool is destroyed.
 */
using System;
using UnityEngine;

namespace PathCreation.Examples
{
    // Base class for any scripts making use of the path creator.
    [ExecuteInEditMode]
    public abstract class PathSceneTool : MonoBehaviour
    {
        public PathCreator pathCreator;

        public event Action onDestroyed;
        public bool autoUpdate = true;

        /// <summary>
        /// Reads through pathCreator, so it needs one assigned.
        /// </summary>
        protected VertexPath path
        {
            get
            {
                return pathCreator.path;
            }
        }

        public void TriggerUpdate()
        {
            PathUpdated();
        }

        protected virtual void OnDestroy()
        {
            // The null check skips the call when nobody has subscribed.
            if (onDestroyed != null)
            {
                onDestroyed();
            }
        }

        protected abstract void PathUpdated();
    }
}
