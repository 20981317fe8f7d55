/*
 * Drives the in-fight HUD: it keeps a smoothed aim reticle, turns the reticle into a world-space
 * fire target, shows ammo and kill counters, and manages pooled floating widgets (headshot and
 * reload tips, per-unit health bars). Everything arrives through event-bus handlers registered in
 * the constructor. Logic sends world positions and values, and the view converts them to FairyGUI
 * coordinates and answers with aim-based events such as the hero fire point or the reticle's
 * horizontal offset. Pooled widgets are created and recycled with the same resource URL, and
 * HideFight returns all outstanding ones to the pool.
 */
using System.Collections.Generic;
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Fight;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    /// <summary>
    /// Pairs a unit id with its pooled health bar; Pos collects the unit's converted screen
    /// positions, and the bar is placed at Pos.GetPos() on each update.
    /// </summary>
    public class FightHpBar
    {
        public int Uid;
        public pBarHp Hp;
        public AverageList Pos;
        public FightHpBar(int uid , pBarHp hp)
        {
            Uid = uid;
            Hp = hp;
            Pos = new AverageList();
        }
    }

    public class FightView : BaseView
    {
        FightFrame _fFrame;
        FightData _data;

        /// <summary>
        /// Tips are queued in creation order, and each animation end recycles the oldest one, which
        /// assumes tips finish in the order they started.
        /// </summary>
        Queue<comHeadShoot> _headShoots;
        Queue<comReload> _reloads;

        /// <summary>
        /// Health bars keyed by unit uid: OnCreateHpBar adds, OnDestroyHpBar removes, and HideFight
        /// recycles all of them and starts an empty dictionary.
        /// </summary>
        Dictionary<int, FightHpBar> _hps;

        public FightView()
        {
            PackagePath = "UI";
            packageName = "Fight";
            frameName = "FightFrame";
            SortOrder = 10;
            _headShoots = new Queue<comHeadShoot>();
            _reloads = new Queue<comReload>();
            _hps = new Dictionary<int, FightHpBar>();
            EventSys.Instance.AddHandler(ViewEvent.ShowFight, ShowFight);
            EventSys.Instance.AddHandler(ViewEvent.HideFight, HideFight);
            EventSys.Instance.AddHandler(ViewEvent.RefreshFightData, SetFightData);
            EventSys.Instance.AddHandler(LogicEvent.RefreshFireDir, GetRayDir);
            EventSys.Instance.AddHandler(LogicEvent.ForceReSelect, ForceReSelect);
            EventSys.Instance.AddHandler(ViewEvent.RefreshAim, OnRefreshAim);
            EventSys.Instance.AddHandler(ViewEvent.ShowHeadShoot, OnShowHeadShoot);
            EventSys.Instance.AddHandler(ViewEvent.ShowReload, OnShowReload);
            EventSys.Instance.AddHandler(ViewEvent.CreateHpBar, OnCreateHpBar);
            EventSys.Instance.AddHandler(ViewEvent.UpdateHpBarPos, UpdateHpBarPos);
            EventSys.Instance.AddHandler(ViewEvent.UpdateHpBarVal, UpdateHpBarVal);
            EventSys.Instance.AddHandler(ViewEvent.DestroyHpBar, OnDestroyHpBar);
            EventSys.Instance.AddHandler(LogicEvent.RefreshHeroRot, OnRefreshHeroRot);
        }

        void OnRefreshHeroRot(object p1 , object p2)
        {
            if (_fFrame != null) 
            {
                // Maps the reticle's x to the range -1..1 around the frame's horizontal middle:
                // with width 1000, aim x 750 gives (750-500)/500 = 0.5, and x 0 gives -1.
                float halfScrW = _fFrame.width / 2f;
                float localCenterX = (_fFrame.aim.position.x - halfScrW) / halfScrW;
                EventSys.Instance.SendEvent(LogicEvent.RefreshAimDeltaX , localCenterX, null);
            }
        }

        void OnCreateHpBar(object p1 , object p2)
        {
            // Dictionary.Add throws if this uid already has a bar, so each uid must be destroyed
            // before it is created again.
            int uid = (int)p1;
            pBarHp hp = CreatePoolUI<pBarHp>("ui://80kactwzi9f9h");
            _fFrame.panelTips.AddChild(hp);
            FightHpBar fHp = new FightHpBar(uid , hp);
            _hps.Add(uid, fHp);
        }
        void UpdateHpBarPos(object p1 , object p2)
        {
            // Needs a bar created for this uid; the indexer throws KeyNotFoundException otherwise.
            int uid = (int)p1;
            Vector3 pos = (Vector3)p2;
            _hps[uid].Pos.Add(pos.WorldToFairyguiPos());
            _hps[uid].Hp.position = _hps[uid].Pos.GetPos();
        }

        void UpdateHpBarVal(object p1, object p2)
        {
            int uid = (int)p1;
            // The fraction is scaled by 100, e.g. 0.35 becomes 35.
            float val = (float)p2 * 100f;
            _hps[uid].Hp.value = val;
        }

        void OnDestroyHpBar(object p1, object p2)
        {
            int uid = (int)p1;
            if (_hps.ContainsKey(uid)) 
            {
                RecyclePoolUI("ui://80kactwzi9f9h", _hps[uid].Hp);
                _hps.Remove(uid);
            }
        }

        void OnShowReload(object p1 , object p2)
        {
            comReload reload = CreatePoolUI<comReload>("ui://80kactwz80r0f");
            _fFrame.panelTips.AddChild(reload);
            reload.position = _fFrame.posReload.position;
            reload.animShow.Play(OnReloadPlayEnd);
            _reloads.Enqueue(reload);
        }

        /// <summary>
        /// Called when any reload animation ends; the count check keeps it from dequeuing when the
        /// queue was already emptied, e.g. by HideFight.
        /// </summary>
        void OnReloadPlayEnd()
        {
            if (_reloads.Count > 0)
            {
                comReload reload = _reloads.Dequeue();
                RecyclePoolUI("ui://80kactwz80r0f" , reload);
            }
        }

        void OnShowHeadShoot(object p1 , object p2)
        {
            Vector2 pos = ((Vector3)p1).WorldToFairyguiPos();
            comHeadShoot shoot = CreatePoolUI<comHeadShoot>("ui://80kactwzrlxs9");
            _fFrame.panelTips.AddChild(shoot);
            shoot.position = pos;
            shoot.animShow.Play(OnHeadShootPlayEnd);
            _headShoots.Enqueue(shoot);
        }

        void OnHeadShootPlayEnd()
        {
            if (_headShoots.Count > 0)
            {
                comHeadShoot shoot = _headShoots.Dequeue();
                RecyclePoolUI("ui://80kactwzrlxs9", shoot);
            }
        }

        void OnRefreshAim(object p1, object p2)
        {
            // While the player drags the fire button, the reticle follows the finger only, so
            // target tracking is paused.
            if (_isDragging)
            {
                return;
            }

            // Skips a missing target, including an object whose string form is "null".
            if (p1 == null || p1.ToString().Equals("null"))
            {
                return;
            }

            Vector2 pos2 = ((p1 as Transform).position).WorldToFairyguiPos();
            _aimRecords.Add(pos2);
            int count = _aimRecords.Count;
            // The reticle sits at the mean of the newest CalAimCount (8) records, which smooths
            // jitter from a moving target; with fewer than 8 records it is not moved.
            if (_aimRecords.Count >= CalAimCount)
            {
                Vector3 aimPos = Vector3.zero;
                for (int i = 1; i <= CalAimCount; i++)
                {
                    aimPos += _aimRecords[count - i];
                }
                aimPos /= CalAimCount;
                _fFrame.aim.position = aimPos;
            }
            // Once the history is above 12 entries it is trimmed by one per call, keeping it short
            // while still holding more than the 8 needed.
            if (_aimRecords.Count > 12)
            {
                _aimRecords.RemoveAt(0);
            }
        }

        void GetRayDir(object p1, object p2)
        {
            // FairyGUI's global y grows downward while Unity screen y grows upward, so y is
            // flipped before building the camera ray.
            Vector2 screenPos = GRoot.inst.LocalToGlobal(_fFrame.aim.position);
            screenPos.y = Screen.height - screenPos.y;
            Ray ray = Camera.main.ScreenPointToRay(screenPos);

            Vector3 direction;
            RaycastHit hit;
            // Casts up to 100 units against GameConstants.RayMask; the sent value is the hit
            // point, or the point 100 units along the ray when nothing is hit.
            if (Physics.Raycast(ray, out hit, 100, GameConstants.RayMask))
            {
                direction = hit.point;
            }
            else
            {
                direction = ray.GetPoint(100);
            }
            EventSys.Instance.SendEvent(LogicEvent.SetHeroFireDir, direction, null);
        }

        void SetFightData(object p1, object p2)
        {
            _data = p1 as FightData;

            if (_fFrame != null)
            {
                _fFrame.textLevel.text = _data.StageInfo.Name;
                // Any exception from the two list refreshes is swallowed, so the teach state below
                // is still updated.
                try
                {
                    _fFrame.listEnemy.RefreshVirtualList();
                    _fFrame.bullets.listBullets.RefreshVirtualList();
                }
                catch
                {
                }
                _fFrame.ctlTeachState.selectedPage = _data.TeachData.NowStep.ToString();
            }
        }

        void ShowFight(object p1, object p2)
        {
            Prepare();
            _data = p1 as FightData;
            ViewSys.Instance.ShowView(ViewType.Fight);
        }

        void HideFight(object p1, object p2)
        {
            // Clearing the drag flag here keeps OnRefreshAim from staying blocked if the view is
            // hidden mid-drag.
            _isDragging = false;
            ViewSys.Instance.HideView(ViewType.Fight);
            while (_headShoots.Count > 0)
            {
                comHeadShoot shoot = _headShoots.Dequeue();
                RecyclePoolUI("ui://80kactwzrlxs9", shoot);
            }
            while (_reloads.Count > 0)
            {
                comReload reload = _reloads.Dequeue();
                RecyclePoolUI("ui://80kactwz80r0f", reload);
            }
            foreach (var item in _hps)
            {
                RecyclePoolUI("ui://80kactwzi9f9h" , item.Value.Hp);
            }
            // After all bars are recycled the map is replaced with an empty one, so a later
            // OnCreateHpBar can reuse any uid.
            _hps = new Dictionary<int, FightHpBar>();
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);
            _fFrame = obj as FightFrame;

            _aimRecords = new List<Vector3>();
            // OnCreated dereferences _data below, so a FightData must have arrived through
            // ShowFight or RefreshFightData before the frame is created.
            SetFightData(_data, null);
            _fFrame.btnPause.onClick.Add(OnClickPause);
            _fFrame.btnFire.onTouchBegin.Add(OnStartFire);
            _fFrame.btnFire.onTouchEnd.Add(OnStopFire);
            _fFrame.btnFire.draggable = true;
            // The fire button's own starting position; OnDragEnd snaps the dragged button back
            // here.
            _aimPosRecord = _fFrame.btnFire.position;
            _fFrame.btnFire.onDragStart.Add(OnDragStart);
            _fFrame.btnFire.onDragMove.Add(OnDragMove);
            _fFrame.btnFire.onDragEnd.Add(OnDragEnd);
            _fFrame.bullets.listBullets.SetVirtual();
            _fFrame.bullets.listBullets.itemRenderer = BulletsRender;
            _fFrame.bullets.listBullets.numItems = _data.logicHero.Gun.Data.Ammo;
            // Backdrop height is 30 per bullet plus 20, e.g. 6 rounds give 200.
            _fFrame.bullets.bg.height = _fFrame.bullets.listBullets.numItems * 30 + 20;
            _fFrame.listEnemy.SetVirtual();
            _fFrame.listEnemy.itemRenderer = EnemysRender;
            _fFrame.listEnemy.numItems = _data.StageInfo.FixedEnemys.Length + _data.StageInfo.RandomEnemysCount;
            _fFrame.aim.position = _fFrame.posCenter.position;
            _fFrame.screenState.SetSelectedPage(WJUtils.IsAndroidNotchSupport() ? "notch" : "normal");
            _fFrame.ctlTeachState.SetSelectedPage(_data.TeachData.NowStep.ToString());
        }

        void EnemysRender(int index, GObject item)
        {
            comEnemyLabel enemyLabel = item as comEnemyLabel;
            // The first KilledCount slots show full; e.g. 3 kills out of 10 slots fill indices
            // 0..2.
            bool isFull = index < _data.KilledCount;
            enemyLabel.ctlState.selectedPage = isFull ? "full" : "empty";
        }

        void BulletsRender(int index, GObject item)
        {
            comBulletLabel ctlItem = item as comBulletLabel;
            // Full slots sit at the end of the list: with Ammo 6 and AmmoLeft 4, indices 0 and 1
            // are empty and 2..5 are full. During a reload ReloadedCount takes AmmoLeft's place,
            // so slots refill as rounds are loaded.
            bool isFull = _data.logicHero.Gun.AmmoLeft + index >= _data.logicHero.Gun.Data.Ammo;
            if (_data.logicHero.Gun.State == GunState.Reload)
            {
                isFull = _data.logicHero.Gun.ReloadedCount + index >= _data.logicHero.Gun.Data.Ammo;
            }
            ctlItem.ctlState.selectedPage = isFull ? "full" : "empty";
        }

        void OnStartFire(EventContext context)
        {
            EventSys.Instance.SendEvent(InputEvent.StartFire, null, null);
        }

        void OnStopFire(EventContext context)
        {
            EventSys.Instance.SendEvent(InputEvent.StopFire, null, null);
        }

        bool _isDragging;
        Vector3 _aimPosRecord;
        Vector2 _dragPos;
        List<Vector3> _aimRecords;
        const int CalAimCount = 8;

        void OnDragStart(EventContext context)
        {
            _isDragging = true;
            _dragPos = context.inputEvent.position;
        }

        void OnDragEnd(EventContext context)
        {
            _isDragging = false;
            _fFrame.btnFire.position = _aimPosRecord;
            _aimRecords.Clear();
            // Seeding 10 copies of the dragged reticle position makes the next averages start from
            // where the player let go. After one new target record, 7 of the 8 averaged entries
            // are still this position, so the reticle eases back toward the target.
            for (int i = 0; i < 10; i++)
            {
                _aimRecords.Add(_fFrame.aim.position);
            }
            EventSys.Instance.SendEvent(InputEvent.OnAimDragEnd , _fFrame.aim.position, null);
        }

        void ForceReSelect(object p1 , object p2)
        {
            if (_fFrame != null) 
            {
                EventSys.Instance.SendEvent(InputEvent.OnForceReSelect , _fFrame.aim.position, null);
            }
        }

        void OnDragMove(EventContext context)
        {
            // Moves the reticle by the pointer's movement since the previous drag event, so the
            // reticle moves relative to the finger instead of jumping to it.
            Vector3 moveDelta = (Vector3)(context.inputEvent.position - _dragPos);
            _dragPos = context.inputEvent.position;
            _fFrame.aim.position += moveDelta;
        }

        private bool _isStartGesture;

        void OnGestureAction(Vector2 pos)
        {
            float angle = Vector2.Angle(Vector2.up, pos);
        }

        void OnGestureBegin(EventContext context)
        {
            _isStartGesture = true;
        }

        void OnGestureEnd(EventContext context)
        {
            _isStartGesture = false;
        }

        void OnGestureMove(EventContext context)
        {
            if (!_isStartGesture)
            {
                return;
            }
            SwipeGesture keyPad = (SwipeGesture)context.sender;
            if (keyPad.position.magnitude > SwipeGesture.ACTION_DISTANCE / 2)
            {
                OnGestureAction(keyPad.position);
                _isStartGesture = false;
            }
        }

        void OnClickPause(EventContext context)
        {
            EventSys.Instance.SendEvent(InputEvent.FightPause, true, null);
        }
    }
}
