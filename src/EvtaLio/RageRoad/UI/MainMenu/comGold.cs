/*
 * Component class for the MainMenu comGold widget, caching the text at child position 2; TopFrame
 * holds an instance in its gold field.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class comGold : GComponent
	{
		public GTextField numGold;
		public const string URL = "ui://8aezsdjgfzj97";

		public static comGold CreateInstance()
		{
			return (comGold)UIPackage.CreateObject("MainMenu", "comGold");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			numGold = (GTextField)GetChildAt(2);
		}
	}
}
