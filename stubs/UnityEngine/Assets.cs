// Stand-in for UnityEngine's assets and their loading: Texture, Material, AudioClip, TextAsset, Resources, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        // A prefab loaded again is the same asset, as in the engine.
        static readonly Dictionary<string, Object> _prefabs = new Dictionary<string, Object>();

        internal static void Reset() => _prefabs.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : Array.Empty<string>();
            Object o;
            if (type == typeof(TextAsset) || type == typeof(Object) && files.Length > 0)
            {
                if (files.Length == 0) return null;
                o = new TextAsset(File.ReadAllText(files[0]));
            }
            else if (type == typeof(Object) || type == typeof(GameObject))
            {
                if (_prefabs.TryGetValue(path, out o)) return o;
                // A path with no prefab still yields an empty GameObject here, where Unity's
                // Resources.Load returns null.
                var go = new GameObject();
                EngineLoop._objects.Remove(go);
                o = _prefabs[path] = go;
            }
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    public class AssetBundle : Object
    {
        string _folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path)) return new AssetBundle { _folder = path, name = Path.GetFileName(path) };
            Debug.LogError($"There is no asset bundle at {path}.");
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string f = Path.Combine(_folder, name);
            // Only text assets load from the folder and every other type gives null, unlike a
            // Unity bundle, which loads assets of any type.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(f)) return null;
            return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(name) } as T;
        }
    }
}
