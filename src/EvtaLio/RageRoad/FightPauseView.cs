/*
 * Shows and hides the in-fight pause frame in response to event-bus messages, and turns its button
 * clicks back into input events. Settings arrive with the show or refresh event and are pushed
 * into the options panel once the frame exists. Resume, the options panel's close button and home
 * all go through the same hide path, which emits a resume event only if the view was visible.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.Fight;

namespace EvtaLio.RageRoad
{
    public class FightPauseView : BaseView
    {
        FightPauseFrame _pauseFrame;
        SettingData _setting;

        public FightPauseView()
        {
            PackagePath = "UI";
            packageName = "Fight";
            frameName = "FightPauseFrame";
            SortOrder = 20;

            // Handlers are registered once in the constructor, so they can run before the frame is
            // created; the ones that touch _pauseFrame check it for null.
            EventSys.Instance.AddHandler(ViewEvent.ShowFightPause, ShowFightPause);
            EventSys.Instance.AddHandler(ViewEvent.HideFightPause, HideFightPause);
            EventSys.Instance.AddHandler(LogicEvent.RefreshSettingData, RefreshSettingView);
            EventSys.Instance.AddHandler(LogicEvent.PlayUiButtonSound, PlayUiSound);
        }
        void RefreshSettingView(object p1 , object p2)
        {
            _setting = p1 as SettingData;
            if (_pauseFrame != null) 
            {
                UIUtils.RefreshPaneOptions(_pauseFrame.panelOptions as panelOptions, _setting);
            }
        }

        void ShowFightPause(object p1,object p2)
        {
            _setting = p1 as SettingData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.FightPause);
        }
        void HideFightPause(object p1,object p2)
        {
            // Resume is sent only while the view is showing, so a second hide, or a hide before
            // any show, does not resume twice.
            if (IsShowing())
            {
                EventSys.Instance.SendEvent(InputEvent.FightPauseResume, null, null);
            }
            ViewSys.Instance.HideView(ViewType.FightPause);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _pauseFrame = obj as FightPauseFrame;

            _pauseFrame.btnResume.onClick.Add(OnClickContinue);
            _pauseFrame.btnHome.onClick.Add(OnClickQuit);
            _pauseFrame.btnGM.onClick.Add(OnClickGm);
            bool isActive = CatDebug.Enable;
            _pauseFrame.ctlDebug.selectedPage = isActive ? "true" : "false";

            panelOptions opt = _pauseFrame.panelOptions as panelOptions;
            opt.btnClose.onClick.Add(OnClickContinue);
            UIUtils.InitPanelOptions(opt, _setting);
        }

        void OnClickGm()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickGm, null, null);
        }

        void OnClickQuit()
        {
            // Hiding first means the resume event goes out before FightQuit.
            HideFightPause(null,null);
            EventSys.Instance.SendEvent(InputEvent.FightQuit, null, null);
        }
        void OnClickContinue()
        {
            HideFightPause(null,null);
        }

        void PlayUiSound(object p1 , object p2)
        {
            if (_pauseFrame != null)
            {
                // Reuses the home button's configured click sound and volume scale, so any UI
                // button sound played through this event matches it.
                FairyGUI.Stage.inst.PlayOneShotSound(_pauseFrame.btnHome.sound.nativeClip, _pauseFrame.btnHome.soundVolumeScale);
            }
        }
    }
}
