/*
 * Lists avatar boxes supplied as a List<AvatarBoxData> in the show or refresh event, and lets the
 * player open them. The virtual list renders each box from _datas by index and stores the data on
 * its button. The click handler reads that data back, then either opens a free box or requests a
 * rewarded ad. The back button starts hidden and appears only after a refresh event, and leaving
 * requests an interstitial ad.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class AvatarBoxView : BaseView
    {
        AvatarBoxFrame _aBoxFrame;

        List<AvatarBoxData> _datas;

        public AvatarBoxView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "AvatarBoxFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowAvatarBoxView, ShowView);
            EventSys.Instance.AddHandler(ViewEvent.HideAvatarBoxView, HideView);
            EventSys.Instance.AddHandler(ViewEvent.RefreshAvatarBoxView, RefreshView);
        }

        private void RefreshView(object p1, object p2)
        {
            // The payload must be a List<AvatarBoxData>, since its Count is read right after.
            _datas = p1 as List<AvatarBoxData>;

            _aBoxFrame.listBoxes.numItems = _datas.Count;

            // Reveals the back button that OnCreated hid, so the player can leave only after a
            // refresh.
            _aBoxFrame.btnBack.visible = true;
        }

        private void ShowView(object p1,object p2)
        {
           _datas = p1 as List<AvatarBoxData>;
           Prepare();
           ViewSys.Instance.ShowView(ViewType.AvatarBox);
        }

        private void HideView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.AvatarBox);
        }


        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _aBoxFrame = obj as AvatarBoxFrame;
            _aBoxFrame.btnBack.onClick.Add(OnClickClose);

            _aBoxFrame.listBoxes.SetVirtual();
            _aBoxFrame.listBoxes.itemRenderer = BoxRender;
            // _datas must already be set by ShowView. numItems sets how many rows BoxRender is
            // asked to draw.
            _aBoxFrame.listBoxes.numItems = _datas.Count;

            _aBoxFrame.btnBestReward.icon = GetAvatarIcon();
            _aBoxFrame.btnBack.visible = false;
        }

        /// <summary>
        /// Returns the icon of the first box of type Avatar, in list order. When no such box
        /// exists, it returns the question-mark placeholder.
        /// </summary>
        private string GetAvatarIcon()
        {
            foreach (var item in _datas)
            {
                if(item.BoxType == BoxType.Avatar)
                {
                    return "Tex/Avatar/" + item.AvatarConfig.Icon;
                }
            }

            return "Tex/Avatar/shop_question";
        }

        private void OnClickClose()
        {
            HideView(null, null);
            EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickAvatarBoxQuit, null);
        }

        private void BoxRender(int index, GObject obj)
        {
            btnAvatarBox box = obj as btnAvatarBox;
            AvatarBoxData boxData = _datas[index];
            // The box state name, such as "freeBox" or "adBox", selects the controller page.
            box.ctlType.selectedPage = boxData.BoxState.ToString();
            box.title = "+" + boxData.CoinCount;
            if (boxData.AvatarConfig != null)
            {
                box.icon = "Tex/Avatar/" + boxData.AvatarConfig.Icon;
            }
          
            // Stored on the button so OnClickBox can recover the box without an index.
            box.data = boxData;
            box.onClick.Add(OnClickBox);
        }

        private void OnClickBox(EventContext context)
        {
            AvatarBoxData boxData = (context.sender as GButton).data as AvatarBoxData;
            // Only free and ad boxes react. A click on a box in any other state is ignored.
            switch (boxData.BoxState)
            {
                case BoxState.freeBox:
                    EventSys.Instance.SendEvent(InputEvent.OpenAvatarBox, boxData, null);
                    break;
                case BoxState.adBox:
                    // The box is passed as the second event argument, alongside the reward type.
                    EventSys.Instance.SendEvent(LogicEvent.SDKShowRewardAdView, RewardVideoType.AvataShopChooseBox, boxData);
                    break;
            }
        }
    }
}
