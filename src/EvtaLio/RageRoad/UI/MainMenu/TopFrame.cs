/*
 * Component class for the MainMenu TopFrame bar. After base construction it binds a screen
 * controller, an fps controller, the gold and diamond widgets and an fps text.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class TopFrame : GComponent
	{
		public Controller screenState;
		public Controller ctlFps;
		public comGold gold;
		public comDiamond diamond;
		public GTextField numFps;
		public const string URL = "ui://8aezsdjgfzj94";

		public static TopFrame CreateInstance()
		{
			return (TopFrame)UIPackage.CreateObject("MainMenu", "TopFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			screenState = GetControllerAt(0);
			ctlFps = GetControllerAt(1);
			// These casts need comGold and comDiamond registered with UIObjectFactory before this
			// frame is created.
			gold = (comGold)GetChildAt(0);
			diamond = (comDiamond)GetChildAt(1);
			numFps = (GTextField)GetChildAt(3);
		}
	}
}
