/*
 * One road segment that holds its own placement points and exit triggers. Reset re-arms both
 * triggers, activates the segment and places the given items on its points. RecycleItems returns
 * them to the pool after a delay and forgets them.
 */
using System.Collections.Generic;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class StageGround : MonoBehaviour
    {
        public float GroundSize;
        public Transform Target;

        public StageNextTrigger NextTrigger;

        public StageLeaveTrigger LeaveTrigger;

        [Tooltip("路边装饰物，配置点")]
        public List<Transform> RandomPoints;
        [Tooltip("随机路面不平，配置点")]
        public List<Transform> BumpPoints;

        List<Item> _decorations;
        List<Item> _bumps;

        /// <summary>
        /// Pairs items with points by index up to the shorter list; items beyond the point count
        /// are neither positioned nor kept. Only the kept items are returned by RecycleItems.
        /// </summary>
        public void Reset(List<Item> decorations, List<Item> bumps)
        {
            NextTrigger.Reset();
            LeaveTrigger.Reset();

            gameObject.SetActive(true);
            _decorations = new List<Item>();
            for (int i = 0; i < RandomPoints.Count && i < decorations.Count; i++)
            {
                decorations[i].transform.position = RandomPoints[i].position;
                decorations[i].transform.eulerAngles = RandomPoints[i].eulerAngles;
                _decorations.Add(decorations[i]);
            }

            _bumps = new List<Item>();
            for (int i = 0; i < BumpPoints.Count && i < bumps.Count; i++)
            {
                bumps[i].transform.position = BumpPoints[i].position;
                bumps[i].transform.eulerAngles = BumpPoints[i].eulerAngles;
                _bumps.Add(bumps[i]);
            }
        }

        /// <summary>
        /// Deactivates every child of each decoration and bump point.
        /// </summary>
        public void HideRandomPointChildren()
        {
            foreach (Transform t in RandomPoints)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    t.GetChild(i).gameObject.SetActive(false);
                }
            }
            foreach (Transform t in BumpPoints)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    t.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        public void RecycleItems()
        {
            // The lists are null until the first Reset; clearing them after recycling keeps a
            // second call from recycling the same items again.
            if (_decorations != null)
            {
                for (int i = 0; i < _decorations.Count; i++)
                {
                    _decorations[i].RecycleAfter(1f);
                }
                _decorations.Clear();
            }
            if (_bumps != null)
            {
                for (int i = 0; i < _bumps.Count; i++)
                {
                    _bumps[i].RecycleAfter(1f);
                }
                _bumps.Clear();
            }
        }
    }
}
