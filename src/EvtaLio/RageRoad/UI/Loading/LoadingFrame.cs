/*
 * Component class for the Loading package's LoadingFrame. Once the base has built it from XML, it
 * caches a background graph, a background loader and a tips text by position.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Loading
{
	public class LoadingFrame : GComponent
	{

		public GGraph bg ;
		public GLoader loaderBg ;
		public GTextField textTips ;
		public const string URL = "ui://891zgavziv3e0";

		public static LoadingFrame CreateInstance()
		{
			return (LoadingFrame)UIPackage.CreateObject("Loading", "LoadingFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GGraph)GetChildAt(0);
			loaderBg = (GLoader)GetChildAt(1);
			textTips = (GTextField)GetChildAt(2);
		}
	}
}
