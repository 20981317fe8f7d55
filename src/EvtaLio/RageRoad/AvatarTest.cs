/*
 * Replaces one skinned mesh on a character with a named part from a Resources prefab at startup,
 * so the part follows the character's own bones.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class AvatarTest : MonoBehaviour
    {
        public SkinnedMeshRenderer OriginSMRenderer;
        public string TargetPrefabPath;
        public string TargetPartName;
        
        void Start()
        {
            // The search runs over the loaded prefab asset itself, not over an instance of it.
            var TargetSMRenderer = AvatarUtil.FindNameAllChild(Resources.Load<GameObject>(TargetPrefabPath).transform, TargetPartName).GetComponent<SkinnedMeshRenderer>();
            AvatarUtil.Replace(OriginSMRenderer.transform.parent, OriginSMRenderer, TargetSMRenderer);
        }

        void Update()
        {
            
        }
    }
}
