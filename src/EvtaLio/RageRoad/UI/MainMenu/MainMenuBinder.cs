using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
    public class MainMenuBinder
    {
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(AdFrame.URL, typeof(AdFrame));
            UIObjectFactory.SetPackageItemExtension(GunsFrame.URL, typeof(GunsFrame));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgcbh7h", typeof(comGun));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgcbh7i", typeof(comProperty));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgcbh7j", typeof(panelGunDetail));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgfzj94", typeof(TopFrame));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgfzj97", typeof(comGold));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgfzj98", typeof(comDiamond));
            UIObjectFactory.SetPackageItemExtension(MainMenuFrame.URL, typeof(MainMenuFrame));
            UIObjectFactory.SetPackageItemExtension(SettingFrame.URL, typeof(SettingFrame));
            UIObjectFactory.SetPackageItemExtension(GmFrame.URL, typeof(GmFrame));
            UIObjectFactory.SetPackageItemExtension(QuitFrame.URL, typeof(QuitFrame));
            UIObjectFactory.SetPackageItemExtension(AvatarFrame.URL, typeof(AvatarFrame));
            UIObjectFactory.SetPackageItemExtension(GunShopFrame.URL, typeof(GunShopFrame));
            UIObjectFactory.SetPackageItemExtension(AvatarBoxFrame.URL, typeof(AvatarBoxFrame));
            UIObjectFactory.SetPackageItemExtension(BoxRewardFrame.URL, typeof(BoxRewardFrame));
            UIObjectFactory.SetPackageItemExtension(HomeFrame.URL, typeof(HomeFrame));
            UIObjectFactory.SetPackageItemExtension(TipFrame.URL, typeof(TipFrame));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgwvbfc", typeof(btnMenu));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgwvbfd", typeof(comLevel));
            UIObjectFactory.SetPackageItemExtension("ui://8aezsdjgwvbfe", typeof(panelLv));
        }
    }
}
