/*
 * Static helpers that read config tables and apply game rules. Constant and text lookups log any
 * exception and fall back to 0 or an empty string, while the avatar helpers index tables directly.
 * SetAvatar swaps the skinned mesh on a Hero for each part whose id differs from the saved one,
 * loading the part model from Resources. Other helpers compare gun prices, pick a reload scale
 * from a loss count, find a chapter by stage range and test camera visibility.
 */
using EvtaLio.Framework;
using System;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class GameUtil
    {
        /// <summary>
        /// 获得常量值
        /// </summary>
        public static float GetConstantVal(ConstantId id)
        {
            try
            {
                // Any exception from the lookup or the cast is logged and 0 is returned, so a
                // missing constant reads as zero.
                return (float)ConstantTableData.Dic[(int)id].Value;
            }
            catch (Exception e)
            {
                Debug.LogError("GetConstantVal Error : " + e.ToString());
                return 0;
            }
        }
        /// <summary>
        /// 获得常量值
        /// </summary>
        public static int GetConstantInt(ConstantId id)
        {
            // Floors rather than rounds: 2.9 gives 2, and -0.5 gives -1.
            return Mathf.FloorToInt(GetConstantVal(id));
        }
        /// <summary>
        /// 获得文字
        /// </summary>
        public static string GetText(int id)
        {
            try
            {
                return TextTableData.Dic[id].Value;
            }
            catch (Exception e)
            {
                Debug.LogError("GetText Error : " + e.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Any type other than Head or Cloth falls through to the trousers table.
        /// </summary>
        public static IAvatarPart[] GetAvatarDataArr(AvatarType aType)
        {
            switch (aType)
            {
                case AvatarType.Head:
                    return AvatarHeadTableData.Arr.ToArray();
                case AvatarType.Cloth:
                    return AvatarClothTableData.Arr.ToArray();
                default:
                    return AvatarTrousersTableData.Arr.ToArray();
            }
        }
        public static IAvatarPart GetAvatarData(AvatarType aType ,int id)
        {
            switch (aType)
            {
                case AvatarType.Head:
                    return AvatarHeadTableData.Dic[id];
                case AvatarType.Cloth:
                    return AvatarClothTableData.Dic[id];
                default:
                    return AvatarTrousersTableData.Dic[id];
            }
        }

        public static void SetAvatar(Hero hero ,AvatarData avatarData)
        {
            CheckAvatar(hero, AvatarType.Head, avatarData);
            CheckAvatar(hero, AvatarType.Cloth, avatarData);
            CheckAvatar(hero, AvatarType.Trousers, avatarData);
        }

        private static void CheckAvatar(Hero hero,AvatarType aType, AvatarData avatarData)
        {
            int id = avatarData.NowAvatarIds[aType.ToString()];
            // Skips the mesh swap when the hero already wears this id.
            if (!hero.IsAvatarId(aType, id))
            {
                IAvatarPart avatarPart = GetAvatarData(aType, id);
                // The bone root comes from the part's own Type field, while the original renderer
                // comes from aType.
                Transform root = hero.GetAvatarRoot(avatarPart.Type);
                SkinnedMeshRenderer OriginSMRenderer = hero.GetAvatarSMR(aType);
                SkinnedMeshRenderer smRenderer =  ReplaceAvatar(root, OriginSMRenderer, avatarPart);
                hero.SetAvatarId(aType, id, smRenderer);
            }
        }

        private static SkinnedMeshRenderer ReplaceAvatar(Transform root, SkinnedMeshRenderer OriginSMRenderer, IAvatarPart avatarData)
        {
            string path = "Prefabs/Avatar/" + avatarData.Model;
            string boneName = avatarData.Part;

            GameObject src = Resources.Load<GameObject>(path);
            // Takes the SkinnedMeshRenderer from the child named by the part's Part field inside
            // the loaded prefab.
            Transform target = AvatarUtil.FindNameAllChild(src.transform, boneName);
            SkinnedMeshRenderer newSMRenderer = target.GetComponent<SkinnedMeshRenderer>();

            return AvatarUtil.Replace(root, OriginSMRenderer, newSMRenderer);
        }

        public static bool IsBetterGun(PlayerGunTableData gunData)
        {
            int nowGunId = RecordMgr.Instance.GunData.NowGunId;
            int nowGunPrice = PlayerGunTableData.Dic[nowGunId].Price;

            // Strictly greater, so an equal price counts as not better.
            return gunData.Price > nowGunPrice;
        }

        public static float GetGunReloadScale(int losedCount)
        {
            // Zero losses return 1, and one or two losses read their own constants. Three or more
            // losses, and any negative count, use the third constant.
            switch (losedCount)
            {
                case 0:
                    return 1;
                case 1:
                    return GetConstantVal(ConstantId.LosdCount1ReloadScale);
                case 2:
                    return GetConstantVal(ConstantId.LosdCount2ReloadScale);
                default:
                    return GetConstantVal(ConstantId.LosdCount3ReloadScale);
            }
        }

        public static ChapterTableData FindChapterData(int stageId)
        {
            foreach (var item in ChapterTableData.Arr)
            {
                // Both ends are inclusive and the first match in table order wins. A chapter with
                // StagesFrom 1 and StagesTo 10 matches stage 10, and null is returned when no
                // range fits.
                if (item.StagesFrom <= stageId && item.StagesTo >= stageId)
                {
                    return item;
                }
            }

            return null;
        }

        public static bool IsPosInCamera(Vector3 worldPos ,Camera cam)
        {
            Vector3 pos = cam.WorldToViewportPoint(worldPos);

            // Viewport x and y run from 0 to 1 across the view, and z is positive in front of the
            // camera. A point exactly on an edge counts as outside.
            return pos.z > 0 && pos.x > 0 && pos.x < 1 && pos.y > 0 && pos.y < 1;
        }
    }
}
