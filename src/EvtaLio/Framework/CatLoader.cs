/*
 * Loads textures for FairyGUI loaders from Unity Resources, treating the loader url as the
 * resource path. It keeps one static cache shared by every loader, so each path is loaded from
 * Resources at most once per run.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class CatLoader : GLoader
    {
        static Dictionary<string, Texture> _res = new Dictionary<string, Texture>();

        protected override void LoadExternal()
        {
            // The first request for a url stores whatever Resources.Load returns, and later
            // requests reuse that stored texture.
            if (!_res.ContainsKey(url))
            {
                _res.Add(url, Resources.Load<Texture>(url));
            }

            if (_res.ContainsKey(url))
            {
                onExternalLoadSuccess(new NTexture(_res[url]));
            }
            else
            {
                onExternalLoadFailed();
            }
        }

        /// <summary>
        /// Cached textures are shared by all loaders, so nothing is released when one loader lets
        /// go of its texture.
        /// </summary>
        protected override void FreeExternal(NTexture texture)
        {
        }
    }
}
