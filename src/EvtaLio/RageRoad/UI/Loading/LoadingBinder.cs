/*
 * Registers LoadingFrame with UIObjectFactory, so the Loading package creates that item as this
 * class.
 */
using FairyGUI;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad.UI.Loading
{
    public class LoadingBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(LoadingFrame.URL, typeof(LoadingFrame));
        }
    }
}
