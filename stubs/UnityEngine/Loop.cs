// Stand-in for the Unity player loop: EngineLoop (host-driven frames), Time, Input, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Instantiate, each clone here is a shallow member-wise copy, so fields that
    /// pointed at objects inside the source hierarchy still point at the source. Unity remaps those
    /// references to the matching objects in the clone.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> _destroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static float _fixedTime;

        // Set by Application.Quit: the host ends the run after this frame.
        public static bool quitRequested { get; internal set; }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledDeltaTime = deltaTime;
            Input.BeginFrame();
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b._started && b.isActiveAndEnabled && !b._destroyed)
                {
                    b._started = true;
                    Call(b, "Start");
                }
            for (_fixedTime += Time.deltaTime; _fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; _fixedTime -= Time.fixedDeltaTime)
                Each("FixedUpdate");
            Each("Update");
            foreach (Coroutine c in _coroutines.ToArray())
                if (c._owner && c._owner._go.activeInHierarchy && !c._done) c.Step();
            _coroutines.RemoveAll(c => c._done || !c._owner || !c._owner._go.activeInHierarchy);
            Each("LateUpdate");
            foreach (var d in _destroy.ToArray())
                if (d.time <= Time.time)
                {
                    _destroy.Remove(d);
                    DestroyNow(d.obj);
                }
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
                if (go.transform._parent == null) DestroyNow(go);
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroy.Clear();
            _fixedTime = 0;
            quitRequested = false;
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Drop();
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b._started && b.isActiveAndEnabled && !b._destroyed) Call(b, method);
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            var key = (b.GetType(), method);
            if (!_methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[key] = m;
            }
            if (m == null) return;
            try
            {
                // Any message that returns IEnumerator, including Awake and Update, is started as
                // a coroutine here. Unity allows this only for Start and some event messages.
                if (m.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            _behaviours.Add(b);
            if (b._go.activeInHierarchy) Wake(b, true);
        }

        static void Wake(MonoBehaviour b, bool on)
        {
            if (on && !b._awake)
            {
                b._awake = true;
                Call(b, "Awake");
            }
            if (b.enabled && b._awake && !b._destroyed) Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour b) Wake(b, on);
            foreach (Transform t in go.transform._children.ToArray())
                if (t._go._active) Activate(t._go, on);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) _destroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform._children.ToArray()) DestroyNow(t._go);
                foreach (Component c in go._components.ToArray()) Kill(c);
                go.transform._parent?._children.Remove(go.transform);
                _objects.Remove(go);
            }
            else if (o is Component c)
            {
                Kill(c);
                c._go._components.Remove(c);
            }
            o._destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b._awake && b.isActiveAndEnabled) Call(b, "OnDisable");
                if (b._awake) Call(b, "OnDestroy");
                _behaviours.Remove(b);
            }
            c._destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion rotation = default)
        {
            GameObject src = original as GameObject ?? (original as Component)?._go;
            if (src == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject go = CloneTree(src, parent);
            go.name = src.name + "(Clone)";
            if (position != null)
            {
                go.transform.position = position.Value;
                go.transform.rotation = rotation;
            }
            go.SetActive(src._active);
            return original is Component c ? go._components[src._components.IndexOf(c)] : go;
        }

        static GameObject CloneTree(GameObject src, Transform parent)
        {
            var go = new GameObject(src.name) { _active = false, layer = src.layer, tag = src.tag };
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            for (int i = 1; i < src._components.Count; i++)
            {
                var c = (Component)src._components[i].Copy();
                c._go = go;
                go._components.Add(c);
                if (c is MonoBehaviour b)
                {
                    b._awake = b._started = false;
                    _behaviours.Add(b);
                }
            }
            foreach (Transform t in src.transform._children) CloneTree(t._go, go.transform)._active = t._go._active;
            return go;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Tab = 9, Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
        /// <summary>
        /// PressKey belongs to this stub only. A key pressed between frames reads as down for the
        /// whole next Frame and is cleared when that Frame ends.
        /// </summary>
        public static void PressKey(KeyCode key) => _pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        internal static void BeginFrame()
        {
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }
        internal static void EndFrame() => _down.Clear();
        internal static void Reset()
        {
            _down.Clear();
            _pressed.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's class, this one does not implement IEnumerator; the coroutine runner only
    /// polls keepWaiting.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        object _wait;
        float _until;
        int _frame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        /// <summary>
        /// WaitForEndOfFrame falls through to the last case, like null. It therefore resumes on the
        /// next frame's coroutine pass after Update, not at the end of the current frame as in
        /// Unity.
        /// </summary>
        bool Ready() => _frame != Time.frameCount && _wait switch
        {
            WaitForSeconds => Time.time >= _until,
            CustomYieldInstruction y => !y.keepWaiting,
            Coroutine c => c._done,
            AsyncOperation a => a.isDone,
            _ => true
        };

        internal void Step()
        {
            if (_frame != -1 && !Ready()) return;
            _frame = Time.frameCount;
            while (!_done)
            {
                IEnumerator e = _stack.Peek();
                try
                {
                    if (!e.MoveNext())
                    {
                        _stack.Pop();
                        _done = _stack.Count == 0;
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    _done = true;
                    return;
                }
                _wait = e.Current;
                if (_wait is IEnumerator n) _stack.Push(n);
                else
                {
                    if (_wait is WaitForSeconds w) _until = Time.time + w._seconds;
                    return;
                }
            }
        }
    }
}
