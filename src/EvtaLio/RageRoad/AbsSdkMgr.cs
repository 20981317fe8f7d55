/*
 * Routes ad and fight events between game logic and a platform SDK through the EventSys bus. Init
 * subscribes handlers for login, ad show and close, and fight start and end, then calls SdkInit
 * for subclass setup. When an ad is requested, the show handler remembers its type, and for reward
 * ads also a payload. When the matching closed event arrives, that remembered type picks which
 * game event to send back. Subclasses decide how ads are actually shown and what the fight events
 * report.
 */
using System;
using System.Collections.Generic;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public abstract class AbsSdkMgr
    {
        protected AdType _adType;
        /// <summary>
        /// Last interstitial type requested. It is read when the close event arrives, so only one
        /// interstitial is tracked at a time, and the value stays until the next request overwrites
        /// it.
        /// </summary>
        private InterstitialType _interstitialType;
        private RewardVideoType _rewardType;
        /// <summary>
        /// Payload sent with the last reward ad request. Some close events pass it on so the
        /// receiver knows which item or box the ad was for.
        /// </summary>
        private object _data;

        /// <summary>
        /// Subclasses must implement these two; they receive SDKStartFight and SDKEndFight with the
        /// raw event arguments.
        /// </summary>
        protected abstract void OnStartFight(object p1, object p2);
        protected abstract void OnEndFight(object p1, object p2);
        
        /// <summary>
        /// Registers every handler first and calls SdkInit last, so the SDK is only started once
        /// the close events it may raise already have receivers.
        /// </summary>
        public void Init()
        {
            EventSys.Instance.AddHandler(LogicEvent.SDKLogin,OnLogin);
            EventSys.Instance.AddHandler(LogicEvent.SDKShowRewardAdView,OnShowRewardAdView);
            EventSys.Instance.AddHandler(LogicEvent.SDKRewardAdViewClosed,OnRewardAdViewClosed);
            EventSys.Instance.AddHandler(LogicEvent.SDKShowInterstitialAdView,OnShowInterstitialAdView);
            EventSys.Instance.AddHandler(LogicEvent.SDKInterstitialAdViewClosed,OnInterstitialAdViewClosed);
            EventSys.Instance.AddHandler(LogicEvent.SDKStartFight,OnStartFight);
            EventSys.Instance.AddHandler(LogicEvent.SDKEndFight,OnEndFight);
            SdkInit();
        }

        protected virtual void SdkInit()
        {
            
        }

        protected string GetNowTime()
        {
            // Local time, formatted as DateTime.ToString formats it for the current culture.
            return DateTime.Now.ToString();
        }

        protected virtual void OnLogin(object p1, object p2)
        {
        }

        protected virtual void SendEvent(string label, Dictionary<string, string> p)
        {
        }

        /// <summary>
        /// Overrides must call this base first so the close handler later sees the right type and
        /// payload. p1 is cast directly, so it must be a boxed RewardVideoType.
        /// </summary>
        protected virtual void OnShowRewardAdView(object p1, object p2)
        {
            _rewardType = (RewardVideoType) p1;
            _data = p2;
        }

        /// <summary>
        /// p1 must be a boxed bool telling whether the ad was watched to the end. Each reward type
        /// maps to exactly one game event, and the stored type is not cleared afterwards. A type
        /// with no case below sends nothing.
        /// </summary>
        private void OnRewardAdViewClosed(object p1, object p2)
        {
            bool isCompletedPlayed = (bool) p1;
            switch (_rewardType)
            {
                case RewardVideoType.GunShopGetItem:
                    EventSys.Instance.SendEvent(LogicEvent.GunShopAdClosed,isCompletedPlayed,_data);
                    break;
                case RewardVideoType.AvataShopChooseBox:
                    EventSys.Instance.SendEvent(LogicEvent.AvatarShopAdClosed,isCompletedPlayed,_data);
                    break;
                case RewardVideoType.FaildUseGun:
                    // The trial, skip-level and multi-reward closes carry only the completion
                    // flag, not the stored payload.
                    EventSys.Instance.SendEvent(LogicEvent.StageFailTrialAdClosed,isCompletedPlayed);
                    break;
                case RewardVideoType.GetTreasureBox:
                    EventSys.Instance.SendEvent(LogicEvent.StageBoxRewardAdClosed,isCompletedPlayed,_data);
                    break;
                case RewardVideoType.SkipLevel:
                    EventSys.Instance.SendEvent(LogicEvent.StageSkipAdClosed,isCompletedPlayed);
                    break;
                case RewardVideoType.FightWinMultiReward:
                    EventSys.Instance.SendEvent(LogicEvent.FightWinMultiAdClosed,isCompletedPlayed);
                    break;
                case RewardVideoType.AvatarDelayAd:
                    EventSys.Instance.SendEvent(LogicEvent.AvatarDelayAdClosed,isCompletedPlayed,_data);
                    break;
            }
        }

        protected virtual void OnShowInterstitialAdView(object p1, object p2)
        {
            _interstitialType = (InterstitialType) p1;
        }

        /// <summary>
        /// The close event's arguments are ignored; the stored type alone selects the follow-up.
        /// ClickRestart and ClickAGunTrialQuit both send FightLoseRestartAdClosed, and types
        /// without a case send nothing.
        /// </summary>
        private void OnInterstitialAdViewClosed(object p1, object p2)
        {
            switch (_interstitialType)
            {
                case InterstitialType.ClickNothanks:
                    EventSys.Instance.SendEvent(LogicEvent.StageBoxIAdClosed);
                    break;
                case InterstitialType.ClickNext:
                    EventSys.Instance.SendEvent(LogicEvent.FightWinNextAdClosed);
                    break;
                case InterstitialType.ClickRestart:
                    EventSys.Instance.SendEvent(LogicEvent.FightLoseRestartAdClosed);
                    break;
                case InterstitialType.ClickWinMainMenu:
                    EventSys.Instance.SendEvent(LogicEvent.FightWinMainMenuAdClosed);
                    break;
                case InterstitialType.ClickLoseMainMenu:
                    EventSys.Instance.SendEvent(LogicEvent.FightLoseMainMenuAdClosed);
                    break;
                case InterstitialType.ClickAvatarBoxQuit:
                    EventSys.Instance.SendEvent(LogicEvent.AvatarBoxQuitAdClosed);
                    break;
                case InterstitialType.ClickGunShopQuit:
                    EventSys.Instance.SendEvent(LogicEvent.GunShopQuitAdClosed);
                    break;
                case InterstitialType.ClickAGunTrialQuit:
                    EventSys.Instance.SendEvent(LogicEvent.FightLoseRestartAdClosed);
                    break;
            }
        }
    }
}
