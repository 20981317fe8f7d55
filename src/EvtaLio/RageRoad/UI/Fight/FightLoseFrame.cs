/*
 * Component class for the Fight package's FightLoseFrame screen. It caches its type and AB
 * controllers, level texts, action buttons, icon loader and shake transition after the base has
 * built it from XML.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class FightLoseFrame : GComponent
	{
		public Controller ctlType ;
		public Controller ctlABType ;
		public GGraph bg ;
		public GTextField textLv ;
		public GTextField textCompleted ;
		public GButton btnSkip ;
		public GButton btnRestart ;
		public GButton btnRevive ;
		public GButton btnTrial ;
		public GLoader icon ;
		public GButton btnBack ;
		public Transition AnimShake ;
		public const string URL = "ui://80kactwziv3e1";

		public static FightLoseFrame CreateInstance()
		{
			return (FightLoseFrame)UIPackage.CreateObject("Fight", "FightLoseFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlType = GetControllerAt(0);
			ctlABType = GetControllerAt(1);
			// Controller 0 and child 0 come from separate lists, so they are unrelated objects.
			bg = (GGraph)GetChildAt(0);
			textLv = (GTextField)GetChildAt(1);
			textCompleted = (GTextField)GetChildAt(2);
			// Positions are tied to the layout order; a mismatched type at any index throws
			// InvalidCastException here.
			btnSkip = (GButton)GetChildAt(4);
			btnRestart = (GButton)GetChildAt(5);
			btnRevive = (GButton)GetChildAt(6);
			btnTrial = (GButton)GetChildAt(7);
			icon = (GLoader)GetChildAt(9);
			btnBack = (GButton)GetChildAt(10);
			AnimShake = GetTransitionAt(0);
		}
	}
}
