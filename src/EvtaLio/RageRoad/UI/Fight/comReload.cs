/*
 * Component class for the Fight comReload item, binding a text child and a show transition by
 * position. Its field names match comHeadShoot's, but its URL and package item differ.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comReload : GComponent
	{
		public GTextField headShoot ;
		public Transition animShow ;
		public const string URL = "ui://80kactwz80r0f";

		public static comReload CreateInstance()
		{
			return (comReload)UIPackage.CreateObject("Fight", "comReload");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			headShoot = (GTextField)GetChildAt(0);
			animShow = GetTransitionAt(0);
		}
	}
}
