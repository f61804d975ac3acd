// Stand-in for the engine's base object (UnityEngine.Object): names, ids, the destroyed-equals-null rule, Instantiate, Destroy and the scene-wide finds; also ScriptableObject and TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class Object
    {
        private static int nextId;
        internal int id = ++nextId;
        internal string m_Name = "";
        internal bool destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;

        internal virtual void SetName(string value) => m_Name = value;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => id;

        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original) => EngineCore.Clone(original, null, true, false, default, default);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            EngineCore.Clone(original, null, true, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            EngineCore.Clone(original, parent, true, true, position, rotation);

        public static Object Instantiate(Object original, Transform parent) => EngineCore.Clone(original, parent, false, false, default, default);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            EngineCore.Clone(original, parent, instantiateInWorldSpace, false, default, default);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static void Destroy(Object obj) => EngineCore.QueueDestroy(obj, 0f);

        public static void Destroy(Object obj, float t) => EngineCore.QueueDestroy(obj, t);

        public static void DestroyImmediate(Object obj) => EngineCore.DestroyNow(obj);

        /// <summary>
        /// The allowDestroyingAssets argument is ignored here, so this overload acts exactly like
        /// the one above, while Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineCore.DestroyNow(obj);

        // Kept with its whole hierarchy: the flag goes on the root.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(g))
            {
                // A child object here marks its root and is kept with it, whereas Unity applies
                // DontDestroyOnLoad only to root GameObjects, or components on them, and logs a
                // warning for a child.
                g.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>()
        {
            List<Object> all = EngineCore.FindAll(typeof(T), true);
            return all.Count > 0 ? (T)(object)all[0] : default;
        }

        public static T[] FindObjectsOfType<T>() => EngineCore.FindAll(typeof(T), false).ConvertAll(o => (T)(object)o).ToArray();

        public static Object FindObjectOfType(Type type)
        {
            List<Object> all = EngineCore.FindAll(type, true);
            return all.Count > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type) => EngineCore.FindAll(type, false).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            ScriptInfo info = EngineCore.Info(type);
            EngineCore.Fill(o, info.fields, 0);
            EngineCore.Call(o, info.awake, null);
            EngineCore.Call(o, info.onEnable, null);
            return o;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;
        private readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        internal TextAsset(string text, byte[] bytes) : this(text)
        {
            m_Bytes = bytes;
        }

        public string text => m_Text;

        public byte[] bytes => m_Bytes ?? Encoding.UTF8.GetBytes(m_Text);

        public override string ToString() => m_Text;
    }
}
