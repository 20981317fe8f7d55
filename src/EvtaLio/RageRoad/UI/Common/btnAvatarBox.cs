/*
 * Button class for the Common btnAvatarBox item. CreateInstance builds it through the package, and
 * ConstructFromXML then caches its type controller and shake transition.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class btnAvatarBox : GButton
	{
		public Controller ctlType ;
		public Transition AnimShake ;
		public const string URL = "ui://x64j96h5s6tq4y";

		public static btnAvatarBox CreateInstance()
		{
			return (btnAvatarBox)UIPackage.CreateObject("Common", "btnAvatarBox");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlType = GetControllerAt(1);
			AnimShake = GetTransitionAt(0);
		}
	}
}
