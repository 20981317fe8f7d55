/*
 * Button class for the Fight comTreasureBox item. CreateInstance builds it from the package, and
 * ConstructFromXML then caches the percent text found at child position 2.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comTreasureBox : GButton
	{
		public GTextField numPercent;
		public const string URL = "ui://80kactwzuv0ae";

		public static comTreasureBox CreateInstance()
		{
			return (comTreasureBox)UIPackage.CreateObject("Fight", "comTreasureBox");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			numPercent = (GTextField)GetChildAt(2);
		}
	}
}
