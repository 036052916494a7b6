// Stands in for the Unity engine (part: UnityEngine.EventSystems — EventSystem with arrow-key navigation, event data, handler interfaces).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        /// <summary>
        /// Use does nothing here; Unity marks the data as used.
        /// </summary>
        public void Use() { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        private GameObject m_Selected;

        public static EventSystem current
        {
            get { return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null; }
            set { s_Enabled.Remove(value); if (value != null) s_Enabled.Add(value); }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (ReferenceEquals(selected, m_Selected)) return;
            m_Selected = selected;
            Execute<ISelectHandler>(selected, h => h.OnSelect(new BaseEventData(this)));
        }

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { s_Enabled.Remove(this); }

        /// <summary>
        /// Navigation by arrow keys and submit by Return or KeypadEnter happen here in Update; in
        /// Unity an input module component drives them.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this || !m_Selected) return;
            BaseEventData data = new BaseEventData(this);
            Execute<IUpdateSelectedHandler>(m_Selected, h => h.OnUpdateSelected(data));
            // The arrow keys move the selection to the selectable in that direction.
            int x = (Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.LeftArrow) ? 1 : 0);
            int y = (Input.GetKeyDown(KeyCode.UpArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.DownArrow) ? 1 : 0);
            UI.Selectable from = m_Selected ? m_Selected.GetComponent<UI.Selectable>() : null;
            UI.Selectable to = from != null && (x != 0 || y != 0) ? from.FindSelectable(x != 0 ? new Vector2(x, 0) : new Vector2(0, y)) : null;
            if (to != null) SetSelectedGameObject(to.gameObject);
            if (m_Selected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
                Execute<ISubmitHandler>(m_Selected, h => h.OnSubmit(new BaseEventData(this)));
        }

        // Sends to the handlers of an active object whose behaviours are enabled.
        private static void Execute<T>(GameObject target, System.Action<T> send) where T : class, IEventSystemHandler
        {
            if (!target || !target.activeInHierarchy) return;
            foreach (Component c in target.m_Components.ToArray())
            {
                T h = c as T;
                Behaviour b = c as Behaviour;
                if (h == null || (b != null && !b.isActiveAndEnabled)) continue;
                try { send(h); }
                catch (System.Exception e) { Messages.Report(e); }
            }
        }
    }
}
