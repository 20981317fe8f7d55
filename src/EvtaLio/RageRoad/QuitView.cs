/*
 * Shows a quit dialog on a view event, offering to end the application or to close the dialog and
 * send a resume event; only a show handler is registered, so the dialog hides only through its
 * resume button.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class QuitView : BaseView
    {
        private QuitFrame _quitFrame;

        public QuitView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "QuitFrame";
            SortOrder = 20;

            EventSys.Instance.AddHandler(ViewEvent.ShowQuitView, ShowView);
        }

        private void ShowView(object p1, object p2)
        {
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Quit);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Quit);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _quitFrame = obj as QuitFrame;
            _quitFrame.btnHome.onClick.Add(OnClickQuit);
            _quitFrame.btnResume.onClick.Add(OnClickResume);
        }

        private void OnClickQuit()
        {
            // Unity's Application.Quit ends the player; it has no effect in the editor.
            Application.Quit();
        }

        private void OnClickResume()
        {
            // The dialog is hidden first, then the fight resume event is sent.
            HideView(null, null);
            EventSys.Instance.SendEvent(InputEvent.FightPauseResume);
        }
    }
}
