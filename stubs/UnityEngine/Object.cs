// Stands in for the Unity engine (part: Object, ScriptableObject, HideFlags, Instantiate/Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            // For a child object or its component, this marks the root, whereas Unity applies
            // DontDestroyOnLoad only to root objects and logs a warning for others.
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Clone(original);
        }

        /// <summary>
        /// MemberwiseClone copies every field, private and NonSerialized ones included, whereas
        /// Unity's Instantiate carries over only serialized fields.
        /// </summary>
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
        // Called on each copy after Instantiate has remapped its fields.
        internal virtual void AfterClone() { }
    }

    /// <summary>Deep copy for Instantiate: copies, remaps references inside the copied hierarchy.</summary>
    internal static class Cloner
    {
        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original)
        {
            GameObject srcRoot = original as GameObject;
            if (srcRoot == null && original is Component) srcRoot = ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcRoot == null)
            {
                Object copy = original.ShallowCopy();
                map[original] = copy;
                RemapFields(copy, map);
                copy.name = original.name + "(Clone)";
                copy.AfterClone();
                return copy;
            }
            var gos = new List<GameObject>();
            srcRoot.transform.CollectSubtree(gos);
            var copies = new List<Object>();
            foreach (GameObject go in gos)
            {
                Object c = go.ShallowCopy(); map[go] = c; copies.Add(c);
                foreach (Component comp in go.m_Components)
                {
                    Object cc = comp.ShallowCopy(); map[comp] = cc; copies.Add(cc);
                }
            }
            foreach (Object c in copies) RemapFields(c, map);
            GameObject root = (GameObject)map[srcRoot];
            root.transform.m_Parent = null;
            root.name = srcRoot.name + "(Clone)";
            foreach (Object c in copies) c.AfterClone();
            foreach (GameObject go in gos) EngineHost.Register((GameObject)map[go]);
            if (root.activeInHierarchy) EngineHost.Activate(root);
            return (Object)map[original];
        }

        private static void RemapFields(object obj, Dictionary<object, object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(obj);
                    object nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv) || (v != null && v.GetType().IsValueType)) f.SetValue(obj, nv);
                }
        }

        private static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (!t.IsValueType && map.TryGetValue(v, out mapped)) return mapped;
            if (v is Array)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return v;
                Array na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            if (v is Events.UnityEventBase)
            {
                // The new event also has no persistent listeners, which Unity's Instantiate copies
                // along with the rest of the serialized data.
                object ne = Activator.CreateInstance(t); // runtime listeners are not copied
                map[v] = ne;
                return ne;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = MemberwiseCloneMethod.Invoke(v, null);
                if (!t.IsValueType) map[v] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return v;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }
}
