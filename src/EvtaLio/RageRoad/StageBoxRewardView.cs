/*
 * Shows the box reward popup. A show event stores the reward data, prepares the view and displays
 * it. OnCreated builds a virtual reward list sized from that data. Skipping hides the view and
 * then requests an interstitial ad. The ad button requests a rewarded video for the treasure box.
 */
using FairyGUI;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class StageBoxRewardView : BaseView
    {
        private UI.MainMenu.BoxRewardFrame _boxFrame;
        private StageBoxRewardData _boxData;

        public StageBoxRewardView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "BoxRewardFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowBoxRewardView, ShowView);
            EventSys.Instance.AddHandler(ViewEvent.HideBoxRewardView, HideView);
        }

        private void ShowView(object p1, object p2)
        {
            // OnCreated reads _boxData for the list size and the entries, so it is stored before
            // the view is prepared.
            _boxData = p1 as StageBoxRewardData;
            Prepare();

            ViewSys.Instance.ShowView(ViewType.BoxReward);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.BoxReward);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _boxFrame = obj as UI.MainMenu.BoxRewardFrame;

            // A virtual list reuses item objects, so ListRewardRender sets the page and the
            // content each time an item is drawn.
            _boxFrame.listRewards.SetVirtual();
            _boxFrame.listRewards.itemRenderer = ListRewardRender;
            // The item count comes from the data. With an ItemCount of 2, row 0 shows the coin
            // entry and row 1 shows the avatar entry.
            _boxFrame.listRewards.numItems = _boxData.ItemCount;

            _boxFrame.btnSkip.onClick.Add(OnClickSkip);
            _boxFrame.btnAd.onClick.Add(OnClickAd);
        }

        private void OnClickAd()
        {
            EventSys.Instance.SendEvent(LogicEvent.SDKShowRewardAdView, RewardVideoType.GetTreasureBox, null);
        }

        private void OnClickSkip()
        {
            HideView(null, null);
            EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickNothanks, null);
        }

        private void ListRewardRender(int index, GObject obj)
        {
            UI.Common.btnBoxReward item = obj as UI.Common.btnBoxReward;
            // Index 0 is always the coin reward; with a CoinCount of 50 its title reads "+50".
            if (index == 0)
            {
                item.ctlType.selectedPage = "coin";
                item.title = "+" + _boxData.CoinCount;
            } else if (index == 1)
            {
                item.ctlType.selectedPage = "avatar";
                // The icon is a resource path built from the reward config's Icon name.
                item.icon = "Tex/Avatar/" + _boxData.Config.Icon;
            }
        }
    }
}
