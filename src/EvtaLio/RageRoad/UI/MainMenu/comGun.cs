/*
 * Button class for the MainMenu comGun item. After base XML construction it caches a red-point
 * controller and five children read from positions 0 to 4: two background images, an icon loader,
 * a red-point image and a centre graph.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class comGun : GButton
	{
		public Controller ctlRedPoint;
		public GImage bgNormal;
		public GImage bgSelected;
		public GLoader loaderIcon;
		public GImage redPoint;
		public GGraph gCenter;
		public const string URL = "ui://8aezsdjgcbh7h";

		public static comGun CreateInstance()
		{
			return (comGun)UIPackage.CreateObject("MainMenu", "comGun");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctlRedPoint = GetControllerAt(1);
			bgNormal = (GImage)GetChildAt(0);
			bgSelected = (GImage)GetChildAt(1);
			loaderIcon = (GLoader)GetChildAt(2);
			redPoint = (GImage)GetChildAt(3);
			gCenter = (GGraph)GetChildAt(4);
		}
	}
}
