/// <summary>
/// 逻辑事件 (范围0-19999)
/// </summary>
public enum LogicEvent
{
    /// <summary>
    /// 无
    /// </summary>
    None,
    /*加载 1至11*/
    /// <summary>
    /// 场景加载开始 1,param0:场景名,param1:场景加载类型
    /// </summary>
    SceneLoadStart,
    /// <summary>
    /// 场景加载进度改变 2,param0:进度
    /// </summary>
    SceneLoadProgressChanged,
    /// <summary>
    /// 场景加载结束 3,param0:场景名
    /// </summary>
    SceneLoadEnd,
    /// <summary>
    /// 场景卸载开始 4,param0:场景名
    /// </summary>
    SceneUnloadStart,
    /// <summary>
    /// 预加载开始 5
    /// </summary>
    PreLoadStart,
    /// <summary>
    /// 预加载进度改变 6
    /// </summary>
    PreLoadProgressChanged,
    /// <summary>
    /// 预加载结束 7
    /// </summary>
    PreLoadEnd,
    /// <summary>
    /// 界面实例化开始 8
    /// </summary>
    UiInsStart,
    /// <summary>
    /// 界面实例化进度改变 9
    /// </summary>
    UiInsProgressChanged,
    /// <summary>
    /// 界面实例化结束 10
    /// </summary>
    UiInsEnd,
    /// <summary>
    /// 整个加载阶段结束 11, param0: 当前流程配置名称
    /// </summary>
    AllLoadEnd,

    /*主逻辑 12至19*/
    /// <summary>
    /// 主逻辑状态改变 12,param0:状态
    /// </summary>
    ChangeState,
    /// <summary>
    /// 主逻辑状态离开 13,param0:状态
    /// </summary>
    LeaveState,
    /// <summary>
    /// 主逻辑状态进入 14,param0:状态
    /// </summary>
    EnterState,
    /// <summary>
    /// 计时器暂停 15, param0:暂停的类型
    /// </summary>
    TimerPause,
    /// <summary>
    /// 计时器回复 16, param0:恢复的类型
    /// </summary>
    TimerResume,
    /// <summary>
    /// 注册计时器事件监听 17, param0:计时器名, param1 : callback Action
    /// </summary>
    RegistTimerEvent,
    /// <summary>
    /// 移除计时器事件监听 18, param0:计时器名, param1 : callback Action
    /// </summary>
    UnRegistTimerEvent,
    /// <summary>
    /// 改变计时器缩放 19, param0 : Stack or List，param1 : value(float)
    /// </summary>
    TimerScale,

    /*业务逻辑 20至33*/
    /// <summary>
    /// 设置数据刷新 20, param0:LocalData_Settings
    /// </summary>
    RefreshSettingData,
    /// <summary>
    /// GM数据刷新 21
    /// </summary>
    RefreshGmData,
    /// <summary>
    /// 关卡数据刷新 22
    /// </summary>
    RefreshStageData,
    /// <summary>
    /// 枪械数据刷新 23
    /// </summary>
    RefreshGunData,
    /// <summary>
    /// 头像刷新 24
    /// </summary>
    RefreshAvatarData,
    /// <summary>
    /// 候选人数据刷新 25, param0:index
    /// </summary>
    RefreshGamerData,
    /// <summary>
    /// 运行帧率刷新 26, param0:fps str
    /// </summary>
    RefreshFPSData,
    /// <summary>
    /// 登录 27, param0:Action
    /// </summary>
    SDKLogin,
    /// <summary>
    /// 显示广告 28, param0:AdSource
    /// </summary>
    SDKShowRewardAdView,
    /// <summary>
    /// 广告关闭 29, param0:AdShowResult
    /// </summary>
    SDKRewardAdViewClosed,
    /// <summary>
    /// 显示插屏 30
    /// </summary>
    SDKShowInterstitialAdView,
    /// <summary>
    /// 插屏关闭 31
    /// </summary>
    SDKInterstitialAdViewClosed,
    /// <summary>
    /// 战斗开始 32
    /// </summary>
    SDKStartFight,
    /// <summary>
    /// 战斗结束 33
    /// </summary>
    SDKEndFight,

