/*
 * Shows every gun in the table in a virtual list: owned guns show their icon and can be clicked,
 * others show a placeholder, and new guns get a red dot. Clicking an owned gun fills the detail
 * panel and records it in _nowGun. Closing sends that gun in both a detail event and a change-gun
 * event. ShowGunsView must supply the GunData before OnCreated reads the current gun id, and
 * RefreshGunData replaces it and re-renders.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;

namespace EvtaLio.RageRoad
{
    public class GunsView : BaseView
    {
        private GunsFrame _gunsFrame;
        private GunData _gunData;
        /// <summary>
        /// Set in OnCreated from NowGunId and again on each click; OnClickClose sends it.
        /// </summary>
        private PlayerGunTableData _nowGun;

        public GunsView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "GunsFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowGunsView, ShowGunsView);
            EventSys.Instance.AddHandler(ViewEvent.HideGunsView, HideGunsView);

            EventSys.Instance.AddHandler(LogicEvent.RefreshGunData, RefreshGunsView);
        }

        private void ShowGunsView(object p1, object p2)
        {
            _gunData = p1 as GunData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Guns);
        }

        private void HideGunsView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Guns);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);

            _gunsFrame = obj as GunsFrame;

            _gunsFrame.listGuns.SetVirtual();
            _gunsFrame.listGuns.itemRenderer = GunListRenderer;
            // One list item per entry in PlayerGunTableData.Arr, which the renderer indexes by the
            // same position.
            _gunsFrame.listGuns.numItems = PlayerGunTableData.Arr.Count;

            PlayerGunTableData nowGun = PlayerGunTableData.Dic[_gunData.NowGunId];
            SetPanelGun(nowGun);
            // The gun's position in Arr equals its list index; IndexOf returns -1 if the gun is
            // not in Arr.
            int index = PlayerGunTableData.Arr.IndexOf(nowGun);
            _gunsFrame.listGuns.selectedIndex = index;

            _gunsFrame.btnBack.onClick.Add(OnClickClose);
        }

        private void RefreshGunsView(object p1, object p2)
        {
            // Unlike the shop view, the data is stored even while the frame is null, so a later
            // OnCreated uses it.
            _gunData = p1 as GunData;
            if (_gunsFrame != null)
            {
                _gunsFrame.listGuns.RefreshVirtualList();
            }
        }

        private void OnClickClose()
        {
            // Without any click, _nowGun is still the gun from NowGunId set in OnCreated.
            EventSys.Instance.SendEvent(InputEvent.OnClickGunsDetail, _nowGun);
            EventSys.Instance.SendEvent(LogicEvent.ChangeGun, _nowGun);
            HideGunsView(null, null);
        }

        private void GunListRenderer(int index, GObject obj)
        {
            comGun gunObj = obj as comGun;
            PlayerGunTableData gun = PlayerGunTableData.Arr[index];
            bool isOwn = _gunData.GunIds.Contains(gun.Id);
            
            // The table row is stored on the item so OnClickGun can read it back from the sender.
            gunObj.data = gun;
            gunObj.loaderIcon.url = isOwn ? "Tex/Guns/" + gun.Icon : "Tex/Avatar/shop_question";
            // Only owned guns take touches, so only they can be chosen in the detail panel.
            gunObj.touchable = isOwn;

            gunObj.onClick.Add(OnClickGun);

            bool isNew = _gunData.NewGunIds.Contains(gun.Id);
            gunObj.ctlRedPoint.SetSelectedPage(isNew ? "show" : "hide");
        }

        private void OnClickGun(EventContext context)
        {
            PlayerGunTableData gun = (context.sender as GButton).data as PlayerGunTableData;
            SetPanelGun(gun);
            EventSys.Instance.SendEvent(InputEvent.OnClickGunsDetail, gun);
        }

        private void SetPanelGun(PlayerGunTableData gunData)
        {
            _nowGun = gunData;
            _gunsFrame.panelDetail.title.text = gunData.Name;
            _gunsFrame.panelDetail.loaderIcon.url = "Tex/Guns/" + gunData.Icon;
            // Stat values are used directly as controller page indexes; Ammo 3 selects the fourth
            // page.
            _gunsFrame.panelDetail.propAmmo.ctlVal.selectedIndex = gunData.Ammo;
            _gunsFrame.panelDetail.propReload.ctlVal.selectedIndex = gunData.Reload;
            _gunsFrame.panelDetail.propPower.ctlVal.selectedIndex = gunData.Power;
        }
    }
}
