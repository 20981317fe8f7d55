/*
 * Covers the guns list and the gun shop. It checks what each shows for owned, new and unowned
 * guns, how a purchase or an ad reward changes GunData and its saved record, and when the hero's
 * gun is swapped. Fight-world tests check both the view hero (Hero.Gun.ResPath) and the logic hero
 * (logicHero.Gun), so both sides are seen to switch. GM events give the gold or guns a test needs.
 */
using System.Linq;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class GunTests
    {
        static GunData Guns => RecordMgr.Instance.GunData;

        /// <summary>
        /// Opens the shop through the GM panel and returns its list entries in display order.
        /// </summary>
        static btnShop[] OpenShop()
        {
            Game.Click(Game.OpenGm().btnGunShop);
            return Ui.Items<btnShop>(Game.View<GunShopFrame>().listGuns);
        }

        [Fact]
        public void GunsListShowsOwnedGunsAndItsBackButtonEquipsTheLastOneLookedAt()
        {
            var data = FightWorld.Build();
            Game.Send(InputEvent.ClickGuns);
            var f = Game.View<GunsFrame>();
            var items = Ui.Items<comGun>(f.listGuns);
            // Only gun 1 is owned at the start, so only its entry shows its icon and is touchable;
            // the other three show a question mark.
            Assert.Equal(new[] { "Tex/Guns/gun_01", "Tex/Avatar/shop_question", "Tex/Avatar/shop_question", "Tex/Avatar/shop_question" },
                items.Select(i => i.loaderIcon.url));
            Assert.Equal(new[] { true, false, false, false }, items.Select(i => i.touchable));
            Assert.Equal((0, "Pistol", 1), (f.listGuns.selectedIndex, f.panelDetail.title.text, f.panelDetail.propAmmo.ctlVal.selectedIndex));

            // GmClickGun grants every gun; the newly got guns go into NewGunIds, and their entries
            // show a red point.
            Game.Send(InputEvent.GmClickGun);
            Assert.Equal("Tex/Guns/gun_03", items[2].loaderIcon.url);
            Assert.Equal("show", items[2].ctlRedPoint.selectedPage);
            // Looking at a gun shows its stats and takes it out of NewGunIds, which hides its red
            // point.
            Game.Click(items[2]);
            Assert.Equal(("Rifle", 3, 3), (f.panelDetail.title.text, f.panelDetail.propReload.ctlVal.selectedIndex, f.panelDetail.propPower.ctlVal.selectedIndex));
            Assert.DoesNotContain(3, Guns.NewGunIds);
            Assert.Equal("hide", items[2].ctlRedPoint.selectedPage);

            // Back equips the last gun looked at, here gun 3, in the record and on both heroes.
            Game.Click(f.btnBack);
            Assert.Equal(3, Guns.NowGunId);
            Assert.Equal(("Prefabs/Guns/Rifle", 3), (data.Hero.Gun.ResPath, data.logicHero.Gun.Data.Id));
        }

        [Fact]
        public void GunShopSellsForGoldAndGivesTheFirstAdGunForAVideo()
        {
            var data = FightWorld.Build();
            Game.Send(InputEvent.GmClickCoin);
            var items = OpenShop();
            // With 100000 gold, the three places offer gun 2 for 300, gun 3 for an ad and gun 4
            // for 1500.
            Assert.Equal(new[] { "300", "800", "1500" }, items.Select(i => i.title));
            Assert.Equal(new[] { "unCollected", "ad", "unCollected" }, items.Select(i => i.ctlState.selectedPage));

            // A better gun than the one held is put in the hero's hands.
            Game.Click(items[2]);
            // 100000 − 1500 leaves 98500, and gun 4 is now held.
            Assert.Equal((98500, 4), (RecordMgr.Instance.GamerData.Golds, Guns.NowGunId));
            Assert.Equal(("Prefabs/Guns/MachineGun", 4), (data.Hero.Gun.ResPath, data.logicHero.Gun.Data.Id));
            Assert.Equal(("collected", false), (items[2].ctlState.selectedPage, items[2].touchable));
            // Gun 2 for 300 takes the gold to 98200. Gun 3 comes for a video, costs nothing and is
            // marked new, yet neither gun replaces gun 4 in hand.
            Game.Click(items[0]);
            string log = Game.Logged(() => Game.Click(items[1]));
            Assert.Equal(98200, RecordMgr.Instance.GamerData.Golds);
            // Guns are kept in the order they were got, and the saved JSON under
            // GunData.RecordLabel matches at once.
            Assert.Equal(new[] { 1, 4, 2, 3 }, Guns.GunIds);
            Assert.Contains("\"GunIds\":[1,4,2,3]", PlayerPrefs.GetString(GunData.RecordLabel));
            Assert.Contains(3, Guns.NewGunIds);
            Assert.Equal(4, Guns.NowGunId);
            Assert.Equal(("collected", false), (items[1].ctlState.selectedPage, items[1].touchable));
            // Getting the ad gun logs two TrackADS lines for the rewarded video.
            Assert.Contains("TrackADS: rewardedVideo, 1, 4, None", log);
            Assert.Contains("TrackADS: rewardedVideo, 2, 4, None", log);

            Game.Click(Game.View<GunShopFrame>().btnBack);
            Assert.Null(Game.View<GunShopFrame>());
            // With all four guns owned, the GM button no longer opens a shop.
            Game.Click(Game.OpenGm().btnGunShop);
            Assert.Null(Game.View<GunShopFrame>());
        }

        [Fact]
        public void BuyingNeedsMoreGoldThanThePriceElseTheShopFlashes()
        {
            FightWorld.Build();
            // Exactly the price is not enough: the not-enough animation plays and nothing is
            // bought.
            RecordMgr.Instance.GamerData.Golds = 300;
            var items = OpenShop();
            var f = Game.View<GunShopFrame>();

            Game.Click(items[0]);
            Assert.True(f.AnimNotEnough.playing);
            Assert.Equal(300, RecordMgr.Instance.GamerData.Golds);
            Assert.Equal(new[] { 1 }, Guns.GunIds);

            // One coin over the price buys gun 2, leaving 301 − 300 = 1.
            RecordMgr.Instance.GamerData.Golds = 301;
            Game.Click(items[0]);
            Assert.Equal(1, RecordMgr.Instance.GamerData.Golds);
        }

        [Fact]
        public void GunShopFillsItsThreePlacesWithTheFirstGunLeft()
        {
            Game.Boot();
            // Guns 2 and 3 are added straight to the list, leaving gun 4 as the only gun to sell,
            // so it fills all three places.
            Guns.GunIds.AddRange(new[] { 2, 3 });

            Assert.Equal(new[] { "1500", "1500", "1500" }, OpenShop().Select(i => i.title));
        }
    }
}
