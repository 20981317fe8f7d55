/*
 * Routes every ad placement in the game through static state and reports each outcome with
 * RenveVanHelper.TrackADS. Init must run first: it subscribes the private callbacks to WJUtils
 * events, and the show methods only stash the placement type and caller handlers in static fields
 * that those callbacks read later. A start callback tracks Play and fires the start handler once.
 * A close callback tracks Finish or Fail and fires the close handler once. Interstitials are gated
 * by a cooldown and by any ad already playing, while native and cross placements turn a UI rect
 * into a normalized position and a pixel size for CrossPromoView.
 */
using UnityEngine;
using System;
using static AdsManagerInterface;
using EvtaLio.RageRoad;
using EvtaLio.Framework;

public partial class AdsManager
{
    /// <summary>
    /// Member names double as the analytics ad-type label through ToString() in every TrackADS
    /// call, so renaming one changes the reported string.
    /// </summary>
    public enum EAdsType
    {
        interstitial=0,
        rewardedVideo=1,
        banner=2,
        native=3,
        showCross=4,
    }

    public enum EActionType
    {
        Play=1,
        Finish=2,
        Fail=3,
        Click=4,
    }

    /// <summary>
    /// Placement of the latest interstitial request, assigned by ShowChartBoost once the busy and
    /// network checks pass, and read by the start, close and click callbacks.
    /// </summary>
    private static EInterstitialType InterstitialType;

    #region 插屏

    /// <summary>
    /// Becomes true only in the start callback, not at request time. A second request made within
    /// the gap before that callback arrives is still refused as too frequent, because the accepted
    /// request already reset the cooldown clock.
    /// </summary>
    private static bool IsPlayingInterstitial = false;
    private static DateTime s_last_show_ads_time;
    /// <summary>
    /// Seconds that must strictly pass since the reference time. With 22, a request 20 or exactly
    /// 22 seconds later is tracked as Cooldown, while one 23 seconds later may show.
    /// </summary>
    private static int InterstitialGapTime = 22;
    /// <summary>
    /// Caller handlers are stored only for an accepted request, and each is cleared after its one
    /// call, so a later ad event never reruns them.
    /// </summary>
    private static Action InsertCloseHandle;
    private static Action InsertStartHandle;

    #endregion

    #region 视频

    /// <summary>
    /// Set by the rewarded start and close callbacks; while it is true, ShowChartBoost refuses to
    /// show an interstitial.
    /// </summary>
    private static bool IsPlayingFreeRewardVideo = false;
    private static ERewardVideoType m_RewardVideoType;
    private static Action RewardStartHandle;
    private static Action<bool> RewardCloseHandle;

    #endregion

    private static bool b_NativeIsOpening = false;
    private static ENativeType m_NativeType;

    public static bool b_CrossIsOpening=false;
    private static ECrossType m_CrossType;

    /// <summary>
    /// Each += adds another subscription, so calling Init twice would run every callback twice and
    /// double the tracking. Setting the clock here also means no interstitial can show during the
    /// first 22 seconds after Init.
    /// </summary>
    public static void Init()
    {
        s_last_show_ads_time=DateTime.Now;

        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;
        WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
        WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;
        WJUtils.OnFeedListStart += OnFeedListStart;
        WJUtils.OnFeedListStop += OnFeedListStop;

        WJUtils.onAdsClick += OnAdsClick;
    }

    public static void BuyNoAds()
    {
        WJUtils.SetAdsRemoved(true);
        RemoveBanner();
    }

    public static void ShowBanner(){
        Common.ShowBanner(Common.AdsPosition.Bottom);
    }

    public static void HideBanner(){
        WJUtils.HideAds();
    }

    public static void RemoveBanner(){
        WJUtils.RemoveAds();
    }

