// Stand-in for FairyGUI's UIPackage, UIObjectFactory, UIConfig and FairyGUI.Utils' XML: packages come from Resources/<path>_fui.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI.Utils
{
    public class XML
    {
        private readonly XElement _element;

        public XML(string text) : this(XElement.Parse(text))
        {
        }

        private XML(XElement element)
        {
            _element = element;
        }

        public string name
        {
            get { return _element.Name.LocalName; }
        }

        public string GetAttribute(string attrName, string defValue = null)
        {
            return (string)_element.Attribute(attrName) ?? defValue;
        }

        public float GetAttributeFloat(string attrName, float defValue = 0)
        {
            string s = GetAttribute(attrName);
            return s == null ? defValue : float.Parse(s, CultureInfo.InvariantCulture);
        }

        public IEnumerable<XML> Elements(string selector = null)
        {
            return (selector == null ? _element.Elements() : _element.Elements(selector)).Select(e => new XML(e));
        }
    }
}

namespace FairyGUI
{
    public static class UIConfig
    {
        public static string defaultFont;
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> _extensions = new Dictionary<string, Type>();
        internal static Type _loaderType = typeof(GLoader);

        public static void SetPackageItemExtension(string url, Type type)
        {
            _extensions[url] = type;
        }

        public static void SetLoaderExtension(Type type)
        {
            _loaderType = type;
        }
    }

    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        private static readonly Dictionary<string, Type> _childTypes = new Dictionary<string, Type>
        {
            { "graph", typeof(GGraph) }, { "image", typeof(GImage) }, { "text", typeof(GTextField) },
            { "richtext", typeof(GRichTextField) }, { "textinput", typeof(GTextInput) }
        };
        private static readonly Dictionary<string, Type> _extentionTypes = new Dictionary<string, Type>
        {
            { "Button", typeof(GButton) }, { "ProgressBar", typeof(GProgressBar) }
        };

        private string _id;
        private List<XML> _items;

        public static UIPackage AddPackage(string assetPath)
        {
            UIPackage pkg;
            if (_packages.TryGetValue(assetPath, out pkg))
            {
                return pkg;
            }
            // The package is read as XML text from the TextAsset, while FairyGUI's published
            // packages are binary _fui.bytes data, so only descriptions written in this stub's XML
            // form load here.
            TextAsset asset = Resources.Load<TextAsset>(assetPath + "_fui");
            if (asset == null)
            {
                throw new Exception("FairyGUI: no package description at '" + assetPath + "'");
            }
            XML xml = new XML(asset.text);
            string id = xml.GetAttribute("id");
            if (!_packages.TryGetValue(id, out pkg))
            {
                pkg = new UIPackage { _id = id, _items = xml.Elements("component").ToList() };
                _packages[id] = pkg;
                _packages[xml.GetAttribute("name")] = pkg;
            }
            return _packages[assetPath] = pkg;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = null;
            XML item = null;
            if (_packages.TryGetValue(pkgName, out pkg))
            {
                item = pkg._items.Find(i => i.GetAttribute("name") == resName);
            }
            if (item == null)
            {
                Debug.LogError("FairyGUI: package " + pkgName + " holds no " + resName);
                return null;
            }
            return pkg.Create(item);
        }

        public static GObject CreateObjectFromURL(string url)
        {
            UIPackage pkg = null;
            XML item = null;
            if (url.Length > 13 && _packages.TryGetValue(url.Substring(5, 8), out pkg))
            {
                item = pkg._items.Find(i => i.GetAttribute("id") == url.Substring(13));
            }
            if (item == null)
            {
                Debug.LogError("FairyGUI: nothing is at " + url);
                return null;
            }
            return pkg.Create(item);
        }

        private GObject Create(XML item)
        {
            Type type;
            if (!UIObjectFactory._extensions.TryGetValue("ui://" + _id + item.GetAttribute("id"), out type)
                && !_extentionTypes.TryGetValue(item.GetAttribute("extention", ""), out type))
            {
                // Only Button and ProgressBar extensions get their own class in this stub; other
                // extensions, such as Label, ComboBox, Slider or ScrollBar, become a plain
                // GComponent, unlike FairyGUI, which builds GLabel, GComboBox, GSlider and
                // GScrollBar for them.
                type = typeof(GComponent);
            }
            GComponent com = (GComponent)Activator.CreateInstance(type);
            com._package = this;
            com.name = item.GetAttribute("name");
            com.width = item.GetAttributeFloat("width");
            com.height = item.GetAttributeFloat("height");
            com.ConstructFromXML(item);
            return com;
        }

        internal GObject CreateChild(XML e)
        {
            GObject obj;
            if (e.name == "component")
            {
                obj = CreateObjectFromURL("ui://" + e.GetAttribute("pkg", _id) + e.GetAttribute("src"));
            }
            else if (e.name == "list")
            {
                GList list = new GList { defaultItem = e.GetAttribute("defaultItem"), selectionController = e.GetAttribute("selectionController") };
                foreach (XML i in e.Elements("item"))
                {
                    list.AddItem(Setup(CreateObjectFromURL(i.GetAttribute("url", list.defaultItem)), i));
                }
                obj = list;
            }
            else
            {
                // A child kind other than component, list, loader or the five in _childTypes
                // throws KeyNotFoundException here, while FairyGUI also builds movie clips, groups
                // and 3D loaders.
                obj = (GObject)Activator.CreateInstance(e.name == "loader" ? UIObjectFactory._loaderType : _childTypes[e.name]);
            }
            return Setup(obj, e);
        }

        private static GObject Setup(GObject obj, XML e)
        {
            obj.name = e.GetAttribute("name", obj.name);
            obj.x = e.GetAttributeFloat("x");
            obj.y = e.GetAttributeFloat("y");
            obj.width = e.GetAttributeFloat("width", obj.width);
            obj.height = e.GetAttributeFloat("height", obj.height);
            obj.visible = e.GetAttribute("visible") != "false";
            obj.text = e.GetAttribute("text", obj.text);
            obj.icon = e.GetAttribute("icon", e.GetAttribute("url", obj.icon));
            return obj;
        }
    }
}
