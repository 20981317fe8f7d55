using System;
using System.IO;
using System.Reflection;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class AdsTests
    {
        static string Logged(Action act)
        {
            TextWriter old = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(old);
            }
            return log.ToString();
        }

        static GunShopFrame OpenGunShopFromGm()
        {
            Input.PressKey(KeyCode.Tab);
            Game.Run(Game.Step);
            Game.Click(Game.View<GmFrame>().btnGunShop);
            return Game.View<GunShopFrame>();
        }

        [Fact]
        public void RewardedAdForTheGunShopAdGunGivesAndSavesTheGunAndRefreshesTheShop()
        {
            Game.Boot();
            // A player holding the machine gun: the ad rifle is no better, so the hero's gun (a prefab) is not changed.
            GunData guns = RecordMgr.Instance.GunData;
            guns.GunIds.Add(4);
            guns.NowGunId = 4;
            GunShopFrame shop = OpenGunShopFromGm();
            var rifle = (btnShop)shop.listGuns.GetChildAt(2);
            Assert.Equal("ad", rifle.ctlState.selectedPage);

            string log = Logged(() => Game.Click(rifle));

            Assert.Contains(3, guns.NewGunIds);
            Assert.Contains("\"GunIds\":[1,4,3]", PlayerPrefs.GetString(GunData.RecordLabel));
            Assert.Equal("collected", rifle.ctlState.selectedPage);
            Assert.False(rifle.touchable);
            Assert.Contains("TrackADS: rewardedVideo, 1, 4, None", log);
            Assert.Contains("TrackADS: rewardedVideo, 2, 4, None", log);
        }

        static void LastInterstitialSecondsAgo(int seconds)
        {
            typeof(AdsManager).GetField("s_last_show_ads_time", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.Now.AddSeconds(-seconds));
        }

        [Fact]
        public void InterstitialWaitsOutTheCooldownAfterInitAndAfterEachShownAdAndAlwaysRoutesItsClose()
        {
            Game.Boot();
            int closed = 0;
            EventSys.Instance.AddHandler(LogicEvent.GunShopQuitAdClosed, (p1, p2) => closed++);
            Action quitShop = () => Game.Send(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickGunShopQuit);

            string log = Logged(quitShop);
            Assert.Contains("TrackADS: interstitial, 3, 7, Cooldown", log);
            Assert.DoesNotContain("CallAction_Void: 31", log);

            LastInterstitialSecondsAgo(21);
            Assert.Contains("Cooldown", Logged(quitShop));

            LastInterstitialSecondsAgo(23);
            log = Logged(quitShop);
            Assert.Contains("CallAction_Void: 31", log);
            Assert.Contains("TrackADS: interstitial, 1, 7, None", log);
            Assert.Contains("TrackADS: interstitial, 2, 7, None", log);

            Assert.Contains("Cooldown", Logged(quitShop));
            Assert.Equal(4, closed);
        }

        [Fact]
        public void AdNotReadyOrNoNetworkShowsItsTipTracksTheFailAndGivesNoReward()
        {
            Game.Boot();
            int closed = 0;
            EventSys.Instance.AddHandler(LogicEvent.GunShopQuitAdClosed, (p1, p2) => closed++);
            LastInterstitialSecondsAgo(23);
            Action ads = () =>
            {
                Game.Send(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, PlayerGunTableData.Dic[3]);
                Game.Send(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickGunShopQuit);
            };
            try
            {
                WJUtils.AdsReady = false;
                string log = Logged(ads);
                Assert.Equal("The video is not ready. Please try again later.", Game.View<TipFrame>().title.text);
                Assert.Contains("TrackADS: rewardedVideo, 3, 4, NotReady", log);
                Assert.Contains("TrackADS: interstitial, 3, 7, NotReady", log);

                WJUtils.AdsReady = true;
                Application.internetReachability = NetworkReachability.NotReachable;
                log = Logged(ads);
                Assert.Equal("No network. Please try again later.", Game.View<TipFrame>().title.text);
                Assert.Contains("TrackADS: rewardedVideo, 3, 4, NetworkNotReachable", log);
                Assert.Contains("TrackADS: interstitial, 3, 7, NetworkNotReachable", log);
            }
            finally
            {
                WJUtils.AdsReady = true;
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            Assert.DoesNotContain(3, RecordMgr.Instance.GunData.GunIds);
            Assert.Equal(2, closed);
            Game.Run(1.1f);
            Assert.Null(Game.View<TipFrame>());
        }

        [Fact]
        public void EditorAdViewPlaysTheAdAndItsCountdownOrCloseButtonSendsTheClosedEvent()
        {
            FieldInfo sdk = typeof(SdkMgr).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            sdk.SetValue(null, new EditorSdkMgr());
            try
            {
                Game.Boot();
            }
            finally
            {
                sdk.SetValue(null, null);
            }
            int closed = 0;
            EventSys.Instance.AddHandler(LogicEvent.GunShopQuitAdClosed, (p1, p2) => closed++);
            GunData guns = RecordMgr.Instance.GunData;
            guns.GunIds.Add(4);
            guns.NowGunId = 4;

            Game.Send(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, PlayerGunTableData.Dic[3]);
            AdFrame ad = Game.View<AdFrame>();
            Assert.Equal("Rewarded", ad.ctlType.selectedPage);
            Assert.Equal("GunShopGetItem", ad.title.text);
            Game.Click(ad.btnClose);
            Assert.Null(Game.View<AdFrame>());
            Game.Run(1.1f);
            Assert.DoesNotContain(3, guns.GunIds);

            Game.Send(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, PlayerGunTableData.Dic[3]);
            Game.Run(1.1f);
            Assert.Null(Game.View<AdFrame>());
            Assert.Contains(3, guns.GunIds);

            Game.Send(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickGunShopQuit);
            Assert.Equal("Interstitial", ad.ctlType.selectedPage);
            Assert.Equal("ClickGunShopQuit", ad.title.text);
            Assert.Equal(0, closed);
            Game.Run(1.1f);
            Assert.Null(Game.View<AdFrame>());
            Assert.Equal(1, closed);
        }

        [Fact]
        public void AnalyticsStartsWithTheAppAndTracksLevelStartAndEachLevelEnd()
        {
            string log = Logged(() =>
            {
                Game.Boot();
                Game.Send(LogicEvent.SDKStartFight);
                Game.Send(LogicEvent.SDKEndFight, FightResult.Win);
                Game.Send(LogicEvent.SDKEndFight, FightResult.Lose);
                Game.Send(LogicEvent.SDKEndFight, FightResult.None);
            });

            Assert.Contains("RenveVanHelper Init: , " + Common.PACKAGE_NAME + "\n", log.Replace("\r", ""));
            Assert.Contains("RenveVanHelper TriggerAppStartEvent", log);
            Assert.Contains("RenveVanHelper LevelStart: FromHome", log);
            Assert.Contains("RenveVanHelper LevelEnd: Success", log);
            Assert.Contains("RenveVanHelper LevelEnd: Faild", log);
            Assert.Contains("RenveVanHelper LevelEnd: BackHome", log);
        }
    }
}
