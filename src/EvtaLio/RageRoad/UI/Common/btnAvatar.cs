/*
 * Button class for the Common btnAvatar item; after the base builds it from XML, it caches its
 * state controller and count text.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class btnAvatar : GButton
	{
		public Controller ctlState ;
		public GTextField textCount ;
		public const string URL = "ui://x64j96h5s6tq4p";

		public static btnAvatar CreateInstance()
		{
			return (btnAvatar)UIPackage.CreateObject("Common", "btnAvatar");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(1);
			// Children are fetched by position, so this cast throws if the layout order changes.
			textCount = (GTextField)GetChildAt(4);
		}
	}
}
