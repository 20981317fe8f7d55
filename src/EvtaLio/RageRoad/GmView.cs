/*
 * Runs a panel of test controls in which nearly every button only broadcasts an input, view or
 * logic event, so game-side handlers do the real work. The constructor subscribes to show, hide
 * and refresh events. ShowGmView stores the GmData payload before the view is prepared and shown.
 * OnCreated binds every button and then syncs the two bullet checkboxes and the AB page from
 * current state. RefreshGmView is the only place the checkboxes are set, and it does nothing until
 * a frame exists.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;

namespace EvtaLio.RageRoad
{
    public class GmView : BaseView
    {
        /// <summary>
        /// Null until OnCreated runs; RefreshGmView checks it so refresh events that arrive earlier
        /// are harmless.
        /// </summary>
        private GmFrame _gmFrame;
        /// <summary>
        /// Replaced by both the show and refresh payloads; RefreshGmView reads it without a check,
        /// so p1 must be a GmData whenever the frame exists.
        /// </summary>
        private GmData _gmData;

        public GmView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "GmFrame";
            SortOrder = 20;

            // Registered in the constructor, so these events are handled even before any frame has
            // been created.
            EventSys.Instance.AddHandler(ViewEvent.ShowGmView, ShowGmView);
            EventSys.Instance.AddHandler(ViewEvent.HideGmView, HideGmView);
            EventSys.Instance.AddHandler(LogicEvent.RefreshGmData, OnRefreshGmData);
        }

        private void OnRefreshGmData(object p1, object p2)
        {
            _gmData = p1 as GmData;
            RefreshGmView(); 
        }

        private void RefreshGmView()
        {
            // Before creation only _gmData is updated; OnCreated calls this method again, so the
            // checkboxes still catch up.
            if(_gmFrame != null)
            {
                _gmFrame.btnDisableEnemyBullet.selected = _gmData.DisableEnemyBullet;
                _gmFrame.btnDisableHeroBullet.selected = _gmData.DisableHeroBullet;
            }
        }

        private void ShowGmView(object p1, object p2)
        {
            _gmData = p1 as GmData;
            // Stored before Prepare and ShowView so any later RefreshGmView, including the one in
            // OnCreated, reads this payload.
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Gm);
        }

        private void HideGmView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Gm);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);

            _gmFrame = obj as GmFrame;
            _gmFrame.btnWin.onClick.Add(OnClickWin);
            _gmFrame.btnLose.onClick.Add(OnClickLose);
            _gmFrame.btnClose.onClick.Add(OnClickClose);//关闭界面
            _gmFrame.btnTip1.onClick.Add(OnClickTip1);
            _gmFrame.btnTip2.onClick.Add(OnClickTip2);
            _gmFrame.btnClear.onClick.Add(OnClickClear);//重置数据
            _gmFrame.btnHead.onClick.Add(OnClickHead);
            _gmFrame.btnCloth.onClick.Add(OnClickCloth);
            _gmFrame.btnTrousers.onClick.Add(OnClickTrousers);
            _gmFrame.btnGuns.onClick.Add(OnClickGun);
            _gmFrame.btnCoins.onClick.Add(OnClickCoin);
            _gmFrame.btnDiamonds.onClick.Add(OnClickDiamond);
            _gmFrame.btnGunShop.onClick.Add(OnClickGunShop);
            _gmFrame.btnAvatarBox.onClick.Add(OnClickAvatarBox);
            _gmFrame.btnStageBox.onClick.Add(OnClickStageBox);
            _gmFrame.btnDisableEnemyBullet.onClick.Add(OnClickDisableEnemyBullet);
            _gmFrame.btnDisableHeroBullet.onClick.Add(OnClickDisableHeroBullet);
            _gmFrame.btnSkipStage.onClick.Add(OnClickSkipStage);

            _gmFrame.btnChangeABType.onClick.Add(OnClickChangeAbType);
            // Checkbox states come from _gmData, not from the clicks, so a frame created after a
            // refresh still shows the latest values.
            RefreshGmView();
            // The AB controller's page names match the strings returned for the current AB type.
            _gmFrame.ctlABType.SetSelectedPage(ABTestMgr.Instance.GetABTypeStr());
        }

        private void OnClickChangeAbType()
        {
            // The returned group name serves twice: as the controller page and, parsed below, as
            // the enum value handed to ABTestMgr.
            string typeStr = AbTest.ChangeGroup();
            _gmFrame.ctlABType.SetSelectedPage(typeStr);
            // Enum.Parse throws ArgumentException if typeStr is not an ABTestType member name.
            ABTestType type = (ABTestType)(System.Enum.Parse(typeof(ABTestType), typeStr)); 
            ABTestMgr.Instance.SetTestType(type);
        }

        private void OnClickSkipStage()
        {
            int val = -1;
            // Empty or non-numeric text sends nothing; text "12" sends stage 12 with
            // GmChangeStage.
            if (int.TryParse(_gmFrame.numStage.text, out val))
            {
                EventSys.Instance.SendEvent(InputEvent.GmChangeStage, val);
            }
        }

        private void OnClickGunShop()
        {
            // The panel is hidden before the other view is requested, so it does not stay open
            // over it.
            HideGmView(null, null);
            EventSys.Instance.SendEvent(InputEvent.OpenGunShop);
        }
        
        private void OnClickAvatarBox()
        {
            HideGmView(null, null);
            EventSys.Instance.SendEvent(InputEvent.OpenAvatarBoxView);
        }

        private void OnClickStageBox()
        {
            HideGmView(null, null);
            EventSys.Instance.SendEvent(InputEvent.GmOpenStageBox);
        }

        private void OnClickGun()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickGun);
        }

        private void OnClickCoin()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickCoin);
        }

        private void OnClickDiamond()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickDiamond);
        }

        private void OnClickHead()
        {
            // The three avatar buttons share one event and differ only in the AvatarType argument.
            EventSys.Instance.SendEvent(InputEvent.GmClickAvatar, AvatarType.Head);
        }

        private void OnClickCloth()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickAvatar, AvatarType.Cloth);
        }

        private void OnClickTrousers()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickAvatar, AvatarType.Trousers);
        }

        private void OnClickDisableEnemyBullet()
        {
            // Only reports the click; the checkbox state is overwritten by RefreshGmView when a
            // RefreshGmData event brings new GmData.
            EventSys.Instance.SendEvent(InputEvent.GmClickDisableEnemyBullet);
        }
         private void OnClickDisableHeroBullet()
        {
            EventSys.Instance.SendEvent(InputEvent.GmClickDisableHeroBullet);
        }

        private void OnClickClear()
        {
            EventSys.Instance.SendEvent(LogicEvent.ClearRecord);
        }

        private void OnClickWin()
        {
            // The fight result is sent first, then the panel closes.
            EventSys.Instance.SendEvent(InputEvent.GmFightWin);
            OnClickClose(null);
        }

        private void OnClickLose()
        {
            EventSys.Instance.SendEvent(InputEvent.GmFightLose);
            OnClickClose(null);
        }
        /// <summary>
        /// Has the click-callback signature but ignores context, which lets OnClickWin and
        /// OnClickLose pass null.
        /// </summary>
        private void OnClickClose(EventContext context)
        {
            HideGmView(null, null);
        }

        private void OnClickTip1(EventContext context)
        {
            // Each tip button opens the tip view with one fixed TipType.
            EventSys.Instance.SendEvent(ViewEvent.ShowTipView,TipType.NetError);
        }
        private void OnClickTip2(EventContext context)
        {
            EventSys.Instance.SendEvent(ViewEvent.ShowTipView,TipType.AdNotReady);
        }
    }
}
