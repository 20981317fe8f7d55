/*
 * Component class for the Fight comHeadShoot item. It binds the text child at position 0 and the
 * show transition at position 0, which come from separate indexed lists.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comHeadShoot : GComponent
	{
		public GTextField headShoot ;
		public Transition animShow ;
		public const string URL = "ui://80kactwzrlxs9";

		public static comHeadShoot CreateInstance()
		{
			return (comHeadShoot)UIPackage.CreateObject("Fight", "comHeadShoot");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			headShoot = (GTextField)GetChildAt(0);
			animShow = GetTransitionAt(0);
		}
	}
}
