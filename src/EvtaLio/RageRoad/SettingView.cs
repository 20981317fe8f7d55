/*
 * Runs the settings screen through events. The constructor subscribes to show, hide, data-refresh
 * and button-sound events. Showing stores the settings data, calls Prepare and then asks ViewSys
 * to display the view. OnCreated binds the frame's buttons and fills the option panel from the
 * stored data. A refresh event updates the stored data and redraws the panel only once the frame
 * exists.
 */
using FairyGUI;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class SettingView : BaseView
    {
        private UI.MainMenu.SettingFrame _settingFrame;
        private SettingData _setting;

        public SettingView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "SettingFrame";
            SortOrder = 15;

            EventSys.Instance.AddHandler(ViewEvent.ShowSetting, ShowSetting);
            EventSys.Instance.AddHandler(ViewEvent.HideSetting, HideSetting);
            EventSys.Instance.AddHandler(LogicEvent.RefreshSettingData, RefreshSettingView);
            EventSys.Instance.AddHandler(LogicEvent.PlayUiButtonSound, PlayUiSound);
        }

        private void RefreshSettingView(object p1, object p2)
        {
            // The data is kept even before the frame exists, so a later OnCreated fills the panel
            // with the newest values.
            _setting = p1 as SettingData;
            if (_settingFrame != null)
            {
                UIUtils.RefreshPaneOptions(_settingFrame.panelOptions as UI.Common.panelOptions, _setting);
            }
        }

        private void ShowSetting(object p1, object p2)
        {
            // OnCreated reads _setting, so the data is stored before the view is prepared and
            // shown.
            _setting = p1 as SettingData;
            Prepare();

            ViewSys.Instance.ShowView(ViewType.Setting);
        }

        private void HideSetting(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Setting);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _settingFrame = obj as UI.MainMenu.SettingFrame;
            
            (_settingFrame.panelOptions as UI.Common.panelOptions).btnClose.onClick.Add(OnClickBack);
            _settingFrame.btnGM.onClick.Add(OnClickGm);
            _settingFrame.btnPrivate.onClick.Add(OnClickPrivate);
            // The controller pages are selected by their string names, so the package must name
            // them exactly "true" and "false".
            _settingFrame.ctlDebug.selectedPage = CatDebug.Enable ? "true" : "false";
            UIUtils.InitPanelOptions(_settingFrame.panelOptions as UI.Common.panelOptions, _setting);
        }

        private void OnClickPrivate()
        {
            WJUtils.OpenURL("https://www.studio.example/privacy_policy_zh.html", true);
        }

        private void OnClickGm()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickGm, null, null);
        }

        private void OnClickBack()
        {
            HideSetting(null, null);
        }

        private void PlayUiSound(object p1, object p2)
        {
            if (_settingFrame != null)
            {
                // Any UI click sound reuses the GM button's clip and volume; nothing plays until
                // the frame has been created.
                FairyGUI.Stage.inst.PlayOneShotSound(_settingFrame.btnGM.sound.nativeClip, _settingFrame.btnGM.soundVolumeScale);
            }
        }
    }
}
