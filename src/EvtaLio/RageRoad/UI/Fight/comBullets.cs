/*
 * Component class for the Fight comBullets item. It caches its background image and the list at
 * child position 1; FightFrame reaches it through its bullets field.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class comBullets : GComponent
	{
		public GImage bg ;
		public GList listBullets ;
		public const string URL = "ui://80kactwzfzj96";

		public static comBullets CreateInstance()
		{
			return (comBullets)UIPackage.CreateObject("Fight", "comBullets");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			listBullets = (GList)GetChildAt(1);
		}
	}
}
