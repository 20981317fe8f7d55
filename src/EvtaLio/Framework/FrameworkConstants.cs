/*
 * Holds shared string constants for stage config locations, their file suffix, asset bundle names
 * and the asset bundle folder.
 */
using UnityEngine;

namespace EvtaLio.Framework
{
    public class FrameworkConstants
    {
        /// <summary>
        /// 配置存储类的路径
        /// </summary>
        public const string StageConfigPath = "Configs/StageConfig/";
        /// <summary>
        /// Json文件后缀
        /// </summary>
        public const string StageConfigTail = ".json";

        public const string FramePath = "frame_common_level";
        public const string CommonDragTail = "linear3";

        public const string AssetBundleMainfest = "AssetBundle";
        /// <summary>
        /// Built when the class is first used, because streamingAssetsPath is only known at run
        /// time; as a plain static it can be reassigned.
        /// </summary>
        public static string AssetBundlePath = Application.streamingAssetsPath 
            + "/" + AssetBundleMainfest + "/";//android 路径要特殊处理
    }
}
