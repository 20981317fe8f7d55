/// <summary>
/// 界面事件 (范围30000-39999)
/// </summary>
public enum ViewEvent
{
    /// <summary>
    /// ShowLoading fixes 30000 and each later member adds one, ending at DestroyHpBar 30046, so
    /// inserting a member shifts every value after it.
    /// </summary>
    ShowLoading = 30000, HideLoading,
    ShowMainMenu, HideMainMenu,
    ShowSetting, HideSetting,
    ShowFight, HideFight,
    /// <summary>
    /// FightWinHideBtnMulti breaks the Show/Hide pairs, so ShowFightLose is 30011, not 30010.
    /// </summary>
    ShowFightWin, HideFightWin, FightWinHideBtnMulti,
    ShowFightLose, HideFightLose,
    ShowFightPause, HideFightPause,
    ShowGmView, HideGmView,
    ShowTopView, HideTopView,
    ShowGunsView, HideGunsView, GunViewNotEnough,
    ShowAvatarsView, HideAvatarsView,
    ShowGunShopView, HideGunShopView,
    ShowBoxRewardView, HideBoxRewardView,
    ShowAvatarBoxView, HideAvatarBoxView, RefreshAvatarBoxView,
    ShowHomeView, HideHomeView, HideHallView,
    ShowRewardAdView, ShowInterstitialAdView, HideAdView,
    ShowTipView, ShowQuitView,
    RefreshAim, RefreshFightData, ShowHeadShoot, ShowReload,
    CreateHpBar, UpdateHpBarPos, UpdateHpBarVal, DestroyHpBar,
}
