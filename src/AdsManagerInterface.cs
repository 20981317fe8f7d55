/*
 * Static front for advertising: enums name ad formats, ad actions and the game spots that trigger
 * interstitial or rewarded ads, and two methods pass a trigger plus optional start and close
 * callbacks straight to AdsManager.
 */
using UnityEngine;

public class AdsManagerInterface
{  

    /// <summary>
    /// 广告类型
    /// </summary>
    public enum EAdsType
    {
        interstitial,   // 插页式广告
        rewardedVideo,  // 激励视频广告
        banner,         // banner广告
        native,         //原生广告
        showCross,      //交叉插页广告
    }

    // 广告行为
    public enum EActionType
    {
        Play = 1,
        Finish = 2,
        Fail = 3,
        Click = 4
    }

    //插页广告类型
    public enum EInterstitialType
    {
        /// <summary>
        /// Each value is fixed explicitly, so reordering members keeps every trigger's numeric code
        /// unchanged.
        /// </summary>
        ClickNext = 1,//点击下一关
        ClickRestart = 2,//点击重玩
        ClickNothanks = 3,//点击不需要
        ClickWinMainMenu = 4,//点击胜利返回菜单
        ClickLoseMainMenu = 5,//点击失败返回菜单
        ClickAvatarBoxQuit = 6,//点击有新穿戴退出按钮
        ClickGunShopQuit = 7,//点击枪械商城退出
        ClickAGunTrialQuit = 8,
    }

    public enum ERewardVideoType
    {
        SkipLevel = 1,//过关
        FaildUseGun = 2,
        GetTreasureBox = 3,//领取宝箱
        GunShopGetItem = 4,//领取道具
        AvataShopChooseBox = 5,//ES 穿戴商城弹窗「均领取」  
        FightWinMultiReward = 6,//战胜所有角色时看完视频后自动翻倍奖励。
        AvatarDelayAd = 7,//进入穿戴商城后，两分钟激励自动弹出
    }

    /// <summary>
    /// 显示CB广告
    /// </summary>
    public static void ShowChartBoost(EInterstitialType from, System.Action onInsertStart = null, System.Action onInsertClose = null)
    {
        AdsManager.ShowChartBoost(from, onInsertStart, onInsertClose);
    }

    /// <summary>
    /// 显示奖励视频广告
    /// </summary>
    public static bool ShowRewardAds(ERewardVideoType type,System.Action onRewardStart = null, System.Action<bool> onRewardClose = null)
    {
       // Returns AdsManager's result unchanged; callbacks default to null when the caller has
       // none.
       return AdsManager.ShowRewardAds(type, onRewardStart, onRewardClose);
    }
}
