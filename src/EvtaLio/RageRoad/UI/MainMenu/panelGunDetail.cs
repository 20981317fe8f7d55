/*
 * Component class for the MainMenu panelGunDetail panel. After base XML construction it binds a
 * title, three comProperty children, an icon loader, a centre graph and a flash transition.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
	public class panelGunDetail : GComponent
	{
		public GTextField title;
		public comProperty propAmmo;
		public comProperty propReload;
		public comProperty propPower;
		public GLoader loaderIcon;
		public GGraph gCenter;
		public Transition animFlash;
		public const string URL = "ui://8aezsdjgcbh7j";

		public static panelGunDetail CreateInstance()
		{
			return (panelGunDetail)UIPackage.CreateObject("MainMenu", "panelGunDetail");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			title = (GTextField)GetChildAt(0);
			// These casts need comProperty registered with UIObjectFactory before the panel is
			// created; otherwise they throw InvalidCastException.
			propAmmo = (comProperty)GetChildAt(1);
			propReload = (comProperty)GetChildAt(2);
			propPower = (comProperty)GetChildAt(3);
			loaderIcon = (GLoader)GetChildAt(6);
			gCenter = (GGraph)GetChildAt(7);
			animFlash = GetTransitionAt(0);
		}
	}
}
