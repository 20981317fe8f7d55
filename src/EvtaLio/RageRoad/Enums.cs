/*
 * Game enums with implicit values counting from 0, so each first member is also its type's
 * default: ActorState.Rest, FightResult.None, ShopType.None, TeachStep.step1 and BoxState.freeBox.
 */
namespace EvtaLio.RageRoad
{
    public enum ActorState
    {
        /// <summary>
        /// Seven states, from Rest 0 through Dead 6.
        /// </summary>
        Rest, EnemyWait, FirstFire, PrepareFire, Fire, Hide, Dead
    }

    public enum EnemyAiState
    {
        Pursue, Follow, Suicide
    }

    public enum EnemyQueue
    {
        Normal, Bomber, Helicopter
    }

    public enum AvatarType
    {
        Head, Cloth, Trousers
    }

    public enum HeroAvatarType
    {
        A, B
    }

    public enum FightResult
    {
        None, Win, Lose, Skip
    }

    public enum BoxType
    {
        Coin, Avatar
    }

    public enum BoxState
    {
        freeBox, adBox, coin, avatar
    }

    /// <summary>
    /// finished is 2, right after step2.
    /// </summary>
    public enum TeachStep
    {
        step1, step2, finished
    }

    public enum ShopType
    {
        None, Gun, Avatar
    }

    public enum PlayAdType
    {
        Interstitial, Rewarded
    }

    public enum AdType
    {
    }

    public enum RewardVideoType
    {
        SkipLevel, FaildUseGun, GetTreasureBox, GunShopGetItem, AvataShopChooseBox, FightWinMultiReward, AvatarDelayAd
    }

    public enum InterstitialType
    {
        ClickNext, ClickRestart, ClickNothanks, ClickWinMainMenu, ClickLoseMainMenu, ClickAvatarBoxQuit, ClickGunShopQuit, ClickAGunTrialQuit
    }
}
