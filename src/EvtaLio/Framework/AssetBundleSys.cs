/*
 * Loads asset bundles from StreamingAssets, keeping each one by its path so it is loaded once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class AssetBundleSys : BaseSystem
    {
        public static AssetBundleSys Instance;

        private Dictionary<string, AssetBundle> _bundles;

        public override void Init()
        {
            Instance = this;
            _bundles = new Dictionary<string, AssetBundle>();
        }

        public AssetBundle LoadAssetBundleInStreaming(string path)
        {
            if (!_bundles.ContainsKey(path))
            {
                _bundles.Add(path, AssetBundle.LoadFromFile(path));
            }

            return _bundles[path];
        }
    }
}
