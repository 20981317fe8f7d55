/*
 * Fills the holder with prefab copies spaced evenly along the path, starting at distance 0. Every
 * path update clears the holder and rebuilds the copies, in edit mode as well.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Instantiates prefab at regular intervals along a path defined by a PathCreator.
    [ExecuteInEditMode]
    public class PathPlacer : PathSceneTool
    {
        public GameObject prefab;
        public GameObject holder;
        public float spacing = 3;
        const float minSpacing = .1f;

        void Generate()
        {
            if (pathCreator != null && prefab != null && holder != null)
            {
                DestroyObjects();

                VertexPath path = pathCreator.path;

                // Spacing is clamped to at least 0.1 so the loop always advances. Example: spacing
                // 3 on a length-10 path places copies at 0, 3, 6 and 9.
                spacing = Mathf.Max(minSpacing, spacing);
                float dst = 0;

                while (dst < path.length)
                {
                    Vector3 point = path.GetPointAtDistance(dst);
                    Quaternion rot = path.GetRotationAtDistance(dst);
                    Instantiate(prefab, point, rot, holder.transform);
                    dst += spacing;
                }
            }
        }

        void DestroyObjects()
        {            
            int numChildren = holder.transform.childCount;
            // Children are removed back to front because DestroyImmediate detaches each one at
            // once, which would shift the indices of a forward loop. Every child of the holder is
            // removed, not only earlier copies.
            for (int i = numChildren - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.transform.GetChild(i).gameObject, false);
            }
        }

        protected override void PathUpdated()
        {
            if (pathCreator != null)
            {
                Generate();
            }
        }

    }
}
