/*
 * Abstract base for one full-screen FairyGUI screen. A subclass fills in the package path, package
 * and component names and sorting order. Prepare loads the package and sets up the pools, and
 * ViewSys then creates the component and passes it to OnCreated. The focus callbacks are invoked
 * by ViewSys as views of different sorting order are shown and hidden. The pool helpers keep a
 * per-url list of objects returned for reuse.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EvtaLio.Framework
{
    public abstract class BaseView
    {
        public string PackagePath;
        
        protected string packageName;
        protected string frameName;
        protected int SortOrder;

        public GObject InsObj;
        protected Dictionary<string, List<GObject>> GObjPools;

        public string PackageName
        {
            get { return packageName; }
        }

        public string FrameName
        {
            get { return frameName; }
        }

        public int SortingOrder
        {
            get { return SortOrder; }
        }

        protected void Prepare()
        {
            // The package is added from PackagePath joined to the package name. Prepare must run
            // before either pool helper is used, because it creates the pool dictionary.
            UIPackage.AddPackage(PackagePath + "/" + PackageName);
            GObjPools = new Dictionary<string, List<GObject>>();
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// ViewSys calls this on first creation and again each time a hidden view is shown, so
        /// overrides run once per show.
        /// </summary>
        public virtual void OnCreated(GObject obj)
        {
            InsObj = obj;
        }

        public virtual void OnGetFocus()
        {
        }

        public virtual void OnLostFocus()
        {
        }

        protected T CreatePoolUI<T>(string url) where T : GObject
        {
            // Ensures a pool list exists for the url, then hands out a recycled object, or builds a
            // fresh one from the package url when none is left.
            if (!GObjPools.ContainsKey(url))
            {
                GObjPools.Add(url, new List<GObject>());
            }

            List<GObject> _pool = GObjPools[url];
            if (_pool.Count > 0)
            {
                GObject _obj = _pool[_pool.Count - 1];
                _pool.RemoveAt(_pool.Count - 1);
                return _obj as T;
            }

            return UIPackage.CreateObjectFromURL(url) as T;
        }

        protected void RecyclePoolUI(string url, GObject gObj)
        {
            // Moves the object to (-100,-100) instead of removing it from its parent, then stores
            // it under its url.
            gObj.position = new Vector2(-100, -100);
            if (!GObjPools.ContainsKey(url))
            {
                GObjPools.Add(url, new List<GObject>());
            }

            GObjPools[url].Add(gObj);  
        }

        protected bool IsShowing()
        {
            // A view that was never created, or was destroyed, counts as not showing.
            if (InsObj == null || InsObj.isDisposed)
            {
                return false;
            }
            
            return InsObj.visible;
        }
    }
}
