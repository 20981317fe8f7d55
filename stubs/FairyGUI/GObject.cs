// Stand-in for FairyGUI's GObject and GComponent: a plain object tree built from the package descriptions, no drawing.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = "";
        public object data;
        public float x;
        public float y;
        public bool visible = true;
        public bool touchable = true;
        /// <summary>
        /// Only a stored flag here: setting it starts no dragging, so the drag listeners fire only
        /// when called directly. In FairyGUI it makes the object follow the dragging touch.
        /// </summary>
        public bool draggable;
        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }
        /// <summary>
        /// Setting a size only stores it here; FairyGUI's SetSize also runs size-change handling
        /// and updates objects bound by relations.
        /// </summary>
        public float width { get; set; }
        public float height { get; set; }
        public EventListener onClick { get; }
        public EventListener onTouchBegin { get; }
        public EventListener onTouchEnd { get; }
        public EventListener onDragStart { get; }
        public EventListener onDragMove { get; }
        public EventListener onDragEnd { get; }
        private int _sortingOrder;

        public GObject()
        {
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
            onTouchEnd = new EventListener(this);
            onDragStart = new EventListener(this);
            onDragMove = new EventListener(this);
            onDragEnd = new EventListener(this);
        }

        public Vector3 position
        {
            get { return new Vector3(x, y, 0); }
            set { x = value.x; y = value.y; }
        }

        public virtual string text
        {
            get { return null; }
            set { }
        }

        public virtual string icon
        {
            get { return null; }
            set { }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set
            {
                _sortingOrder = value;
                if (parent != null)
                {
                    parent._children = parent._children.OrderBy(c => c._sortingOrder).ToList();
                }
            }
        }

        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        /// <summary>
        /// Sums x and y up the parent chain only, where FairyGUI also applies each object's scale,
        /// rotation and pivot. For example, a child at (5,5) in a parent at (10,20) maps (1,1) to
        /// (16,26).
        /// </summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null; o = o.parent)
            {
                pt += new Vector2(o.x, o.y);
            }
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            return pt - LocalToGlobal(Vector2.zero);
        }

        public virtual void Dispose()
        {
            isDisposed = true;
            parent?.RemoveChild(this);
        }

        internal virtual void Print(StringBuilder sb, int depth)
        {
            if (!visible)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(name).Append(" [").Append(GetType().Name).Append(']');
            if (!string.IsNullOrEmpty(text))
            {
                sb.Append(" '").Append(text).Append('\'');
            }
            if (this is GComponent com && com._controllers.Count > 0)
            {
                sb.Append(" {").Append(string.Join(", ", com._controllers.Select(c => c.name + "=" + c.selectedPage))).Append('}');
            }
            sb.AppendLine();
        }
    }

    public class GComponent : GObject
    {
        internal List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        private readonly List<Transition> _transitions = new List<Transition>();
        internal UIPackage _package;

        public int numChildren
        {
            get { return _children.Count; }
        }

        public virtual void ConstructFromXML(XML xml)
        {
            foreach (XML e in xml.Elements("controller"))
            {
                _controllers.Add(new Controller(e));
            }
            foreach (XML e in xml.Elements("displayList").SelectMany(d => d.Elements()))
            {
                AddChild(_package.CreateChild(e));
            }
            foreach (XML e in xml.Elements("transition"))
            {
                _transitions.Add(new Transition(e));
            }
        }

        public GObject AddChild(GObject child)
        {
            child.parent?.RemoveChild(child);
            child.parent = this;
            _children.Add(child);
            child.sortingOrder = child.sortingOrder;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (_children.Remove(child))
            {
                child.parent = null;
            }
            return child;
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        public GObject GetChild(string name)
        {
            return _children.Find(c => c.name == name);
        }

        public Controller GetController(string name)
        {
            return _controllers.Find(c => c.name == name);
        }

        public Controller GetControllerAt(int index)
        {
            return _controllers[index];
        }

        public Transition GetTransitionAt(int index)
        {
            return _transitions[index];
        }

        public override void Dispose()
        {
            _transitions.ForEach(t => t.Stop());
            _children.ToList().ForEach(c => c.Dispose());
            base.Dispose();
        }

        internal override void Print(StringBuilder sb, int depth)
        {
            base.Print(sb, depth);
            if (visible)
            {
                _children.ForEach(c => c.Print(sb, depth + 1));
            }
        }
    }
}
