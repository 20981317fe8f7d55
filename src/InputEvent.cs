/// <summary>
/// 操作事件 (范围40000-49999)
/// </summary>
public enum InputEvent
{
    /// <summary>
    /// 无
    /// </summary>
    NoneStart = 40000,
    /// <summary>
    /// 战斗退出 param0:退出原因 FightQuitReason
    /// </summary>
    FightQuit,
    /// <summary>
    /// 点击战斗胜利的下一个 无参
    /// </summary>
    OnClickFightWinNext,
    /// <summary>
    /// 点击战斗胜利返回主菜单 无参
    /// </summary>
    OnClickFightWinBackMainMenu,
    /// <summary>
    /// 点击战斗胜利领取上一关奖励 无参
    /// </summary>
    OnClickFightWinLast,
    /// <summary>
    /// 点击战斗胜利领宝箱奖励 无参
    /// </summary>
    OnClickFightWinBox,
    /// <summary>
    /// 点击战斗胜利双倍奖励 无参
    /// </summary>
    OnClickFightWinMulti,
    /// <summary>
    /// 点击战斗失败重新挑战 无参
    /// </summary>
    ClickFightLoseReset,
    /// <summary>
    /// 战斗暂停 无参
    /// </summary>
    FightPause,
    /// <summary>
    /// 战斗暂停继续 无参
    /// </summary>
    FightPauseResume,
    /// <summary>
    /// 点击战斗失败免费试玩 无参
    /// </summary>
    ClickFightLoseTrial,
    /// <summary>
    /// 点击战斗失败复活 无参
    /// </summary>
    ClickFightLoseRevive,
    /// <summary>
    /// 进入设置 无参
    /// </summary>
    ClickSetting,
    /// <summary>
    /// 从主界面点击开始 无参
    /// </summary>
    ClickPlay,
    /// <summary>
    /// 从主界面点击进入成就界面 无参
    /// </summary>
    ClickArchievement,
    /// <summary>
    /// 从主界面点击进入枪械界面 无参
    /// </summary>
    ClickGuns,
    /// <summary>
    /// 从主界面点击进入头像界面 无参
    /// </summary>
    ClickAvatars,
    /// <summary>
    /// 从其他界面返回主界面 无参
    /// </summary>
    ClickHome,
    /// <summary>
    /// 点击广告 param0:广告Index int
    /// </summary>
    HallClickAd,
    /// <summary>
    /// 改变汽车 param0 selectedCarIndex int
    /// </summary>
    HallChangeCar,
    /// <summary>
    /// 在主界面重命名点击了确认 param0 str string
    /// </summary>
    HallRename,
    /// <summary>
    /// 按下射击 param0 dir Vector2
    /// </summary>
    StartFire,
    /// <summary>
    /// 射击取消 无参
    /// </summary>
    StopFire,
    /// <summary>
    /// 射击方向按下拖动结束 无参
    /// </summary>
    OnAimDragEnd,
    /// <summary>
    /// 强制重选 param0 dir Vector2
    /// </summary>
    OnForceReSelect,
    /// <summary>
    /// Gm 胜利 无参
    /// </summary>
    GmFightWin,
    /// <summary>
    /// Gm 失败 无参
    /// </summary>
    GmFightLose,
    /// <summary>
    /// VG 屏蔽敌人子弹 param0:是否屏蔽 bool
    /// </summary>
    GmClickDisableEnemyBullet,
    /// <summary>
    /// VG 屏蔽英雄子弹 param0:是否屏蔽 param1:是否屏蔽延迟效果 bool
    /// </summary>
    GmClickDisableHeroBullet,
    /// <summary>
    /// 从VG点击头像 无参
    /// </summary>
    GmClickAvatar,
    /// <summary>
    /// 从VG点击枪 无参
    /// </summary>
    GmClickGun,
    /// <summary>
    /// 从VG点击金钱 无参
    /// </summary>
    GmClickCoin,
    /// <summary>
    /// 从VG点击钻石 无参
    /// </summary>
    GmClickDiamond,
    /// <summary>
    /// 从VG打开战斗奖励 无参
    /// </summary>
    GmOpenStageBox,
    /// <summary>
    /// 从VG切换关卡 无参
    /// </summary>
    GmChangeStage,
    /// <summary>
    /// VG设置点击音乐 param0 on bool
    /// </summary>
    SettingClickMusic,
    /// <summary>
    /// VG设置点击音效 param0 on bool
    /// </summary>
    SettingClickSound,
    /// <summary>
    /// VG设置点击震动 param0 on bool
    /// </summary>
    SettingClickVibrate,
    /// <summary>
    /// VG设置点击自动瞄深 param0 on bool
    /// </summary>
    SettingClickAutoAim,
    /// <summary>
    /// 主界面点击GM进入VG
    /// </summary>
    ClickGm,
    /// <summary>
    /// 点击头像打开特效界面，param0:idx
    /// </summary>
    OnClickSelectAvatar,
    /// <summary>
    /// 改变头像 param0:idx
    /// </summary>
    ChangeAvatar,
    /// <summary>
    /// 关闭头像界面 无参
    /// </summary>
    OnClickCloseAvatarView,
    /// <summary>
    /// 关闭枪械商店 无参
    /// </summary>
    OnClickCloseGunShop,
    /// <summary>
    /// 关闭宝箱奖励界面 无参
    /// </summary>
    OnClickCloseBoxRewardView,
    /// <summary>
    /// 关闭头像宝箱界面 无参
    /// </summary>
    OnClickCloseAvatarBox,
    /// <summary>
    /// 打开枪械商店 无参
    /// </summary>
    OpenGunShop,
    /// <summary>
    /// 打开头像商店 无参
    /// </summary>
    OpenAvatarBoxView,
    /// <summary>
    /// 打开头像宝箱界面 无参
    /// </summary>
    OpenAvatarBox,
    /// <summary>
    /// 点击枪械查看细节 param0:点击的下标 param1:物体位置
    /// </summary>
    OnClickGunsDetail,
    /// <summary>
    /// 点击购买枪械 param0:点击的下标 param1:物体位置
    /// </summary>
    OnClickBuyGun,
}
