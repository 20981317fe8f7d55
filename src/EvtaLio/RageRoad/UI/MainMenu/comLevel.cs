/*
 * Component class for the MainMenu comLevel item; after the base builds it from XML, it binds only
 * its type and state controllers, at positions 0 and 1.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class comLevel : GComponent
	{
		public Controller ctlType;
		public Controller ctlState;
		public const string URL = "ui://8aezsdjgwvbfd";

		public static comLevel CreateInstance()
		{
			return (comLevel)UIPackage.CreateObject("MainMenu", "comLevel");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctlType = GetControllerAt(0);
			ctlState = GetControllerAt(1);
		}
	}
}
