// Stand-in for the engine's scene objects (UnityEngine.GameObject, Component, Behaviour): components, activation, tags, layers, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, isAsset, keepOnLoad, dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name, false);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0);
            foreach (Type t in components ?? Type.EmptyTypes)
            {
                if (t != null && !typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        private GameObject(bool rect, string name)
        {
            Init(name, rect);
        }

        internal static GameObject CreateRaw(string name, bool rect) => new GameObject(rect, name);

        private void Init(string name, bool rect)
        {
            m_Name = name ?? "";
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            t.awoken = t.started = true;
            components.Add(t);
            EngineCore.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag
        /// has not been defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => m_Active;

        // A prefab asset (EngineHost.AddResource) counts as active but is never in the scene.
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || dying)
                {
                    return false;
                }
                Transform t = transform;
                for (; t.par != null; t = t.par)
                {
                    if (!t.go.m_Active)
                    {
                        return false;
                    }
                }
                return t.go.m_Active && !t.go.isAsset;
            }
        }

        public void SetActive(bool value) => EngineCore.SetActive(this, value);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)EngineCore.AddComponent(this, typeof(T));

        public Component AddComponent(Type componentType) => EngineCore.AddComponent(this, componentType);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (includeInactive || t.go.activeInHierarchy)
            {
                result.AddRange(t.go.GetComponents<T>());
                t.kids.ForEach(k => Collect(k, includeInactive, result));
            }
        }

        public void SendMessage(string methodName) => EngineCore.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => EngineCore.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => EngineCore.SendMessage(this, methodName, value, true, options);

        public void SendMessage(string methodName, SendMessageOptions options) => EngineCore.SendMessage(this, methodName, null, false, options);

        /// <summary>
        /// Only an exact match on the whole name is found in this stub, whereas Unity reads a name
        /// that contains '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineCore.objects.Find(g => g.m_Name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal ScriptInfo info;
        internal bool awoken, started, enabledCalled, dying;
        internal int epoch;

        internal ScriptInfo Info => info ?? (info = EngineCore.Info(GetType()));

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        internal override string GetName() => go != null ? go.name : m_Name;

        internal override void SetName(string value)
        {
            if (go != null)
            {
                go.name = value;
            }
            else
            {
                m_Name = value;
            }
        }

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public Component[] GetComponents(Type type) => go.GetComponents(type);

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);

        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EngineCore.RefreshEnabled(this);
                }
            }
        }
    }
}
