/*
 * Button class for the Common btnAvatarPart item. After XML construction it caches two controllers
 * and a nested button found at child position 3.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class btnAvatarPart : GButton
	{
		public Controller ctlState ;
		public Controller ctlRedPoint ;
		public GButton btnAd ;
		public const string URL = "ui://x64j96h5s6tq4q";

		public static btnAvatarPart CreateInstance()
		{
			return (btnAvatarPart)UIPackage.CreateObject("Common", "btnAvatarPart");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(1);
			ctlRedPoint = GetControllerAt(2);
			// This cast throws if the child at position 3 is not a button.
			btnAd = (GButton)GetChildAt(3);
		}
	}
}
