/*
 * Registers each Fight package component class listed here with FairyGUI's UIObjectFactory, keyed
 * by the URL constant each class declares. Objects created from those items are then built as
 * these subclasses with their fields bound. BindAll must run before any of them is created,
 * including ones nested inside a frame, such as comBullets in FightFrame and comResult in
 * FightWinFrame, whose casts rely on it.
 */
using FairyGUI;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad.UI.Fight
{
	public class FightBinder
	{
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(comReload.URL, typeof(comReload));
			UIObjectFactory.SetPackageItemExtension(comEnemyLabel.URL, typeof(comEnemyLabel));
			UIObjectFactory.SetPackageItemExtension(comBullets.URL, typeof(comBullets));
			UIObjectFactory.SetPackageItemExtension(comBulletLabel.URL, typeof(comBulletLabel));
			UIObjectFactory.SetPackageItemExtension(pBarHp.URL, typeof(pBarHp));
			UIObjectFactory.SetPackageItemExtension(FightFrame.URL, typeof(FightFrame));
			UIObjectFactory.SetPackageItemExtension(FightLoseFrame.URL, typeof(FightLoseFrame));
			UIObjectFactory.SetPackageItemExtension(FightWinFrame.URL, typeof(FightWinFrame));
			UIObjectFactory.SetPackageItemExtension(FightPauseFrame.URL, typeof(FightPauseFrame));
			UIObjectFactory.SetPackageItemExtension(comHeadShoot.URL, typeof(comHeadShoot));
			UIObjectFactory.SetPackageItemExtension(comResult.URL, typeof(comResult));
		}
	}
}
