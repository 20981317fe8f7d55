/*
 * On a device, hands ad requests to AdsManagerInterface and reports level start and end to
 * RenveVanHelperInterface. The show handlers first record the request through the base class, then
 * translate the game's enum to the SDK's enum by member name. The SDK callbacks raise the closed
 * events, which the base class turns into game events. Login and SendEvent only log.
 */
using System;
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class AndroidSdkMgr : AbsSdkMgr
    {
        /// <summary>
        /// Starts both SDKs; it runs once, from the end of AbsSdkMgr.Init.
        /// </summary>
        protected override void SdkInit()
        {
            UnityEngine.Debug.Log("SDKInit");
            AdsManager.Init();
            RenveVanHelperInterface.Init(Common.THIS_APP_ID, Common.PACKAGE_NAME);
        }

        protected override void OnLogin(object p1, object p2)
        {
            UnityEngine.Debug.Log("SDKLogin");
        }

        protected override void SendEvent(string label, Dictionary<string, string> p)
        {
            UnityEngine.Debug.Log("SDKSendEvent " + label);
        }

        protected override void OnShowRewardAdView(object p1, object p2)
        {
            base.OnShowRewardAdView(p1, p2);
            // Converts by name: the RewardVideoType name in p1 must match an ERewardVideoType
            // member exactly, or Enum.Parse throws and no ad is shown.
            var videoType = (AdsManagerInterface.ERewardVideoType)Enum.Parse(typeof(AdsManagerInterface.ERewardVideoType), p1.ToString());
            AdsManagerInterface.ShowRewardAds(videoType, null, OnRewardClosed);
        }

        /// <summary>
        /// SDK callback. It loops back through the event bus so AbsSdkMgr.OnRewardAdViewClosed
        /// handles it using the type stored at show time.
        /// </summary>
        private void OnRewardClosed(bool isCompletedPlayed)
        {
            EvtaLio.Framework.EventSys.Instance.SendEvent(LogicEvent.SDKRewardAdViewClosed,isCompletedPlayed);
        }
        
        protected override void OnShowInterstitialAdView(object p1, object p2)
        {
            base.OnShowInterstitialAdView(p1, p2);
           
            // Same name-based mapping as for reward ads: the InterstitialType name must exist in
            // EInterstitialType.
            var interstitialType = (AdsManagerInterface.EInterstitialType)Enum.Parse(typeof(AdsManagerInterface.EInterstitialType), p1.ToString());
            AdsManagerInterface.ShowChartBoost(interstitialType, null, OnInsertClose);
        }

        /// <summary>
        /// Raises the close event with no arguments, since the base class relies only on the
        /// interstitial type it stored.
        /// </summary>
        private void OnInsertClose()
        {
            EvtaLio.Framework.EventSys.Instance.SendEvent(LogicEvent.SDKInterstitialAdViewClosed);
        }

        protected override void OnStartFight(object p1, object p2)
        {
            RenveVanHelperInterface.LevelStart(RenveVanHelperInterface.LevelStartType.FromHome);
        }

        /// <summary>
        /// p1 must be a boxed FightResult. Win maps to Success and Lose to Faild; any other result
        /// keeps the BackHome default.
        /// </summary>
        protected override void OnEndFight(object p1, object p2)
        {
            FightResult result = (FightResult) p1;
            RenveVanHelperInterface.LevelEndType type = RenveVanHelperInterface.LevelEndType.BackHome;
            switch (result)
            {
                case FightResult.Win:
                    type = RenveVanHelperInterface.LevelEndType.Success;
                    break;
                case FightResult.Lose:
                    type = RenveVanHelperInterface.LevelEndType.Faild;
                    break;
            }
            
            RenveVanHelperInterface.LevelEnd(type);
        }
    }
}
