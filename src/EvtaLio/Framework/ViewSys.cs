/*
 * Keeps one view per ViewType and shows, hides and disposes them through FairyGUI. Showing reuses
 * a live instance or builds a new full-screen one at the view's sorting order under GRoot.
 * _lastTopView tracks which view holds focus: a newly shown view takes it if its order is at least
 * the current one. Hiding hands focus to the highest-ordered view that is still visible.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class ViewSys : BaseSystem
    {
        public static ViewSys Instance;
        private bool _isInited;

        private Dictionary<ViewType, BaseView> _data;
        private BaseView _lastTopView;

        public override void Init()
        {
            // Repeated Init calls return early, so registrations survive a second Init.
            if (_isInited)
            {
                return;
            }

            _isInited = true;
            Instance = this;
            _data = new Dictionary<ViewType, BaseView>();
        }

        public void RegistView(ViewType vType, BaseView viewMgr)
        {
            // Registering a type again replaces the earlier view.
            _data[vType] = viewMgr;
        }

        public bool IsViewShowing(ViewType vType)
        {
            var _view = _data[vType];
            return _view.InsObj != null && !_view.InsObj.isDisposed && _view.InsObj.visible;
        }

        public void ShowView(ViewType vType)
        {
            var _view = _data[vType];
            // A disposed instance is treated as missing, so a destroyed view is rebuilt on its
            // next show.
            if (_view.InsObj != null && !_view.InsObj.isDisposed)
            {
                _view.InsObj.visible = true;
                _view.OnCreated(_view.InsObj);
                CheckFocus(_view);
            }
            else
            {
                // Init runs before the component is built, so a subclass can call Prepare there to
                // add its package first.
                _view.Init();
                GObject root = UIPackage.CreateObject(_view.PackageName, _view.FrameName);
                GRoot.inst.AddChild(root);
                root.sortingOrder = _view.SortingOrder;
                root.MakeFullScreen();
                _view.OnCreated(root);
                CheckFocus(_view);
            }
        }

        private void CheckFocus(BaseView newView)
        {
            if (_lastTopView == null)
            {
                newView.OnGetFocus();
                _lastTopView = newView;
            }
            else
            {
                // Equal orders let the newer view win. Example: with the top at order 10, showing
                // an order-5 view leaves focus where it is, and that view never gets OnGetFocus.
                if (_lastTopView.SortingOrder <= newView.SortingOrder)
                {
                    _lastTopView.OnLostFocus();
                    newView.OnGetFocus();
                    _lastTopView = newView;
                }    
            }
        }

        private void CreateUICallback(GObject obj)
        {
            GRoot.inst.AddChild(obj);
        }

        public void HideView(ViewType vType)
        {
            // The type must be registered, because the dictionary indexer throws
            // KeyNotFoundException for a missing key.
            var _view = _data[vType];
            if (_view != null && _view.InsObj != null)
            {
                _view.InsObj.visible = false;
                CheckLostFocus(_view);
            }
        }

        private void CheckLostFocus(BaseView vm)
        {
            if (_lastTopView == vm)
            {
                _lastTopView.OnLostFocus();
            }
            
            // The search starts at 0, so a view with a negative sortingOrder is never picked. With
            // ties, the view enumerated last wins. The view just hidden is skipped, because its
            // visible flag was already cleared.
            int _order = 0;
            BaseView _top = null;
            foreach (var _pair in _data)
            {
                if (_pair.Value == null || 
                    _pair.Value.InsObj == null || 
                    _pair.Value.InsObj.isDisposed || 
                    !_pair.Value.InsObj.visible)
                {
                    continue;
                }
                
                if (_pair.Value.SortingOrder >= _order)
                {
                    _order = _pair.Value.SortingOrder;
                    _top = _pair.Value;
                }
            }

            _lastTopView = _top;
            if (_lastTopView != null)
            {
                // OnGetFocus runs on whichever view is picked, even if that view already had focus
                // before the hide.
                _lastTopView.OnGetFocus();
            }
        }

        public void DestroyView(ViewType vType)
        {
            if (!_data.ContainsKey(vType))
            {
                return;
            }

            BaseView _view = _data[vType];
            if (_view != null && _view.InsObj != null)
            {
                // The registration is kept; only the UI object is disposed, which ShowView later
                // detects through isDisposed. A focused view hands focus on as a hidden one does.
                _view.InsObj.Dispose();
                if (_lastTopView == _view)
                {
                    CheckLostFocus(_view);
                }
            }
        }
    }
}
