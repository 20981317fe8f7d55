/*
 * Names the game's views; with implicit values, MainMenu is 0 and Quit 17.
 */
namespace EvtaLio.Framework
{
    public enum ViewType
    {
        MainMenu,
        Setting,
        Loading,
        Fight,
        FightWin,
        FightLose,
        FightPause,
        Gm,
        Top,
        Guns,
        Avatars,
        GunShop,
        BoxReward,
        AvatarBox,
        Home,
        Ad,
        Tip,
        Quit,
    }
}
