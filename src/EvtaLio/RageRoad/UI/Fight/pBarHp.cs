/*
 * Progress bar class for the Fight pBarHp item. It keeps the base bar behaviour and only caches
 * its background image at child position 0.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class pBarHp : GProgressBar
	{

		public GImage bg ;
		public const string URL = "ui://80kactwzi9f9h";

		public static pBarHp CreateInstance()
		{
			return (pBarHp)UIPackage.CreateObject("Fight", "pBarHp");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
		}
	}
}
