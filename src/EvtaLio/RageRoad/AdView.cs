using DG.Tweening;
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class AdView : BaseView
    {
        AdFrame _adFrame;

        public AdView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "AdFrame";
            // Drawn above the other views here, which use 10.
            SortOrder = 100;

            EventSys.Instance.AddHandler(ViewEvent.ShowRewardAdView, ShowRewardView);
            EventSys.Instance.AddHandler(ViewEvent.ShowInterstitialAdView, ShowInterstitialView);
            EventSys.Instance.AddHandler(ViewEvent.HideAdView, HideView);
        }

        /// <summary>
        /// Set by the show handlers. OnCreated and both close paths branch on it, and its enum name
        /// doubles as the ctlType page name.
        /// </summary>
        PlayAdType _type;
        InterstitialType _interstitialType;
        RewardVideoType _rewardType;

        private void ShowRewardView(object p1, object p2)
        {
            _type = PlayAdType.Rewarded;
            // The unboxing cast throws if the first event argument is null.
            _rewardType = (RewardVideoType)p1;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Ad);
        }

        private void ShowInterstitialView(object p1, object p2)
        {
            _type = PlayAdType.Interstitial;
            _interstitialType = (InterstitialType)p1;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Ad);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Ad);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);

            _adFrame = obj as AdFrame;

            // The page name is the enum name, for example "Rewarded" or "Interstitial".
            _adFrame.ctlType.selectedPage = _type.ToString();

            if(_type == PlayAdType.Interstitial)
            {
                _adFrame.title.text = _interstitialType.ToString();
            }
            else
            {
                _adFrame.title.text = _rewardType.ToString();
            }
            
            _adFrame.btnClose.onClick.Add(OnClickClose);
            _adFrame.AnimCountDown.Play(OnPlayComplete);
        }

        private void OnPlayComplete()
        {
            // Skips reporting when the view is no longer showing, for example after the close
            // button already hid it and sent its own event.
            if (IsShowing())
            {
                HideView(null, null);

                if(_type == PlayAdType.Interstitial)
                {
                    EventSys.Instance.SendEvent(LogicEvent.SDKInterstitialAdViewClosed, null, null);
                }
                else if(_type == PlayAdType.Rewarded)
                {
                    // true marks a rewarded ad whose countdown played to the end.
                    EventSys.Instance.SendEvent(LogicEvent.SDKRewardAdViewClosed, true, null);
                }
            }
        }

        private void OnClickClose()
        {
            HideView(null, null);
            _adFrame.AnimCountDown.Stop();
            if (_type == PlayAdType.Interstitial)
            {
                EventSys.Instance.SendEvent(LogicEvent.SDKInterstitialAdViewClosed, null, null);
            }
            else if (_type == PlayAdType.Rewarded)
            {
                // false marks a rewarded ad closed before the countdown finished.
                EventSys.Instance.SendEvent(LogicEvent.SDKRewardAdViewClosed, false, null);
            }
        }
    }
}
