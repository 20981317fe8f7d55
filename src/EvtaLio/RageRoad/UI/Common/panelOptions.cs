/*
 * Component class for the Common panelOptions settings panel. After the base builds it from XML,
 * it caches its controller, background, title and six buttons by position, so callers can wire
 * handlers.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class panelOptions : GComponent
	{
		public Controller ctlMail;
		public GImage bg ;
		public GButton btnClose ;
		public GTextField title ;
		public GButton btnMusic ;
		public GButton btnSound ;
		public GButton btnVibro ;
		public GButton btnAim ;
		public GButton btnMail;
		public const string URL = "ui://x64j96h5wvbfg";

		public static panelOptions CreateInstance()
		{
			return (panelOptions)UIPackage.CreateObject("Common", "panelOptions");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers and children are separate indexed lists, so controller 0 and child 0 are
			// different objects.
			ctlMail = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
			// Positions 0 to 7 must follow the child order in the package layout; a reorder binds
			// the wrong object or makes a cast throw.
			btnClose = (GButton)GetChildAt(1);
			title = (GTextField)GetChildAt(2);
			btnMusic = (GButton)GetChildAt(3);
			btnSound = (GButton)GetChildAt(4);
			btnVibro = (GButton)GetChildAt(5);
			btnAim = (GButton)GetChildAt(6);
			btnMail = (GButton)GetChildAt(7);
		}
	}
}
