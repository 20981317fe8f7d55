/*
 * Button class for the Common btnBoxReward item; after the base parses its XML, ConstructFromXML
 * caches the controller at position 1.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class btnBoxReward : GButton
	{
		public Controller ctlType ;
		public const string URL = "ui://x64j96h5s6tq4u";

		public static btnBoxReward CreateInstance()
		{
			return (btnBoxReward)UIPackage.CreateObject("Common", "btnBoxReward");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlType = GetControllerAt(1);
		}
	}
}
