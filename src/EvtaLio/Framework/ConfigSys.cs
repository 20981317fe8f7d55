/*
 * Reads json configs from StreamingAssets/<folder>/<file> into their classes with LitJson.
 */
using System.IO;
using LitJson;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class ConfigSys : BaseSystem
    {
        public static ConfigSys Instance;

        public override void Init()
        {
            Instance = this;
        }

        /// <summary>
        /// Reads the whole file at once and maps it onto T; a missing file makes File.ReadAllText
        /// throw instead of giving a default.
        /// </summary>
        public T InitJsonConfig<T>(string folder, string fileName)
        {
            // Joins streamingAssetsPath, folder and fileName with the platform separator.
            string path = Path.Combine(Application.streamingAssetsPath, folder, fileName);
            return JsonMapper.ToObject<T>(File.ReadAllText(path));
        }
    }
}
