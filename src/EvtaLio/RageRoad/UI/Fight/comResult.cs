/*
 * Component class for the Fight comResult item; it caches the killed and gold text fields at child
 * positions 2 and 3 after the base parses its XML.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comResult : GComponent
	{
		public GTextField numKilled ;
		public GTextField numGold ;
		public const string URL = "ui://80kactwzuv0ad";

		public static comResult CreateInstance()
		{
			return (comResult)UIPackage.CreateObject("Fight", "comResult");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			numKilled = (GTextField)GetChildAt(2);
			numGold = (GTextField)GetChildAt(3);
		}
	}
}
