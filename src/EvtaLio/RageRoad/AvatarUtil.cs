/*
 * Helpers for swapping skinned mesh parts on a character. FindNameAllChild searches a transform
 * and all of its descendants for a name. Replace hides the original renderer and clones the new
 * part under the character root. It then remaps the clone's bone list by name onto the character's
 * skeleton, so the cloned mesh deforms with the bones that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public static class AvatarUtil
    {

        public static Transform FindNameAllChild(this Transform trans, string name)
        {
            // The array includes trans itself and skips inactive objects, and with duplicate names
            // the first match found wins.
            Transform[] trans_child = trans.GetComponentsInChildren<Transform>();

            foreach (Transform child in trans_child)
            {
                if (child.gameObject.name == name)
                {
                    return child;
                }
            }

            return null;
        }

        public static SkinnedMeshRenderer Replace(Transform root, SkinnedMeshRenderer OriginSMRenderer, SkinnedMeshRenderer TargetSMRenderer)
        {
            OriginSMRenderer.gameObject.SetActive(false);
            GameObject tmp = GameObject.Instantiate(TargetSMRenderer.gameObject);
            tmp.transform.parent = root.transform;
            tmp.layer = OriginSMRenderer.gameObject.layer;
		
            // Setting the parent keeps the clone's world position, so the source part's local
            // offsets are copied back afterwards.
            tmp.transform.localPosition = TargetSMRenderer.transform.localPosition;
            tmp.transform.localRotation = TargetSMRenderer.transform.localRotation;
            tmp.transform.localScale = TargetSMRenderer.transform.localScale;

            List<Transform> tbones = new List<Transform>();

            foreach (Transform i in TargetSMRenderer.bones)
            {
                // Entries must keep the same order as TargetSMRenderer.bones because mesh weights
                // index into that array; a missing bone still adds null, which keeps the count
                // equal.
                Transform _tbone = root.FindNameAllChild(i.name);
                if (_tbone ==  null)
                {
                    Debug.LogError("bone not found : " + i.name);
                }
                tbones.Add(_tbone);
            }
            Transform trootBone = root.FindNameAllChild(TargetSMRenderer.rootBone.name);

            SkinnedMeshRenderer smr = tmp.GetComponent<SkinnedMeshRenderer>();
            smr.bones = tbones.ToArray();
            smr.rootBone = trootBone;				
            return smr;
        }
    }
}