    /*业务对象 34至98*/
    /// <summary>
    /// 飞出世界边界，创建下一个关卡地块 34
    /// </summary>
    StageCreateNextGround,
    /// <summary>
    /// 飞出生命周期，回收地块 35
    /// </summary>
    StageLeaveGround,
    /// <summary>
    /// 木车重设路径头 36
    /// </summary>
    ResetPCarTarget,
    /// <summary>
    /// 当前玩家载具重设路径 37
    /// </summary>
    PlayerCarResetTarget,
    /// <summary>
    /// 关卡初始化 38
    /// </summary>
    InitStage,
    /// <summary>
    /// 设置休闲模式 39
    /// </summary>
    SetRestCam,
    /// <summary>
    /// 设置战斗模式 40
    /// </summary>
    SetFightCam,
    /// <summary>
    /// 休闲模式开始轮滚 41
    /// </summary>
    StartFocusRollover,
    /// <summary>
    /// 英雄子弹射出，通知地图创建下一个 42
    /// </summary>
    HeroCreateBullet,
    /// <summary>
    /// 刷新开炮方向 43
    /// </summary>
    RefreshFireDir,
    /// <summary>
    /// 中途重选目标点 44，param0:dir Vector2
    /// </summary>
    ForceReSelect,
    /// <summary>
    /// 设置主角瞄深射击方向 45，param0:dir Vector2
    /// </summary>
    SetHeroFireDir,
    /// <summary>
    /// 子弹碰撞 46，param0:HeroBullet, param1:Actor，param2 point Vector
    /// </summary>
    BulletCollideWithActor,
    /// <summary>
    /// 地方的子弹碰撞英雄 47，param0:EnemyBullet，param1:HeroCar，param2 point Vector
    /// </summary>
    BulletCollideHero,
    /// <summary>
    /// 子弹碰撞 48，param0:SubCarRoot, param1:Bullet，param2 point Vector
    /// </summary>
    BulletCollideWithWheel,
    /// <summary>
    /// 导弹碰撞 49，param0:MissileBullet, param1:Car，param2 point Vector
    /// </summary>
    BulletCollideWithCar,
    /// <summary>
    /// 地块碰撞载具 50
    /// </summary>
    GroundCollideWithCar,
    /// <summary>
    /// 英雄跳入地块 51
    /// </summary>
    HeroJumpInEnd,
    /// <summary>
    /// 英雄跳出地块 52
    /// </summary>
    HeroJumpOutEnd,
    /// <summary>
    /// 英雄弹夹空时 53
    /// </summary>
    HeroClipEmpty,
    /// <summary>
    /// 玩家弹夹更改，通知UI刷新CD 54
    /// </summary>
    PlayerReloadChanged,
    /// <summary>
    /// 敌人发射的子弹创建时 55
    /// </summary>
    EnemyCreateBullet,
    /// <summary>
    /// 敌方载具开始跟随 56
    /// </summary>
    EnemyCarStartFollow,
    /// <summary>
    /// 敌方载具发射的子弹创建时 57
    /// </summary>
    EnemyCarCreateBullet,
    /// <summary>
    /// 敌方弹夹空时 58
    /// </summary>
    EnemyClipEmpty,
    /// <summary>
    /// 敌方开始射击 59
    /// </summary>
    EnemyStartShoot,
    /// <summary>
    /// 英雄载具停顿 60
    /// </summary>
    HeroCarStopped,
    /// <summary>
    /// 关卡胜利 61
    /// </summary>
    StageWin,
    /// <summary>
    /// 购买枪械成功 62, param0:GameConfig.GunAsset
    /// </summary>
    BuyGunSucc,
    /// <summary>
    /// 枪械广告关闭 63, param0 isShow bool
    /// </summary>
    GunShopAdClosed,
    /// <summary>
    /// 切换枪械 64, param0 GameConfig.GunData
    /// </summary>
    ChangeGun,
    /// <summary>
    /// 清除战绩通知其他界面刷新 65
    /// </summary>
    ClearRecord,
    /// <summary>
    /// 返回命中效果 66，param0 string 动画名 param1 position Vector3中心点 param2 方向
    /// </summary>
    ShowHitEffect,
    /// <summary>
    /// 播放音频 67，string
    /// </summary>
    PlayAudio,
    /// <summary>
    /// 飞机投下炸弹后的爆炸 68，BomberCar
    /// </summary>
    BomberCarAtt,
    /// <summary>
    /// 新增战斗关卡奖励 69，1价值金，2价值钻石
    /// </summary>
    AddStageBoxReward,
    /// <summary>
    /// 新增头像奖励 70，int
    /// </summary>
    AddAvatarBoxReward,
    /// <summary>
    /// 头像界面广告关闭 71，param0 isShow bool
    /// </summary>
    AvatarShopAdClosed,
    /// <summary>
    /// 宝箱关闭广告 72，param0 boxIAdResult AdShowResult
    /// </summary>
    StageBoxRewardAdClosed,
    /// <summary>
    /// 宝箱关闭广告 73，param0 boxIAdResult AdShowResult
    /// </summary>
    StageBoxIAdClosed,
    /// <summary>
    /// 通关广告关闭 74，param0 AdShowResult
    /// </summary>
    FightWinNextAdClosed,
    /// <summary>
    /// 跳过广告关闭 75，param0 AdShowResult
    /// </summary>
    StageSkipAdClosed,
    /// <summary>
    /// 失败复活广告关闭 76，param0 AdShowResult
    /// </summary>
    FightLoseRestartAdClosed,
    /// <summary>
    /// 失败试玩广告关闭 77，param0 AdShowResult
    /// </summary>
    StageFailTrialAdClosed,
    /// <summary>
    /// 开始试玩 78，param0 平台枪械UID
    /// </summary>
    StartFreeTrial,
    /// <summary>
    /// 多倍广告关闭 79，param0 AdShowResult
    /// </summary>
    FightWinMultiAdClosed,
    /// <summary>
    /// 头像邀请点击领取关闭广告 80，param0 isShow bool
    /// </summary>
    AvatarDelayAdClosed,
    /// <summary>
    /// 战斗胜利返回首页广告关闭 81，param0 AdShowResult
    /// </summary>
    FightWinMainMenuAdClosed,
    /// <summary>
    /// 战斗失败返回首页广告关闭 82，param0 AdShowResult
    /// </summary>
    FightLoseMainMenuAdClosed,
    /// <summary>
    /// 离开头像箱广告关闭 83，param0 isShow bool
    /// </summary>
    AvatarBoxQuitAdClosed,
    /// <summary>
    /// 离开商店广告关闭 84，param0 isShow bool
    /// </summary>
    GunShopQuitAdClosed,
    /// <summary>
    /// 获得新头像 85
    /// </summary>
    GetNewAvatar,
    /// <summary>
    /// 杀怪掉落 86，param0: 掉落点
    /// </summary>
    EnemyDropHelmet,
    /// <summary>
    /// 强制跳关 87，param0: 跳转word的关卡，param1: 目标章节
    /// </summary>
    ForceChangeChapter,
    /// <summary>
    /// 震动 88
    /// </summary>
    Virbate,
    /// <summary>
    /// 播放UI按钮音效 89
    /// </summary>
    PlayUiButtonSound,
    /// <summary>
    /// 战斗胜利后计算通关奖励 90
    /// </summary>
    StageMultiReward,
    /// <summary>
    /// 试玩解锁新头像 91
    /// </summary>
    AddAdAvatar,
    /// <summary>
    /// 领取邀请奖励 92
    /// </summary>
    AddAvatarDelayAdReward,
    /// <summary>
    /// 点击邀请按钮后移除new标记 93
    /// </summary>
    RemoveNewAvatar,
    /// <summary>
    /// 导弹碰撞玩家载具 94，param0:MissileBullet param1 point
    /// </summary>
    MissileCollidePlayerCar,
    /// <summary>
    /// 导弹碰撞玩家子弹 95，param0:bullet param1:point
    /// </summary>
    MissileCollidePlayerBullet,
    /// <summary>
    /// 刷新头部朝向 96 float
    /// </summary>
    RefreshHeroRot,
    /// <summary>
    /// 刷新偏移 97
    /// </summary>
    RefreshAimDeltaX,
    /// <summary>
    /// 五星好评奖励返回 98 param0 yes bool
    /// </summary>
    SDKFiveStarReward,
}
