/*
 * Shows a fixed-size shop list of guns whose rows are either owned, buyable for coins or, for at
 * most one row, unlockable by a reward ad. ShowGShop takes the gun table rows and the player's
 * GunData, marks the ad row, then prepares and shows the view. OnCreated sets up a virtual list
 * whose renderer reads _data, _isAdAble and _playerData by row index. A click either asks for a
 * reward ad or sends a buy event. RefreshGunData swaps in new ownership data and re-renders the
 * list.
 */
using System.Collections.Generic;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using FairyGUI;

namespace EvtaLio.RageRoad
{
    public class GunShopView : BaseView
    {
        private GunShopFrame _gsFrame;
        private List<PlayerGunTableData> _data;
        /// <summary>
        /// Parallel to _data by index, and only the first gun with Ad set is true; Ad flags false,
        /// true, true give false, true, false.
        /// </summary>
        private List<bool> _isAdAble;
        private GunData _playerData;

        public GunShopView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "GunShopFrame";
            SortOrder = 10;
            EventSys.Instance.AddHandler(ViewEvent.ShowGunShopView, ShowGShop);
            EventSys.Instance.AddHandler(ViewEvent.HideGunShopView, HideGShop);
            EventSys.Instance.AddHandler(LogicEvent.RefreshGunData, RefreshGunData);

            //购买武器的时候背景闪烁
            EventSys.Instance.AddHandler(ViewEvent.GunViewNotEnough, ShowNotEnough);
        }

        private void RefreshGunData(object p1, object p2)
        {
            // Before the frame exists the payload is ignored, and the GunData passed to ShowGShop
            // is what the first render uses.
            if(_gsFrame != null)
            {
                _playerData = p1 as GunData;
                _gsFrame.listGuns.RefreshVirtualList();
            }
        }

        private void ShowGShop(object p1, object p2)
        {
            _data = p1 as List<PlayerGunTableData>;
            _isAdAble = new List<bool>();
            bool hasAd = false;
            foreach (var gun in _data)
            {
                if (gun.Ad && !hasAd)
                {
                    hasAd = true;
                    _isAdAble.Add(true);
                }
                else
                {
                    _isAdAble.Add(false);
                }
            }
            _playerData = p2 as GunData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.GunShop);
        }

        private void HideGShop(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.GunShop);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _gsFrame = obj as GunShopFrame;

            _gsFrame.btnBack.onClick.Add(OnClickBack);
            _gsFrame.listGuns.SetVirtual();
            _gsFrame.listGuns.itemRenderer = GunsRenderer;
            // The count is a constant, not _data.Count, so _data and _isAdAble need at least that
            // many entries for the renderer's index lookups.
            _gsFrame.listGuns.numItems = GameConstants.GunShopCount;  //固定3把枪
        }

        private void GunsRenderer(int index, GObject obj)
        {
            btnShop gunBtn = obj as btnShop;
            
            gunBtn.icon = "Tex/Guns/" + _data[index].Icon;

            gunBtn.title = _data[index].Price.ToString();
            // "collected" is the default page and is replaced below only for guns the player does
            // not own.
            gunBtn.ctlState.selectedPage = "collected";

            bool isOwn = _playerData.GunIds.Contains(_data[index].GunId);
            bool isAdAble = _isAdAble[index];

            if(!isOwn)
            {
                gunBtn.ctlState.selectedPage = isAdAble ? "ad" : "unCollected";
            }
            // Owned rows ignore touches, so an owned gun cannot be bought again.
            gunBtn.touchable = !isOwn;

            gunBtn.onClick.Add(OnClickBuy);
            // The row index is stored on the button so OnClickBuy can find the matching _data and
            // _isAdAble entries.
            gunBtn.data = index;
        }
        
        private void OnClickBuy(EventContext context)
        {
            int index = (int)((context.sender as GButton).data);
            PlayerGunTableData gunData = _data[index];
            // The ad row requests a reward video that carries the gun row; other rows send a
            // normal buy event.
            if (_isAdAble[index])
            {
                EventSys.Instance.SendEvent(LogicEvent.SDKShowRewardAdView, RewardVideoType.GunShopGetItem, gunData);
            }
            else
            {
                EventSys.Instance.SendEvent(InputEvent.OnClickBuyGun, gunData);
            }
        }

        private void ShowNotEnough(object p1, object p2)
        {
            // Requires OnCreated to have run, because _gsFrame is used without a check.
            _gsFrame.AnimNotEnough.Play();
        }

        private void OnClickBack()
        {
            // The interstitial request is sent before the shop hides.
            EventSys.Instance.SendEvent(LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickGunShopQuit);
            HideGShop(null, null);
        }
    }
}
