/*
 * Component class for the Fight comBulletLabel item; it only caches its state controller at
 * position 0 after the base has built it from XML.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comBulletLabel : GComponent
	{
		public Controller ctlState ;
		public const string URL = "ui://80kactwzfzj98";

		public static comBulletLabel CreateInstance()
		{
			return (comBulletLabel)UIPackage.CreateObject("Fight", "comBulletLabel");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(0);
		}
	}
}
