/*
 * Component class for the Fight package's FightWinFrame result screen. After base XML construction
 * it binds two controllers, nine children and six transitions, all by position.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class FightWinFrame : GComponent
	{
		public Controller ctlState ;
		public Controller ctlABType ;
		public GGraph bg ;
		public GButton btnNext ;
		public GTextField textLv ;
		public GTextField textCompleted ;
		public comResult comResult ;
		public GProgressBar comBox ;
		public GButton btnLast ;
		public GButton btnMulti ;
		public GButton btnBack ;
		public Transition AnimFull ;
		public Transition AnimNextStart ;
		public Transition AnimNextEnd ;
		public Transition AnimShake ;
		public Transition AnimBoxOpen ;
		public Transition AnimBoxNormal ;
		public const string URL = "ui://80kactwziv3e2";

		public static FightWinFrame CreateInstance()
		{
			return (FightWinFrame)UIPackage.CreateObject("Fight", "FightWinFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctlState = GetControllerAt(0);
			ctlABType = GetControllerAt(1);
			bg = (GGraph)GetChildAt(0);
			btnNext = (GButton)GetChildAt(1);
			textLv = (GTextField)GetChildAt(2);
			textCompleted = (GTextField)GetChildAt(3);
			// Needs FightBinder.BindAll to have registered comResult first; otherwise the child is
			// a plain GComponent and this cast throws.
			comResult = (comResult)GetChildAt(4);
			// Bound as a general progress bar, so any GProgressBar subclass at this position is
			// accepted.
			comBox = (GProgressBar)GetChildAt(5);
			btnLast = (GButton)GetChildAt(6);
			btnMulti = (GButton)GetChildAt(7);
			btnBack = (GButton)GetChildAt(8);
			// Transitions are read in declared order 0 to 5; reordering them in the package swaps
			// which animation each field plays.
			AnimFull = GetTransitionAt(0);
			AnimNextStart = GetTransitionAt(1);
			AnimNextEnd = GetTransitionAt(2);
			AnimShake = GetTransitionAt(3);
			AnimBoxOpen = GetTransitionAt(4);
			AnimBoxNormal = GetTransitionAt(5);
		}
	}
}
