// Stand-in for FairyGUI's widgets: text fields, image, graph, loader, button, progress bar, list, GoWrapper, NTexture, NAudioClip.
using System;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GTextField : GObject
    {
        private string _text;

        public override string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public class GRichTextField : GTextField
    {
    }

    public class GTextInput : GTextField
    {
    }

    public class GImage : GObject
    {
    }

    public class GoWrapper
    {
        public GameObject wrapTarget { get; private set; }

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }

        public void SetWrapTarget(GameObject target, bool cloneMaterial)
        {
            // The cloneMaterial argument is ignored here, whereas FairyGUI clones the target's
            // materials when it is true.
            wrapTarget = target;
        }
    }

    public class GGraph : GObject
    {
        /// <summary>
        /// Empty in this stub, so nothing is shown, while FairyGUI displays the wrapped GameObject
        /// inside the graph.
        /// </summary>
        public void SetNativeObject(GoWrapper obj)
        {
        }
    }

    public class NTexture
    {
        public Texture nativeTexture { get; }

        public NTexture(Texture texture)
        {
            nativeTexture = texture;
        }
    }

    public class NAudioClip
    {
        public AudioClip nativeClip;

        public NAudioClip(AudioClip clip)
        {
            nativeClip = clip;
        }
    }

    public class GLoader : GObject
    {
        private string _url;
        private NTexture _content;
        private bool _external;

        public string url
        {
            get { return _url; }
            set
            {
                if (_url != value)
                {
                    _url = value;
                    LoadContent();
                }
            }
        }

        public override string icon
        {
            get { return _url; }
            set { url = value; }
        }

        private void LoadContent()
        {
            if (_external)
            {
                FreeExternal(_content);
            }
            _content = null;
            _external = false;
            if (!string.IsNullOrEmpty(_url) && !_url.StartsWith("ui://"))
            {
                LoadExternal();
            }
        }

        protected virtual void LoadExternal()
        {
            // There is no null check here, so onExternalLoadFailed is never reached from this
            // path; FairyGUI's default loader reports a failure when Resources.Load finds no
            // texture.
            onExternalLoadSuccess(new NTexture(Resources.Load<Texture>(_url)));
        }

        protected virtual void FreeExternal(NTexture texture)
        {
        }

        protected void onExternalLoadSuccess(NTexture texture)
        {
            _content = texture;
            _external = true;
        }

        protected void onExternalLoadFailed()
        {
            Debug.LogWarning("FairyGUI: load " + _url + " failed");
        }
    }

    public class GButton : GComponent
    {
        public NAudioClip sound;
        public float soundVolumeScale = 1;
        private string _title;
        private string _icon;
        private bool _selected;
        private GObject _titleObject;
        private GObject _iconObject;
        private Controller _buttonController;

        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                if (_titleObject != null)
                {
                    _titleObject.text = value;
                }
            }
        }

        public override string text
        {
            get { return title; }
            set { title = value; }
        }

        public override string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                if (_iconObject != null)
                {
                    _iconObject.icon = value;
                }
            }
        }

        public bool selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                _buttonController?.SetSelectedPage(value ? "down" : "up");
            }
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            _buttonController = GetController("button");
            _title = _titleObject?.text;
            _icon = _iconObject?.icon;
            string s = xml.GetAttribute("sound");
            if (s != null)
            {
                sound = new NAudioClip(Resources.Load<AudioClip>(s));
            }
        }
    }

    public class GProgressBar : GComponent
    {
        private double _value;
        private double _max;
        private GObject _titleObject;
        private GObject _barObject;
        private float _barMaxWidth;

        public double value
        {
            get { return _value; }
            set
            {
                _value = value;
                double percent = _max == 0 ? 0 : Math.Clamp(_value / _max, 0, 1);
                if (_titleObject != null)
                {
                    _titleObject.text = Math.Round(percent * 100) + "%";
                }
                if (_barObject != null)
                {
                    _barObject.width = (float)(_barMaxWidth * percent);
                }
            }
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            _titleObject = GetChild("title");
            _barObject = GetChild("bar");
            _barMaxWidth = _barObject?.width ?? 0;
            _max = xml.GetAttributeFloat("max", 100);
            value = xml.GetAttributeFloat("value", 50);
        }
    }

    public class GList : GComponent
    {
        public string defaultItem;
        public string selectionController;
        public ListItemRenderer itemRenderer;
        public EventListener onClickItem { get; }

        public GList()
        {
            onClickItem = new EventListener(this);
        }

        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren > value)
                {
                    GetChildAt(numChildren - 1).Dispose();
                }
                while (numChildren < value)
                {
                    AddItem(UIPackage.CreateObjectFromURL(defaultItem));
                }
                RefreshVirtualList();
            }
        }

        public int selectedIndex
        {
            get { return _children.FindIndex(c => c is GButton b && b.selected); }
            set
            {
                for (int i = 0; i < numChildren; i++)
                {
                    if (_children[i] is GButton b)
                    {
                        b.selected = i == value;
                    }
                }
            }
        }

        internal void AddItem(GObject item)
        {
            AddChild(item);
            item.onClick.Add(OnClickItem);
        }

        private void OnClickItem(EventContext context)
        {
            GObject item = (GObject)context.sender;
            selectedIndex = _children.IndexOf(item);
            Controller c = selectionController == null ? null : parent?.GetController(selectionController);
            if (c != null)
            {
                c.selectedIndex = _children.IndexOf(item);
            }
            onClickItem.Call(item);
        }

        /// <summary>
        /// Does nothing here, while FairyGUI switches the list to virtual mode and recycles item
        /// objects; numItems here creates a real child for each item instead.
        /// </summary>
        public void SetVirtual()
        {
        }

        public void RefreshVirtualList()
        {
            for (int i = 0; itemRenderer != null && i < numChildren; i++)
            {
                itemRenderer(i, _children[i]);
            }
        }

        /// <summary>
        /// Does nothing here, while FairyGUI scrolls the list until the item is in view.
        /// </summary>
        public void ScrollToView(int index)
        {
        }
    }
}
