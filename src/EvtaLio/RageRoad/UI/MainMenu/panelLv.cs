/*
 * Component class for the MainMenu panelLv panel. After the base parses its XML, it caches the
 * current and next chapter loaders and the stage list at child positions 0 to 2.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class panelLv : GComponent
	{
		public GLoader chapterNow;
		public GLoader chapterNext;
		public GList listStage;
		public const string URL = "ui://8aezsdjgwvbfe";

		public static panelLv CreateInstance()
		{
			return (panelLv)UIPackage.CreateObject("MainMenu", "panelLv");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			chapterNow = (GLoader)GetChildAt(0);
			chapterNext = (GLoader)GetChildAt(1);
			listStage = (GList)GetChildAt(2);
		}
	}
}
