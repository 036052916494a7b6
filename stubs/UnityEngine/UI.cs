// Stands in for the Unity engine (part: UnityEngine.UI — Graphic, Text, Image, RawImage, Selectable with its navigation, Button, InputField).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        private Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material((Shader)null) { name = "Default UI Material" };
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        /// <summary>
        /// Does nothing here; in Unity it marks the graphic's layout for rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() { }
    }

    public class Text : Graphic
    {
        private string m_Text = "";
        private string m_Shown = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // The stand-in for the screen: an active Text prints its text when it shows a new one.
        internal override void EndOfFrame()
        {
            if (!isActiveAndEnabled || m_Text == m_Shown) return;
            m_Shown = m_Text;
            if (m_Text.Length > 0) EngineHost.Output("[text] " + name + ": " + m_Text);
        }

        internal override void AfterClone() { base.AfterClone(); m_Shown = ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>
    /// Empty here; Unity's holds the state colors, a color multiplier and a fade duration.
    /// </summary>
    [Serializable]
    public struct ColorBlock
    {
    }

    [Serializable]
    public struct Navigation
    {
        /// <summary>
        /// Unity also has an Explicit mode and selectOn targets, which are missing here.
        /// </summary>
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3 }

        public Mode mode { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Automatic navigation: the active, interactable selectable nearest in direction dir (one axis),
        // if this one's mode allows that axis; one at the same spot is in no direction.
        internal Selectable FindSelectable(Vector2 dir)
        {
            if ((m_Navigation.mode & (dir.x != 0 ? Navigation.Mode.Horizontal : Navigation.Mode.Vertical)) == 0) return null;
            Selectable best = null;
            float bestScore = 0;
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                Selectable s = go.GetComponent<Selectable>();
                if (s == null || s == this || !s.IsActive() || !s.IsInteractable() || s.m_Navigation.mode == Navigation.Mode.None) continue;
                Vector2 v = s.transform.position - transform.position;
                float dot = dir.x * v.x + dir.y * v.y;
                if (dot > 0 && dot / v.sqrMagnitude > bestScore) { bestScore = dot / v.sqrMagnitude; best = s; }
            }
            return best;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class InputField : Selectable, IUpdateSelectedHandler
    {
        protected enum EditState { Continue, Finish }

        [SerializeField]
        private Text m_TextComponent;
        [SerializeField]
        private string m_Text = "";
        private bool m_AllSelected;

        public string text { get { return m_Text; } set { m_Text = value ?? ""; UpdateLabel(); } }
        public bool isFocused { get { return EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject; } }

        /// <summary>
        /// Handles only Backspace, Return and printable characters, always at the end of the text;
        /// Unity's edits at the caret and handles more keys.
        /// </summary>
        protected EditState KeyPressed(Event evt)
        {
            if (evt.keyCode == KeyCode.Backspace)
            {
                if (m_AllSelected) m_Text = "";
                else if (m_Text.Length > 0) m_Text = m_Text.Substring(0, m_Text.Length - 1);
                m_AllSelected = false;
                return EditState.Continue;
            }
            if (evt.keyCode == KeyCode.Return || evt.keyCode == KeyCode.KeypadEnter) return EditState.Finish;
            char c = evt.character;
            if (c == '\0' || char.IsControl(c)) return EditState.Continue;
            if (m_AllSelected) m_Text = "";
            m_AllSelected = false;
            m_Text += c;
            return EditState.Continue;
        }

        protected void SelectAll() { m_AllSelected = true; }

        // Ends the edit; a field here is focused while it is selected, so it gives up the selection.
        public void DeactivateInputField() { if (isFocused) EventSystem.current.SetSelectedGameObject(null); }

        protected void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
        }

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!isFocused) return;
            Event e = new Event();
            bool consumed = false;
            while (Event.PopEvent(e))
                if (e.rawType == EventType.KeyDown) { consumed = true; KeyPressed(e); }
            if (consumed) UpdateLabel();
            eventData.Use();
        }
    }
}
