// Stand-in for Unity: the scene, the lifecycle of scripts, the frame loop with coroutines, Instantiate,
// the serializer's fill, time, input and quitting. Engine is the stand-in's one addition, for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        /// <summary>
        /// Runs one frame, one fixed step long, with these keys held.
        /// </summary>
        public static void Frame(IEnumerable<KeyCode> held)
        {
            frame++;
            Input.Next(held);

            Broadcast("Start", b => !b.started && (b.started = true));
            Broadcast("FixedUpdate", b => true);
            Physics.Step();
            Resume(c => c.wait is WaitForFixedUpdate);
            Broadcast("Update", b => true);
            Resume(c => c.frame < frame && (c.wait == null || c.wait is WaitForSeconds && Time.time >= c.resumeAt - 1e-4f));
            Broadcast("LateUpdate", b => true);

            while (doomed.Count > 0)
            {
                var go = doomed[0];
                doomed.RemoveAt(0);
                if (!go) continue;
                go.transform.SetParent(null, false);
                Kill(go);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        /// <summary>
        /// Empties the scene and restarts time, so that a new level starts clean.
        /// </summary>
        public static void Clear()
        {
            foreach (var go in objects.ToArray()) Kill(go, false);
            doomed.Clear();
            coroutines.Clear();
            Physics.Clear();
            Input.Next(new KeyCode[0]);
            Input.Next(new KeyCode[0]);
            AudioSource.played = null;
            Application.quitting = null;
            frame = 0;
        }

        static void Kill(GameObject go, bool notify = true)
        {
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject, notify);
            foreach (var c in go.components)
            {
                if (notify && c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Broadcast(string message, Func<MonoBehaviour, bool> condition)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.gameObject.activeInHierarchy && condition(b)) Send(b, message);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = key.Item1; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(flags).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Sends a message to the awake scripts on a collider's object.
        /// </summary>
        internal static void Send(Collider col, string message, Collider other)
        {
            if (!col) return;
            foreach (var c in col.gameObject.components.ToArray())
                if (c is MonoBehaviour b && b.awoken) Send(b, message, other);
        }

        #region Lifecycle
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>
        /// After a deactivation: its scripts get OnEnable again when woken, and their coroutines stop.
        /// </summary>
        internal static void Sleep()
        {
            foreach (var b in behaviours)
                if (!b.gameObject.activeInHierarchy) b.live = false;
            foreach (var c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && ready(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }
        #endregion

        #region Instantiate and the serializer
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";

            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in Serialized(c.GetType()))
                        if (!typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) f.SetValue(pair.Value, Remap(f.GetValue(c), map));

            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            root.SetActive(true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelf = false;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;

            foreach (var c in source.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());

            foreach (var child in source.transform.children)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.SetParent(go.transform, false);
                copy.activeSelf = child.gameObject.activeSelf;
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) result.Add(Remap(item, map));
                return result;
            }
            return value;
        }

        /// <summary>
        /// Public or [SerializeField] fields, not static, readonly or [NonSerialized], in base classes too.
        /// </summary>
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        /// <summary>
        /// A null serialized field gets an empty array or list, or a new instance of a [Serializable] class.
        /// </summary>
        internal static void Fill(Component c)
        {
            foreach (var f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                var t = f.FieldType;
                if (t.IsArray)
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }
        #endregion
    }

    public static class Time
    {
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return Engine.frame * fixedDeltaTime; } }
    }

    public enum KeyCode
    {
        None, A, D, F, S, W, Space, Escape, Mouse0, LeftArrow, RightArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        internal static void Next(IEnumerable<KeyCode> keys)
        {
            last = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }

        /// <summary>
        /// -1, 0 or 1 from A/D and the arrow keys.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") throw new ArgumentException("Input axis " + axisName + " is not set up");
            return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }
    }

    public static class Application
    {
        public static Action quitting;

        public static void Quit()
        {
            if (quitting != null) quitting();
        }
    }
}
