/*
 * Loads textures for FairyGUI loaders from Unity Resources, treating the loader url as the
 * resource path. It keeps one static cache shared by every loader, so each path found is loaded
 * from Resources once per run.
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
            // The first request for a url stores the texture that Resources.Load finds, and later
            // requests reuse it; a url with no texture is not stored and fails.
            if (!_res.ContainsKey(url))
            {
                Texture _tex = Resources.Load<Texture>(url);
                if (_tex != null)
                {
                    _res.Add(url, _tex);
                }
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
