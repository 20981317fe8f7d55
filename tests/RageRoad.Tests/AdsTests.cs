/*
 * Tests how ad requests, sent as game events, reach WJUtils and the ad tracking and analytics log
 * lines, each test starting a fresh game with Game.Boot. Game.Logged runs an action and returns
 * the log text written meanwhile, so the checks match WJUtils lines such as "CallAction_Void: 31"
 * and tracking lines such as "TrackADS: interstitial, 3, 7, Cooldown" as whole strings.
 * WJUtils.AdsReady and Application.internetReachability are static and shared by all tests, so the
 * test that changes them puts them back in a finally block. Reflection reaches private statics:
 * AdsManager's last interstitial time and SdkMgr's instance.
 */
using System;
using System.Reflection;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class AdsTests
    {
        /// <summary>
        /// Moves AdsManager's private static last-show time back by the given seconds, so the next
        /// cooldown check measures from that moment; if the field is renamed, GetField gives null
        /// and SetValue throws a NullReferenceException.
        /// </summary>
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

            // Right after boot the request is refused with a Cooldown track and WJUtils action 31
            // is never called, so the cooldown also runs from init, not only from a shown ad.
            string log = Game.Logged(quitShop);
            Assert.Contains("TrackADS: interstitial, 3, 7, Cooldown", log);
            Assert.DoesNotContain("CallAction_Void: 31", log);

            // 21 seconds is still inside the cooldown while 23 seconds is past it, so the limit
            // lies above 21 and at most 23 seconds.
            LastInterstitialSecondsAgo(21);
            Assert.Contains("Cooldown", Game.Logged(quitShop));

            LastInterstitialSecondsAgo(23);
            log = Game.Logged(quitShop);
            // WJUtils raises onInterstitialStart and onInterstitialStop inside the same
            // CallAction_Void call, so both tracks, 1 and 2, land in one log.
            Assert.Contains("CallAction_Void: 31", log);
            Assert.Contains("TrackADS: interstitial, 1, 7, None", log);
            Assert.Contains("TrackADS: interstitial, 2, 7, None", log);

            // The shown ad has just reset the last-show time, so an immediate second request is
            // refused again.
            Assert.Contains("Cooldown", Game.Logged(quitShop));
            // Two shown-or-refused pairs make four requests, and each one raised
            // GunShopQuitAdClosed, so a refused ad still sends the quit flow on.
            Assert.Equal(4, closed);
        }

        [Fact]
        public void AdNotReadyOrNoNetworkShowsItsTipTracksTheFailAndGivesNoReward()
        {
            Game.Boot();
            Action ad = () => Game.Send(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, PlayerGunTableData.Dic[3]);
            try
            {
                // Both WJUtils readiness checks return AdsReady, so this makes the reward video
                // unavailable while the network stays reachable.
                WJUtils.AdsReady = false;
                Assert.Contains("TrackADS: rewardedVideo, 3, 4, NotReady", Game.Logged(ad));
                Assert.Equal("The video is not ready. Please try again later.", Game.View<TipFrame>().title.text);

                WJUtils.AdsReady = true;
                // WJUtils.IsNetworkAvailable reads this value, so the ad is ready but the network
                // check fails.
                Application.internetReachability = NetworkReachability.NotReachable;
                Assert.Contains("TrackADS: rewardedVideo, 3, 4, NetworkNotReachable", Game.Logged(ad));
                Assert.Equal("No network. Please try again later.", Game.View<TipFrame>().title.text);
            }
            finally
            {
                WJUtils.AdsReady = true;
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            // Neither failed request added gun 3 to the owned guns.
            Assert.DoesNotContain(3, RecordMgr.Instance.GunData.GunIds);
        }

        [Fact]
        public void EditorAdViewEndsWithItsCountdownOrCloseButtonAndRoutesTheClosedEvent()
        {
            // Puts an EditorSdkMgr into SdkMgr's private static instance so that Boot picks it up,
            // then clears the field, so the swap lasts only for this boot.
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

            // The editor SDK opens an AdFrame instead of calling WJUtils; its page and title show
            // the ad kind and the request's enum name.
            Game.Send(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, PlayerGunTableData.Dic[3]);
            AdFrame ad = Game.View<AdFrame>();
            Assert.Equal(("Rewarded", "GunShopGetItem"), (ad.ctlType.selectedPage, ad.title.text));
            // After 1.1 seconds the countdown has closed the frame by itself and the reward, gun
            // 3, has been added to the owned guns.
            Game.Run(1.1f);
            Assert.Null(Game.View<AdFrame>());
            Assert.Contains(3, guns.GunIds);

            Game.Send(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickGunShopQuit);
            // The same AdFrame object is shown again, now switched to the interstitial page and
            // title.
            Assert.Equal(("Interstitial", "ClickGunShopQuit"), (ad.ctlType.selectedPage, ad.title.text));
            // The close button ends the interstitial, and GunShopQuitAdClosed fires exactly once.
            Game.Click(ad.btnClose);
            Assert.Null(Game.View<AdFrame>());
            Assert.Equal(1, closed);
        }

        [Fact]
        public void AnalyticsStartsWithTheAppAndTracksLevelStartAndEachLevelEnd()
        {
            string log = Game.Logged(() =>
            {
                Game.Boot();
                Game.Send(LogicEvent.SDKStartFight);
                Game.Send(LogicEvent.SDKEndFight, FightResult.Win);
                Game.Send(LogicEvent.SDKEndFight, FightResult.Lose);
                // Win, Lose and None map in this order to the LevelEnd lines Success, Faild and
                // BackHome; the spellings are matched exactly.
                Game.Send(LogicEvent.SDKEndFight, FightResult.None);
            });

            foreach (string e in new[] { "Init: , " + Common.PACKAGE_NAME, "TriggerAppStartEvent", "LevelStart: FromHome", "LevelEnd: Success", "LevelEnd: Faild", "LevelEnd: BackHome" })
            {
                Assert.Contains("RenveVanHelper " + e, log);
            }
        }
    }
}
