/*
 * Registers each Common package component class with FairyGUI's UIObjectFactory under its URL
 * constant, so UIPackage.CreateObject builds these subclasses and runs their field binding.
 * BindAll must run before any of these items is created.
 */
using FairyGUI;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad.UI.Common
{
	public class CommonBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(btnAvatar.URL, typeof(btnAvatar));
			UIObjectFactory.SetPackageItemExtension(btnAvatarPart.URL, typeof(btnAvatarPart));
			UIObjectFactory.SetPackageItemExtension(btnShop.URL, typeof(btnShop));
			UIObjectFactory.SetPackageItemExtension(btnBoxReward.URL, typeof(btnBoxReward));
			UIObjectFactory.SetPackageItemExtension(btnAvatarBox.URL, typeof(btnAvatarBox));
			UIObjectFactory.SetPackageItemExtension(panelOptions.URL, typeof(panelOptions));
		}
	}
}
