/*
 * Registers generated MainMenu component classes with FairyGUI's object factory, keyed by each
 * component's package URL. Objects created from those package items are then built as the typed
 * classes, so views can cast created objects such as SettingFrame or TipFrame straight to their
 * types. BindAll must run before any of these components are created. A component whose URL is not
 * registered here comes back as a plain FairyGUI object, and the views' "as" casts then yield
 * null.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EvtaLio.RageRoad.UI.MainMenu
{
    public class MainMenuBinder
    {
        public static void BindAll()
        {
            // Each call maps one package item URL to one generated class.
            UIObjectFactory.SetPackageItemExtension(AdFrame.URL, typeof(AdFrame));
            UIObjectFactory.SetPackageItemExtension(GunsFrame.URL, typeof(GunsFrame));
            UIObjectFactory.SetPackageItemExtension(comGun.URL, typeof(comGun));
            UIObjectFactory.SetPackageItemExtension(comProperty.URL, typeof(comProperty));
            UIObjectFactory.SetPackageItemExtension(panelGunDetail.URL, typeof(panelGunDetail));
            UIObjectFactory.SetPackageItemExtension(TopFrame.URL, typeof(TopFrame));
            UIObjectFactory.SetPackageItemExtension(comGold.URL, typeof(comGold));
            UIObjectFactory.SetPackageItemExtension(comDiamond.URL, typeof(comDiamond));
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
            // The small widgets that sit inside frames are registered too, so they are built as
            // their typed classes as well.
            UIObjectFactory.SetPackageItemExtension(btnMenu.URL, typeof(btnMenu));
            UIObjectFactory.SetPackageItemExtension(comLevel.URL, typeof(comLevel));
            UIObjectFactory.SetPackageItemExtension(panelLv.URL, typeof(panelLv));
        }
    }
}
