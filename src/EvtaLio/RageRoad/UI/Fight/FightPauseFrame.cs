/*
 * Component class for the Fight package's FightPauseFrame. Once the base has parsed its XML, it
 * caches a debug controller, a background, an options panel, and home, resume and GM buttons.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class FightPauseFrame : GComponent
	{
		public Controller ctlDebug ;
		public GGraph bg ;
		public GComponent panelOptions ;
		public GButton btnHome ;
		public GButton btnResume ;
		public GButton btnGM ;
		public const string URL = "ui://80kactwziv3e3";

		public static FightPauseFrame CreateInstance()
		{
			return (FightPauseFrame)UIPackage.CreateObject("Fight", "FightPauseFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlDebug = GetControllerAt(0);
			bg = (GGraph)GetChildAt(0);
			// Typed as a plain GComponent, so this cast works whether or not the child is built as
			// the Common panelOptions class.
			panelOptions = (GComponent)GetChildAt(1);
			btnHome = (GButton)GetChildAt(2);
			btnResume = (GButton)GetChildAt(3);
			btnGM = (GButton)GetChildAt(4);
		}
	}
}
