/*
 * Shared game-wide settings: resource folder paths used when loading prefabs and textures, a debug
 * flag, the shop gun count, ricochet names, and a lazily built physics layer mask.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class GameConstants
    {
        public static bool IsDebug = false;

        /// <summary>
        /// DecorationPath and BumpPath point to the same folder; Stage prepends them to names taken
        /// from ChapterTableData.
        /// </summary>
        public const string DecorationPath = "Prefabs/Items/";
        public const string BumpPath = "Prefabs/Items/";

        public const string CarPath = "Prefabs/Cars/";
        public const string ActorPath = "Prefabs/Actors/";
        public const string BulletPath = "Prefabs/Bullets/";
        public const string GunPath = "Prefabs/Guns/";

        public const string PlayerCarPath = "Prefabs/Cars/PlayerCar";
        public const string PlayerPath = "Prefabs/Actors/Hero";

        public const string PathCreatorPath = "Prefabs/Items/PathCreator";

        public const string CarBoomEffect = "Prefabs/Effects/eff_bomb_small_02";
        public const string CarBeHitEffect = "Prefabs/Effects/HitEffect_A";

        public const string EnemyHelmetPath = "Prefabs/EnemyHelmets/";

        public const string AvatarTexPath = "Tex/Avatar/";
        public const string AvatarTexNone = "Tex/Avatar/shop_question";

        public const string GunTexPath = "Tex/Guns/";

        public const string AvatarPath = "Prefabs/Avatar/";

        public const string FiveStarPath = "FiveStarRate/FiveStarCanvas";

        static int _rayMask;
        /// <summary>
        /// Built on first read from six layers (enemies, enemy cars, ground, wheels, enemy missiles
        /// and enemy planes) through LayerMask.GetMask, then cached in _rayMask. Zero doubles as
        /// the not-yet-built marker, so a mask that came out as 0 would be rebuilt on every read.
        /// </summary>
        public static int RayMask
        {
            get
            {
                if (_rayMask == 0)
                {
                    List<string> layers = new List<string>();
                    layers.Add(Layers.Enemy.ToString());
                    layers.Add(Layers.EnemyCar.ToString());
                    layers.Add(Layers.Ground.ToString());
                    layers.Add(Layers.Wheel.ToString());
                    layers.Add(Layers.EnemyMissile.ToString());
                    layers.Add(Layers.EnemyPlane.ToString());
                    _rayMask = LayerMask.GetMask(layers.ToArray());
                }
                return _rayMask;
            }
        }

        public const int GunShopCount = 3;

        /// <summary>
        /// A fixed set of three names, held in a mutable static array.
        /// </summary>
        public static string[] RicoShots = new string[] { "ricoshet_01", "ricoshet_02", "ricoshet_03" };
    }
}
