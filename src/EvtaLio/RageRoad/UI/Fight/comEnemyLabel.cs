/*
 * Component class for the Fight comEnemyLabel item. It caches its state controller and entry
 * transition after XML construction, so callers can switch its state and play the transition.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comEnemyLabel : GComponent
	{
		public Controller ctlState ;
		public Transition animEntry ;
		public const string URL = "ui://80kactwzfzj95";

		public static comEnemyLabel CreateInstance()
		{
			return (comEnemyLabel)UIPackage.CreateObject("Fight", "comEnemyLabel");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(0);
			animEntry = GetTransitionAt(0);
		}
	}
}
