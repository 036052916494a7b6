// Stands in for the Unity engine (part: Component, Behaviour, Transform, RectTransform).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

        // Engine components that do per-frame work (Animator, AudioSource, VideoPlayer, Text) override this.
        internal virtual void EngineTick() { }
        internal virtual void EndOfFrame() { }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                bool was = isActiveAndEnabled;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !m_Destroyed)
                {
                    if (!was && isActiveAndEnabled) Messages.Send(this, "OnEnable");
                    else if (was && !isActiveAndEnabled) Messages.Send(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_Euler;

        public Vector3 position
        {
            // World position here is the parent's world position plus the local offset, so parent
            // rotation and scale are ignored; Unity applies both.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent { get { return m_Parent; } }
        internal Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (parent != null && parent.m_GameObject.m_IsAsset && !go.m_IsAsset) EngineHost.MarkAsset(go);
            EngineHost.ActiveChanged(go, was);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { m_Euler += new Vector3(xAngle, yAngle, zAngle); }
        /// <summary>
        /// Adds the point to the world position and ignores this transform's rotation and scale,
        /// unlike Unity's TransformPoint, which applies both.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return position + point; }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }


        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(m_GameObject);
            foreach (Transform c in m_Children) c.CollectSubtree(list);
        }

        internal Transform ReplaceWith(Transform t)
        {
            GameObject go = m_GameObject;
            t.m_GameObject = go;
            t.m_Parent = m_Parent;
            t.m_Children = m_Children;
            t.m_LocalPosition = m_LocalPosition;
            t.m_Euler = m_Euler;
            foreach (Transform c in m_Children) c.m_Parent = t;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            go.m_Components[go.m_Components.IndexOf(this)] = t;
            go.m_Transform = t;
            m_Destroyed = true;
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
        public Rect rect { get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores cam and always returns true, giving the offset from the rect's world position;
        /// Unity projects the point through the camera onto the rect's plane and can return false.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }
}
