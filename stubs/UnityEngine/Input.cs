// Stands in for the Unity engine (part: Input, KeyCode, Event queue) — held state is set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), PrevHeld = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();
        private static readonly HashSet<int> Buttons = new HashSet<int>(), PrevButtons = new HashSet<int>(), ButtonsDown = new HashSet<int>();

        /// <summary>
        /// Settable from the host as well; Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        // Host side: held state for the coming frames.
        public static void SetKey(KeyCode key, bool held) { if (held) Held.Add(key); else Held.Remove(key); }
        public static void SetMouseButton(int button, bool held) { if (held) Buttons.Add(button); else Buttons.Remove(button); }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return ButtonsDown.Contains(button); }
        // No gamepad is attached: its sticks and triggers rest at 0.
        public static float GetAxis(string axisName) { return 0f; }

        internal static void BeginFrame()
        {
            Down.Clear();
            foreach (KeyCode k in Held) if (!PrevHeld.Contains(k)) Down.Add(k);
            PrevHeld.Clear();
            PrevHeld.UnionWith(Held);
            ButtonsDown.Clear();
            foreach (int b in Buttons) if (!PrevButtons.Contains(b)) ButtonsDown.Add(b);
            PrevButtons.Clear();
            PrevButtons.UnionWith(Buttons);
        }

        internal static void ResetState()
        {
            Held.Clear(); PrevHeld.Clear(); Down.Clear();
            Buttons.Clear(); PrevButtons.Clear(); ButtonsDown.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Used = 12, ValidateCommand = 13, ExecuteCommand = 14 }

    public sealed class Event
    {
        internal static readonly Queue<Event> s_Queue = new Queue<Event>();

        public EventType rawType { get; private set; }
        public EventType type { get; set; }
        public char character { get; set; }
        public KeyCode keyCode { get; set; }
        public string commandName { get; set; }

        public Event() { commandName = ""; }

        public static bool PopEvent(Event outEvent)
        {
            if (s_Queue.Count == 0) return false;
            Event e = s_Queue.Dequeue();
            outEvent.rawType = e.rawType;
            outEvent.type = e.type;
            outEvent.character = e.character;
            outEvent.keyCode = e.keyCode;
            outEvent.commandName = e.commandName;
            return true;
        }

        internal static Event KeyDownFor(char ch)
        {
            Event e = new Event { rawType = EventType.KeyDown, type = EventType.KeyDown, character = ch };
            if (ch >= 'a' && ch <= 'z') e.keyCode = KeyCode.A + (ch - 'a');
            else if (ch >= 'A' && ch <= 'Z') e.keyCode = KeyCode.A + (ch - 'A');
            else if (ch >= '0' && ch <= '9') e.keyCode = KeyCode.Alpha0 + (ch - '0');
            else if (ch == ' ') e.keyCode = KeyCode.Space;
            else if (ch == '\n' || ch == '\r') e.keyCode = KeyCode.Return;
            else if (ch == '\b') { e.keyCode = KeyCode.Backspace; e.character = '\0'; }
            return e;
        }
    }
}
