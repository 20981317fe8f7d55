/*
 * Used inside the Unity editor. It logs SDK calls and, instead of calling an ad network, forwards
 * each ad request as a view event carrying the same arguments. The base class stores the type
 * first, so results still route correctly once a closed event comes back.
 */
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class EditorSdkMgr : AbsSdkMgr
    {
        protected override void SdkInit()
        {
            UnityEngine.Debug.Log("SDKInit");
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

            // The base class only routes a result when SDKRewardAdViewClosed is later sent with a
            // bool, and this class never sends that event itself.
            EventSys.Instance.SendEvent(ViewEvent.ShowRewardAdView, p1, p2);
        }

        protected override void OnShowInterstitialAdView(object p1, object p2)
        {
            base.OnShowInterstitialAdView(p1, p2);
            EventSys.Instance.SendEvent(ViewEvent.ShowInterstitialAdView, p1, p2);
        }

        protected override void OnStartFight(object p1, object p2)
        {
            UnityEngine.Debug.Log("SDK--StartFight");
        }

        protected override void OnEndFight(object p1, object p2)
        {
            var result = (FightResult) p1;
            // Reads RecordMgr's current stage, so RecordMgr.Init must have loaded the records
            // before any fight ends.
            UnityEngine.Debug.Log("SDK--EndFight--"+result+", nowStageId = "+RecordMgr.Instance.StageData.NowStageId);
        }
    }
}
