/*
 * Component class for the Fight package's FightFrame screen. After base XML construction it caches
 * two controllers, its text, list, loader, image and button children, and a tap-tip transition,
 * all by position.
 */
using FairyGUI;
using UnityEngine;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class FightFrame : GComponent
	{
		public Controller screenState ;
		public Controller ctlTeachState ;
		public GImage bgTap ;
		public GTextField textTap ;
		public GTextField textLevel ;
		public GList listEnemy ;
		public GComponent panelTips ;
		public comBullets bullets ;
		public GLoader posReload ;
		public GLoader posCenter ;
		public GLoader SwipeObject ;
		public GImage aim ;
		public GButton btnFire ;
		public GButton btnPause ;
		public Transition AnimTapTip ;
		public const string URL = "ui://80kactwziv3e0";

		public static FightFrame CreateInstance()
		{
			return (FightFrame)UIPackage.CreateObject("Fight", "FightFrame");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			screenState = GetControllerAt(0);
			ctlTeachState = GetControllerAt(1);
			// Child indices follow the layout's display order; any reorder in the package shifts
			// which object each field receives.
			bgTap = (GImage)GetChildAt(0);
			textTap = (GTextField)GetChildAt(1);
			textLevel = (GTextField)GetChildAt(2);
			listEnemy = (GList)GetChildAt(3);
			panelTips = (GComponent)GetChildAt(4);
			// The cast to comBullets only succeeds if FightBinder.BindAll registered that class
			// before this frame was created; otherwise the child is a plain component and this
			// throws InvalidCastException.
			bullets = (comBullets)GetChildAt(8);
			posReload = (GLoader)GetChildAt(9);
			posCenter = (GLoader)GetChildAt(10);
			SwipeObject = (GLoader)GetChildAt(11);
			aim = (GImage)GetChildAt(12);
			btnFire = (GButton)GetChildAt(13);
			btnPause = (GButton)GetChildAt(14);
			AnimTapTip = GetTransitionAt(0);
		}
	}
}
