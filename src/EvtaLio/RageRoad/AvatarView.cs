/*
 * Shows an avatar wardrobe with a live 3D hero model and lists of head, cloth and trouser parts.
 * Opening the view stores the AvatarData from the event. OnCreated then builds a pooled Hero,
 * wraps it in a GoWrapper inside the frame and dresses it from that data. The part list renders
 * the table for the selected AvatarType and marks collected, ad-unlocked and new parts; clicks
 * become events and change no data here. A RefreshAvatarData event replaces the data, redresses
 * the model and redraws the list and red points, and dragging the rotate button spins the model.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;

namespace EvtaLio.RageRoad
{


    public class AvatarView : BaseView
    {
        private AvatarFrame _avatarFrame;
        /// <summary>
        /// Holds NowAvatarIds and NewAvatarIds, both keyed by the AvatarType name such as "Head".
        /// </summary>
        private AvatarData _avatarData;
        /// <summary>
        /// Starts at Head and follows the type tab. Every part lookup uses it, so it must match the
        /// list on screen.
        /// </summary>
        private AvatarType _nowSelectType;
        /// <summary>
        /// Kept across openings, so later OnCreated calls point the same wrapper at each new hero
        /// clone.
        /// </summary>
        private GoWrapper _wrapper;

        private bool _isDragging = false;

        /// <summary>
        /// Last pointer position. It is updated on each move, so rotation uses only the change
        /// since the previous event.
        /// </summary>
        Vector2 _dragPos;

        public AvatarView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "AvatarFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowAvatarsView, ShowAvatarsView);
            EventSys.Instance.AddHandler(ViewEvent.HideAvatarsView, HideAvatarsView);
            EventSys.Instance.AddHandler(LogicEvent.RefreshAvatarData, RefreshData);
            _nowSelectType = AvatarType.Head;
        }

        private void ShowAvatarsView(object p1, object p2)
        {
            _avatarData = p1 as AvatarData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.Avatars);
        }

        private void HideAvatarsView(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.Avatars);
            // Returns the hero model to its pool. _wrapper must have been created by an earlier
            // OnCreated.
            _wrapper.wrapTarget.GetComponent<Hero>().Recycle();
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _avatarFrame = obj as AvatarFrame;

            _avatarFrame.listParts.SetVirtual();
            _avatarFrame.listParts.itemRenderer = PartListRenderer;
            _avatarFrame.listParts.onClickItem.Add(OnClickPart);
            // The item count equals the number of table rows for the current type.
            _avatarFrame.listParts.numItems = GameUtil.GetAvatarDataArr(_nowSelectType).Length;

            _avatarFrame.btnBack.onClick.Add(OnClickBack);
            _avatarFrame.ctlAvatar.onChanged.Add(OnAvatarTypeChanged);

            GameObject clone = PoolSys.Instance.CreateResource("Prefabs/Actors/Hero");
            Hero hero = clone.GetComponent<Hero>();
            hero.Init();
            hero.AsModel(true);

            clone.transform.localPosition = Vector3.back * 100;
            clone.transform.localScale = Vector3.one * 800;
            clone.transform.localEulerAngles = new Vector3(0, 90, 0);

            // The first opening creates the wrapper. Later openings reuse it and pass false to
            // SetWrapTarget for the new clone.
            if (_wrapper == null)
            {
                _wrapper = new GoWrapper(clone);
            }
            else
            {
                _wrapper.SetWrapTarget(clone, false);
            }

            _avatarFrame.posHero.SetNativeObject(_wrapper);
            GameUtil.SetAvatar(hero, _avatarData);
            _avatarFrame.btnRotate.draggable = true;
            _avatarFrame.btnRotate.onDragStart.Add(OnDragStart);
            _avatarFrame.btnRotate.onDragMove.Add(OnDragMove);
            _avatarFrame.btnRotate.onDragEnd.Add(OnDragEnd);

            // Saved so OnDragEnd can put the draggable button back where it started.
            _rotatePosRecord = _avatarFrame.btnRotate.position;

            SetRedPoint();
            _avatarFrame.listParts.ScrollToView(0);
        }

        /// <summary>
        /// Sets each type tab's badge from NewAvatarIds: shown with the count when that type has
        /// new parts, hidden at zero. The child index is the enum value, so listAvatar's children
        /// must follow AvatarType order.
        /// </summary>
        void SetRedPoint()
        {
            AvatarType[] arr =  (AvatarType[])System.Enum.GetValues(typeof(AvatarType));
            foreach (var avatarType in arr)
            {
                btnAvatar btn = _avatarFrame.listAvatar.GetChildAt((int)avatarType) as btnAvatar;
                var list = _avatarData.NewAvatarIds[avatarType.ToString()];
                btn.ctlState.SetSelectedPage(list.Count > 0 ? "show" : "hide");
                btn.textCount.text = list.Count.ToString();
            }
        }

        private void RefreshData(object p1, object p2)
        {
            _avatarData = p1 as AvatarData;

            // The event can arrive before the view or the model exists, so the model and the frame
            // are each checked before use.
            if (_wrapper != null && _wrapper.wrapTarget != null)
            {
                GameUtil.SetAvatar(_wrapper.wrapTarget.GetComponent<Hero>(), _avatarData);
            }

            if(_avatarFrame != null)
            {
                _avatarFrame.listParts.RefreshVirtualList();
                SetRedPoint();
            }
        }
        private void OnDragStart(EventContext context)
        {
            _isDragging = true;
            _dragPos = context.inputEvent.position;
        }
        private void OnDragEnd(EventContext context)
        {
            _isDragging = false;

            // Dragging moves the button itself. This puts it back, so only the model turns.
            _avatarFrame.btnRotate.position = _rotatePosRecord;
        }

        Vector3 _rotatePosRecord;

        private void OnDragMove(EventContext context)
        {
            Vector3 offset = context.inputEvent.position - _dragPos;
            _dragPos = context.inputEvent.position;

            // Half a degree per pixel, reversed. For example, a 40-pixel drag to the right turns
            // the model by -20 degrees about the up axis.
            _wrapper.wrapTarget.transform.Rotate(Vector3.up, -offset.x / 2);
        }

        private void OnAvatarTypeChanged()
        {
            // Casts the tab index to AvatarType, which relies on the tab order matching the enum.
            _nowSelectType = (AvatarType)_avatarFrame.listAvatar.selectedIndex;

            _avatarFrame.listParts.numItems = GameUtil.GetAvatarDataArr(_nowSelectType).Length;
            _avatarFrame.listParts.ScrollToView(0);
        }

        private void PartListRenderer(int index, GObject obj)
        {
            btnAvatarPart btn = obj as btnAvatarPart;

            IAvatarPart[] arr = GameUtil.GetAvatarDataArr(_nowSelectType);
            int rid = arr[index].Rid;
            string icon = "Tex/Avatar/" + arr[index].Icon;
            bool isCollected = RecordMgr.Instance.IsCollectedAvatar(_nowSelectType, rid);
            bool isAd = RecordMgr.Instance.IsAdAvatar(_nowSelectType, rid);
            // Shows the real icon when the part is collected or ad-unlocked, and the question-mark
            // placeholder otherwise.
            btn.icon = isCollected ? icon : isAd ? icon : "Tex/Avatar/shop_question";
            //图片按钮不能响应点击
            btn.touchable = (isCollected || isAd);
            // An ad part shows the "ad" page even if it is also collected. Every other part uses
            // "collected".
            btn.ctlState.SetSelectedPage(isAd ? "ad" : "collected");

            // Highlights the part currently worn for this type.
            btn.selected = rid == _avatarData.NowAvatarIds[_nowSelectType.ToString()];

            bool isNew = _avatarData.NewAvatarIds[_nowSelectType.ToString()].Contains(rid);
            btn.ctlRedPoint.SetSelectedPage(isNew ? "show" : "hide");
        }

        private void OnClickPart(EventContext context)
        {
            // The list's selectedIndex indexes the same table row array that PartListRenderer
            // used.
            int index = (context.sender as GList).selectedIndex;
            int rid = GameUtil.GetAvatarDataArr(_nowSelectType)[index].Rid;
            EventSys.Instance.SendEvent(InputEvent.OnClickSelectAvatar, _nowSelectType, rid);
            EventSys.Instance.SendEvent(LogicEvent.RemoveNewAvatar, _nowSelectType ,rid);
        }

        private void OnClickBack()
        {
            //请求删除new标识
            int index = _avatarFrame.listParts.selectedIndex;
            // selectedIndex is negative when nothing is selected, so no removal is sent in that
            // case.
            if (index >= 0 )
            {
                int rid = GameUtil.GetAvatarDataArr(_nowSelectType)[index].Rid;
                EventSys.Instance.SendEvent(LogicEvent.RemoveNewAvatar, _nowSelectType, rid);
            }

            EventSys.Instance.SendEvent(InputEvent.OnClickCloseAvatarView, null, null);
            HideAvatarsView(null, null);
        }
    }
}
