/*
 * Button class for the MainMenu comProperty item; it caches the value controller at position 0,
 * and panelGunDetail holds three of these.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class comProperty : GButton
	{
		public Controller ctlVal;
		public const string URL = "ui://8aezsdjgcbh7i";

		public static comProperty CreateInstance()
		{
			return (comProperty)UIPackage.CreateObject("MainMenu", "comProperty");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctlVal = GetControllerAt(0);
		}
	}
}
