/*
 * Shows the top bar with the player's gold and a frame rate readout. Showing stores GamerData,
 * prepares the view and displays it. OnCreated draws the stored data and picks the notch and FPS
 * layout pages. Refresh events update the labels only after the frame exists. The FPS text is
 * written only while the FPS page is selected.
 */
using FairyGUI;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class TopView : BaseView
    {
        UI.MainMenu.TopFrame _topFrame;

        private GamerData _gamerData;

        public TopView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "TopFrame";
            SortOrder = 15;

            EventSys.Instance.AddHandler(ViewEvent.ShowTopView, ShowTop);
            EventSys.Instance.AddHandler(ViewEvent.HideTopView, HideTop);
            EventSys.Instance.AddHandler(LogicEvent.RefreshGamerData, RefreshData);
            EventSys.Instance.AddHandler(LogicEvent.RefreshFPSData, RefreshFPSData);
        }

        private void ShowTop(object p1, object p2)
        {
            _gamerData = p1 as GamerData;
            Prepare();

            ViewSys.Instance.ShowView(ViewType.Top);
        }

        private void HideTop(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Top);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _topFrame = obj as UI.MainMenu.TopFrame;
            // This redraws from the data saved by ShowTop, because refresh events that arrive
            // before the frame exists are ignored.
            RefreshData(_gamerData, null);
            _topFrame.screenState.SetSelectedPage(WJUtils.IsAndroidNotchSupport() ? "notch" : "normal");
            _topFrame.ctlFps.SetSelectedPage(CatDebug.Enable ? "show" : "hide");
        }

        public void RefreshData(object p1, object p2)
        {
            if(_topFrame != null)
            {
                _gamerData = p1 as GamerData;
                _topFrame.gold.numGold.text = _gamerData.Golds.ToString();
                _topFrame.diamond.numGold.text = _gamerData.Diamonds.ToString();
                // The diamond count is written but the diamond widget stays hidden.
                _topFrame.diamond.visible = false;
            }
        }

        public void RefreshFPSData(object p1, object p2)
        {
            // The payload must be a boxed float, or the unboxing cast throws. The "f0" format
            // rounds to whole frames, so 59.6 shows as 60.
            float fps = (float)p1;

            if(_topFrame != null && _topFrame.ctlFps.selectedPage == "show")
            {
                _topFrame.numFps.text = fps.ToString("f0");
            }
        }
    }
}