    /// <summary>
    /// The checks run in a fixed order: ads removed, an ad already playing, no network, cooldown,
    /// then readiness. Every refusal except the first calls onInsertClose at once, so callers can
    /// put their resume step in that handler. When ads are removed, neither handler is ever called.
    /// </summary>
    public static void ShowChartBoost(EInterstitialType from, Action onInsertStart = null, Action onInsertClose = null)
    {
        if (Common.IsAdsRemoved()) {
            return;
        }
        if (IsPlayingInterstitial || IsPlayingFreeRewardVideo) {
            Debug.Log("<color=red>播放插屏-插屏或视频正在播放</color>");
            if (onInsertClose!=null) {
                onInsertClose();
            }
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("网络不畅");
            RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Fail,(int)from,RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            if (onInsertClose!=null) {
                onInsertClose();
            }
            return;
        }
        
        InterstitialType=from;
        if ((DateTime.Now- s_last_show_ads_time).TotalSeconds > InterstitialGapTime)
        {
            if (WJUtils.IsInterstitialReady()){
                InsertStartHandle=onInsertStart;
                InsertCloseHandle=onInsertClose;

                // Moving the clock here, rather than waiting for the start callback, means the
                // cooldown begins even if the platform never reports a start.
                ResetChartBoost();
                Common.ShowInterstitial();

                Debug.Log("<color=red>播放插屏</color>");
            }
            else{
                Debug.Log("<color=red>广告未准备好</color>");
                RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Fail,(int)InterstitialType,RenveVanHelper.ADS_FAILED.NotReady);
                if (onInsertClose!=null) {
                    onInsertClose();
                }
            }
        }
        else
        {
            Debug.Log("<color=red>播放插屏-广告太频繁</color>");
            RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Fail,(int)InterstitialType,RenveVanHelper.ADS_FAILED.Cooldown);
            if (onInsertClose!=null) {
                onInsertClose();
            }
        }
    }

    public static void ResetChartBoost()
    {
        s_last_show_ads_time = DateTime.Now;
    }

    /// <summary>
    /// The start handler runs before IsPlayingInterstitial turns true, so code in that handler
    /// still sees no interstitial as playing.
    /// </summary>
    static void OnInserAdsStart()
    {
        RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Play,(int)InterstitialType,RenveVanHelper.ADS_FAILED.None);
        if (InsertStartHandle!=null) {
            InsertStartHandle();
            InsertStartHandle=null;
        }
        ResetChartBoost();
        IsPlayingInterstitial=true;
    }

    /// <summary>
    /// Resetting the clock again here makes the gap count from the close. An ad that closes 30
    /// seconds after its request allows the next one only after 52 seconds from that request.
    /// </summary>
    static void OnInserAdsClose()
    {
        RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Finish,(int)InterstitialType,RenveVanHelper.ADS_FAILED.None);
        if (InsertCloseHandle!=null) {
            InsertCloseHandle();
            InsertCloseHandle=null;
        }
        ResetChartBoost();
        IsPlayingInterstitial=false;
    }

    /// <summary>
    /// Type and handlers are stored before any check, so even a refused call replaces those of a
    /// video already playing. On refusal it shows a tip view, tracks Fail and returns false without
    /// calling onRewardClose. No busy or cooldown check applies here.
    /// </summary>
    public static bool ShowRewardAds(ERewardVideoType type,Action onRewardStart=null, Action<bool> onRewardClose=null)
    {
        m_RewardVideoType=type;
        RewardStartHandle=onRewardStart;
        RewardCloseHandle=onRewardClose;

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            EventSys.Instance.SendEvent(ViewEvent.ShowTipView,TipType.NetError);
            RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Fail,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            return false;
        }


        if(WJUtils.IsGetFreeRewardVideoReady(false,"")){
            WJUtils.PlayGetFreeRewardVideo(type.ToString(),true);
            return true;
        }
        else{
            
            EventSys.Instance.SendEvent(ViewEvent.ShowTipView,TipType.AdNotReady);
            RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Fail,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.NotReady);
        }
        return false;
    }

    static void OnRewardAdsStart(string getFreeLockKey, int rewarded)
    {
        IsPlayingFreeRewardVideo=true;

        Debug.Log(string.Format("<color=red>{0}</color>", "开始播放激励视频"));
        RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Play,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.None);


        if (RewardStartHandle!=null) {
            RewardStartHandle();
            RewardStartHandle=null;
        }
    }

    /// <summary>
    /// The result of WJUtils.IsGetFreeUnlocked for the callback's key decides the outcome, not the
    /// rewarded argument. A locked key is tracked as UserCancel and passed to the close handler as
    /// false.
    /// </summary>
    static void OnRewardAdsClose(string getFreeLockKey, int rewarded)
    {
        IsPlayingFreeRewardVideo=false;

        bool unlocked=WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        if (unlocked) {
            RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Finish,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.None);
        }
        else{
            RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Fail,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.UserCancel);
        }

        if (RewardCloseHandle!=null) {
            RewardCloseHandle(unlocked);
            RewardCloseHandle=null;
        }
        Debug.Log(string.Format("<color=red>{0}</color>", "激励视频播放完毕"));
    }


    /// <summary>
    /// Places a feed-list view over the area marked by tran and the corners a (top left), b (top
    /// right) and c (bottom left). It tracks nothing when CrossPromoView has no instance. Scene
    /// objects named Canvas and UICamera must exist, since GetComponent on a failed Find's null
    /// throws.
    /// </summary>
    public static void ShowNative(AdsManager.ENativeType type, RectTransform tran, Transform a, Transform b, Transform c, string titleFontColor="FFFFFF")
    {
        if (Common.IsAdsRemoved()) {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            RenveVanHelper.TrackADS(AdsManager.EAdsType.native.ToString(),(int)EActionType.Fail,(int)type,RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            return;
        }

        if(CrossPromoView._instance != null) {
            if(CrossPromoView._instance.IsReady()) {
                Debug.Log("Native will show");

                RectTransform canvas_tran=GameObject.Find("Canvas").GetComponent<RectTransform>();
                // x is normalized from the canvas centre: on a 1080-wide canvas, an anchored x of
                // 0 gives (540+0)/1080 = 0.5, and -270 gives 0.25. y has no half shift, so 480 on
                // a 1920-high canvas gives 0.25.
                float xX=(canvas_tran.sizeDelta.x/2+tran.anchoredPosition3D.x)/canvas_tran.sizeDelta.x;
                float yY=(tran.anchoredPosition3D.y)/canvas_tran.sizeDelta.y;

                Camera ui_cam=GameObject.Find ("UICamera").GetComponent<Camera>();
                Vector2 v2_TopLeft=ui_cam.WorldToScreenPoint(a.position);
                Vector2 v2_TopRight=ui_cam.WorldToScreenPoint(b.position);
                Vector2 v2_DownLeft=ui_cam.WorldToScreenPoint(c.position);

                // Sizes are screen pixels from the projected corners: corners at x 100 and 400
                // give a width of 300, and Abs keeps the height positive.
                var _width=v2_TopRight.x-v2_TopLeft.x;
                var _height=Math.Abs(v2_DownLeft.y-v2_TopLeft.y);

                m_NativeType=type;
                RenveVanHelper.TrackADS(AdsManager.EAdsType.native.ToString(),(int)EActionType.Play,(int)m_NativeType,RenveVanHelper.ADS_FAILED.None);
                CrossPromoView._instance.Show(xX, yY, _width, _height, 0f, true, titleFontColor);
                b_NativeIsOpening = true;
                return;
            }

            RenveVanHelper.TrackADS(AdsManager.EAdsType.native.ToString(),(int)EActionType.Fail,(int)type,RenveVanHelper.ADS_FAILED.NotReady);
            Debug.Log("Native is not ready");
        }
    }

    public static void HideNative()
    {
        if (CrossPromoView._instance != null) {
            Debug.Log("hide Native");
            b_NativeIsOpening = false;
            CrossPromoView._instance.Hide(true);
        }
    }
    
    /// <summary>
    /// When the platform reports a feed list starting while ShowNative has not opened one, the feed
    /// list is hidden at once.
    /// </summary>
    private static void OnFeedListStart()
    {
        if (!b_NativeIsOpening) {
            HideNative();
        }
    }
    
    private static void OnFeedListStop()
    {
    }

    /// <summary>
    /// Same flow and position maths as ShowNative, but here a is the left-middle point, b the top
    /// point and c a left point, and the rect may be rotated.
    /// </summary>
    public static void ShowCross(AdsManager.ECrossType type, RectTransform tran, Transform a, Transform b, Transform c)
    {
        if (Common.IsAdsRemoved()) {
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            RenveVanHelper.TrackADS(AdsManager.EAdsType.showCross.ToString(),(int)EActionType.Fail,(int)type,RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            return;
        }

        if(CrossPromoView._instance != null) {
            if(CrossPromoView._instance.IsReady()) {
                Debug.Log("Cross will show");

                RectTransform canvas_tran=GameObject.Find("Canvas").GetComponent<RectTransform>();
                float xX=(canvas_tran.sizeDelta.x/2+tran.anchoredPosition3D.x)/canvas_tran.sizeDelta.x;
                float yY=(tran.anchoredPosition3D.y)/canvas_tran.sizeDelta.y;

                Camera ui_cam=GameObject.Find ("UICamera").GetComponent<Camera>();
                Vector2 v2_LeftMiddle=ui_cam.WorldToScreenPoint(a.position);
                Vector2 v2_Up=ui_cam.WorldToScreenPoint(b.position);
                Vector2 vLeft = ui_cam.WorldToScreenPoint(c.position);

                float _width=0;
                float _height=0;

                if (tran.eulerAngles.z==0) {
                    _width=v2_Up.x-v2_LeftMiddle.x;
                    _height=Math.Abs(vLeft.y-v2_LeftMiddle.y);
                } else {
                    // For a rotated rect the screen-y offsets are projections of the sides, so
                    // they are divided back. At 30 degrees, a 100-pixel rise from a to b gives a
                    // width of 100 / sin 30° = 200.
                    float rot=Mathf.PI*tran.eulerAngles.z/180;
                    _width=(float)Math.Abs((v2_Up.y-v2_LeftMiddle.y)/Math.Sin(rot));
                    _height=(float)Math.Abs((v2_LeftMiddle.y-vLeft.y)/Math.Cos(rot));
                }

                m_CrossType=type;
                RenveVanHelper.TrackADS(AdsManager.EAdsType.showCross.ToString(),(int)EActionType.Play,(int)m_CrossType,RenveVanHelper.ADS_FAILED.None);
                CrossPromoView._instance.Show(xX, yY, _width, _height, -tran.eulerAngles.z);
                b_CrossIsOpening=true;
                return;
            }

            RenveVanHelper.TrackADS(AdsManager.EAdsType.showCross.ToString(),(int)EActionType.Fail,(int)type,RenveVanHelper.ADS_FAILED.NotReady);
            Debug.Log("Cross is not ready");
        }
    }

    public static void HideCross()
    {
        if (CrossPromoView._instance != null) {
            Debug.Log("hide Cross");
            b_CrossIsOpening=false;
            CrossPromoView._instance.Hide();
        }
    }
    
    /// <summary>
    /// Maps the platform's action code to the tracked ad type: 1 banner, 2 interstitial, 3 rewarded
    /// video, 4 cross, 6 native. Banners are always tracked as EBannerType.Bottom. The others use
    /// the last type stored by their show method. Other codes are only logged.
    /// </summary>
    private static void OnAdsClick(int action)
    {
        Debug.Log("Click Ad call back, action = "+action);
        if (action==1) {
            Debug.Log(string.Format("<color=red>{0}</color>", "Banner"));
            RenveVanHelper.TrackADS(AdsManager.EAdsType.banner.ToString(),(int)EActionType.Click,(int)EBannerType.Bottom,RenveVanHelper.ADS_FAILED.None);
        }else if (action==2) {
            Debug.Log(string.Format("<color=red>{0}</color>", "点击插屏"));
            RenveVanHelper.TrackADS(AdsManager.EAdsType.interstitial.ToString(),(int)EActionType.Click,(int)InterstitialType,RenveVanHelper.ADS_FAILED.None);
        }else if (action==3) {
            Debug.Log(string.Format("<color=red>{0}</color>", "点击激励"));
            RenveVanHelper.TrackADS(AdsManager.EAdsType.rewardedVideo.ToString(),(int)EActionType.Click,(int)m_RewardVideoType,RenveVanHelper.ADS_FAILED.None);
        }else if (action==4) {
            Debug.Log(string.Format("<color=red>{0}</color>", "点击交叉推广"));
            RenveVanHelper.TrackADS(AdsManager.EAdsType.showCross.ToString(),(int)EActionType.Click,(int)m_CrossType,RenveVanHelper.ADS_FAILED.None);
        }else if (action==6) {
            Debug.Log(string.Format("<color=red>{0}</color>", "点击信息流广告"));
            RenveVanHelper.TrackADS(AdsManager.EAdsType.native.ToString(),(int)EActionType.Click,(int)m_NativeType,RenveVanHelper.ADS_FAILED.None);
        }
    }
}
