/*
 * Shows and hides the loading screen in response to view events, loading its frame from its own
 * "Loading" package instead of the main menu package.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Loading;

namespace EvtaLio.RageRoad
{
    public class LoadingView : BaseView
    {
        private LoadingFrame _frame;

        public LoadingView()
        {
            PackagePath = "UI";
            packageName = "Loading";
            frameName = "LoadingFrame";
            // 100 is the largest SortOrder among these views.
            SortOrder = 100;

            EventSys.Instance.AddHandler(ViewEvent.ShowLoading, ShowLoading);
            EventSys.Instance.AddHandler(ViewEvent.HideLoading, HideLoading);
        }

        private void ShowLoading(object p1, object p2)
        {
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Loading);
        }

        private void HideLoading(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Loading);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _frame = obj as LoadingFrame;
        }
    }
}
