/*
 * Shows a short tip popup. The show event carries a TipType, and its integer value is used as the
 * id of the text to display. OnCreated sets that text and plays the show animation, whose end
 * callback hides the view.
 */
using FairyGUI;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class TipView : BaseView
    {
        private UI.MainMenu.TipFrame _tipFrame;
        private TipType _tipType;

        public TipView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "TipFrame";
            SortOrder = 25;

            EventSys.Instance.AddHandler(ViewEvent.ShowTipView, ShowView);
        }

        private void ShowView(object p1, object p2)
        {
            // The payload is unboxed, so p1 must be a boxed TipType.
            _tipType = (TipType)p1;

            if (_tipFrame != null)
            {
                // A show animation still running from an earlier tip is stopped before the view is
                // prepared again.
                _tipFrame.AnimShow.Stop();
            }
            Prepare();

            ViewSys.Instance.ShowView(ViewType.Tip);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Tip);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _tipFrame = obj as UI.MainMenu.TipFrame;

            _tipFrame.title.text = GameUtil.GetText((int)_tipType);

            _tipFrame.AnimShow.Play(OnAnimEnd);
        }

        private void OnAnimEnd()
        {
            HideView(null, null);
        }
    }
}
