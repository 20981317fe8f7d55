/*
 * Opens and closes a simple screen on show and hide view events; the only button, back, hides it
 * again through the same HideView path used by the hide event.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;

namespace EvtaLio.RageRoad
{
    public class HomeView : BaseView
    {
        private HomeFrame _homeFrame;

        public HomeView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "HomeFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowHomeView, ShowView);
            EventSys.Instance.AddHandler(ViewEvent.HideHomeView, HideView);
        }

        private void ShowView(object p1, object p2)
        {
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Home);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Home);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);

            _homeFrame = obj as HomeFrame;

            _homeFrame.btnBack.onClick.Add(OnClickBack);
        }
        
        private void OnClickBack()
        {
            // Closing goes through the same HideView used by the HideHomeView event.
            HideView(null, null);
        }
    }
}
