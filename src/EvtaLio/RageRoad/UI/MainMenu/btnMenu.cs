/*
 * Button class for the MainMenu btnMenu item; it caches its tip controller and the red-count text
 * at child position 4 once the base has parsed its XML.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class btnMenu : GButton
	{
		public Controller ctlTip;
		public GTextField textRedCount;
		public const string URL = "ui://8aezsdjgwvbfc";

		public static btnMenu CreateInstance()
		{
			return (btnMenu)UIPackage.CreateObject("MainMenu", "btnMenu");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctlTip = GetControllerAt(0);
			textRedCount = (GTextField)GetChildAt(4);
		}
	}
}
