/*
 * Lazily created singleton that loads one config table per call. Load<T> picks an asset bundle,
 * reads the text asset named after T, deserializes it with LitJson and calls SetData on the
 * result, so the table's static lookup is rebuilt.
 */
using EvtaLio.Framework;
using LitJson;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class ConfigDataMgr
    {
        static ConfigDataMgr _instance;
        public static ConfigDataMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigDataMgr();
                }
                return _instance;
            }
        }

        private ConfigDataMgr()
        {
        }

        public void Load<T>() where T : BaseTableData
        {
            // The bundle name depends on ABTestMgr's new-chapter-mode flag, so both bundles must
            // contain every table. For T = StageTableData, the asset read is
            // "StageTableData.json".
            string resName = ABTestMgr.Instance.IsOpenNewChapterMode() ? "configsb" : "configs";
            string resPath = FrameworkConstants.AssetBundlePath + resName;
            AssetBundle ab = AssetBundleSys.Instance.LoadAssetBundleInStreaming(resPath);
            string assetName = typeof(T).Name + ".json";
            TextAsset asset = ab.LoadAsset<TextAsset>(assetName);
            string data = asset.text;
            JsonMapper.ToObject<T>(data).SetData();
        }
    }
}
