/*
 * Button class for the Common btnShop item. It caches its state controller and the shake
 * transition at position 0 once the base has parsed its XML.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Common
{
	public class btnShop : GButton
	{
		public Controller ctlState ;
		public Transition AnimShake;
		public const string URL = "ui://x64j96h5s6tq4s";

		public static btnShop CreateInstance()
		{
			return (btnShop)UIPackage.CreateObject("Common", "btnShop");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(1);
			AnimShake = GetTransitionAt(0);
		}
	}
}
