/*
 * Component class for the MainMenu comDiamond widget. It caches the text at child position 2 in a
 * field named numGold; TopFrame reaches it through its diamond field.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class comDiamond : GComponent
	{
		public GTextField numGold;
		public const string URL = "ui://8aezsdjgfzj98";

		public static comDiamond CreateInstance()
		{
			return (comDiamond)UIPackage.CreateObject("MainMenu", "comDiamond");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			numGold = (GTextField)GetChildAt(2);
		}
	}
}
