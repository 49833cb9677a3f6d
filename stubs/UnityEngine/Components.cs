// Stand-in for Unity: components whose state a renderer or sound card would read, the attributes that
// the scripts use, UI, events and the editor window. Nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public sealed class Sprite : Object
    {
        public Bounds bounds;

        public static Sprite Create(string name, Vector2 size)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0)) };
        }
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>
        /// Told of each Play, as a sound card would hear it.
        /// </summary>
        public static Action<AudioSource> played;

        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;

        public void Play()
        {
            if (played != null) played(this);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera in the scene.
        /// </summary>
        public static Camera main
        {
            get { return Array.Find(FindObjectsOfType<Camera>(), cam => cam.enabled); }
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Sprite sprite;
    }

    public sealed class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable] public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        private readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();

        public void AddListener(UnityAction<T0, T1, T2> call) { calls.Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var call in calls.ToArray()) call(arg0, arg1, arg2); }
    }
}

namespace UnityEditor
{
    public class EditorWindow : UnityEngine.ScriptableObject
    {
        static readonly List<EditorWindow> open = new List<EditorWindow>();

        public static EditorWindow focusedWindow { get; private set; }

        /// <summary>
        /// The open window of that type, else a new one; either way focused.
        /// </summary>
        public static EditorWindow GetWindow(Type type)
        {
            var window = open.Find(w => w.GetType() == type);
            if (window == null)
            {
                window = (EditorWindow)Activator.CreateInstance(type, true);
                window.name = type.Name;
                open.Add(window);
            }
            focusedWindow = window;
            return window;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MenuItem : Attribute
    {
        public readonly string menuItem;
        public MenuItem(string itemName) { menuItem = itemName; }
    }
}
