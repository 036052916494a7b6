using UnityEngine;

/// <summary>
/// Turns the keyboard, mouse and gamepad into the game's actions. The values of a frame are read
/// once, on the first access in that frame, so every reader sees the same values whatever order
/// the scripts update in.
/// </summary>
/// <remarks>
/// Keyboard: Interact = Return, Space; Pause = Escape; UICancel = Escape, Backspace; EnterText =
/// Return; ShowInventory = Tab (held); HideTextBox = H (held); cursor and UI = arrow keys;
/// SlowDownCursor = LeftShift (held).
/// Mouse: the cursor follows the mouse; Interact = left button.
/// Gamepad (only while EnableXInput): Interact = button 0; UICancel = button 1; Pause = button 7;
/// SlowDownCursor = button 4 (held); cursor and UI = axes "Joy X" / "Joy Y"; ShowInventory =
/// "Joy Trigger" positive (left trigger); HideTextBox = "Joy Trigger" negative (right trigger).
/// </remarks>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Input devices the player can use.
    /// </summary>
    public enum InputMethods
    {
        Mouse,
        Keyboard,
        Gamepad
    }

    /// <summary>
    /// Raised when the player switches to another input device.
    /// </summary>
    public delegate void InputMethodChangeHandler(InputMethods InputMethod);

    /// <summary>
    /// Raised when the player switches to another input device.
    /// </summary>
    public event InputMethodChangeHandler OnInputMethodChange;

    /// <summary>
    /// Stick values below this are ignored.
    /// </summary>
    private const float DEAD_ZONE = 0.2f;

    /// <summary>
    /// A stick past this value counts as a UI direction press.
    /// </summary>
    private const float UI_AXIS_THRESHOLD = 0.5f;

    /// <summary>
    /// Gamepad buttons that tell the player is using the gamepad.
    /// </summary>
    private static readonly KeyCode[] JoystickButtons =
    {
        KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
        KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6, KeyCode.JoystickButton7,
        KeyCode.JoystickButton8, KeyCode.JoystickButton9
    };

    /// <summary>
    /// Only set by the Instance getter; a copy placed in a scene by hand is never picked up here.
    /// </summary>
    private static InputManager _Instance;
    private InputManager() { }

    /// <summary>
    /// True once the manager has been destroyed (e.g. at quit), so that objects destroyed later
    /// don't bring it back just to unsubscribe.
    /// </summary>
    public static bool HasBeenDestroyed { get; private set; }

    /// <summary>
    /// Lazily creates the manager on its own object on first access, kept across scene loads.
    /// </summary>
    public static InputManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("Input Manager").AddComponent<InputManager>();

                DontDestroyOnLoad(_Instance.gameObject);
            }

            return _Instance;
        }
    }

    #region Frame values
    /// <summary>
    /// Frame whose values are stored below.
    /// </summary>
    private int LastReadFrame = -1;

    private bool _Interact;
    private bool _Pause;
    private bool _UICancel;
    private bool _EnterText;
    private float _ShowInventory;
    private float _HideTextBox;
    private Vector2 _CursorAxis;
    private Vector2 _MousePosition;
    private bool _SlowDownCursor;
    private float _UIHorizontal;
    private float _UIVertical;

    /// <summary>
    /// Mouse position of the previous read, to notice the mouse moving.
    /// </summary>
    private Vector2 LastMousePosition;

    /// <summary>
    /// Stick values of the previous read, to notice a stick pushed past the UI threshold.
    /// </summary>
    private Vector2 LastStick;

    private InputMethods _LastUsedInputMethod = InputMethods.Mouse;
    private bool _EnableXInput = true;

    /// <summary>
    /// Seconds left of the gamepad vibration.
    /// </summary>
    private float VibrationTimer;

    /// <summary>
    /// Interact button pressed this frame.
    /// </summary>
    public bool Interact { get { ReadInput(); return _Interact; } }

    /// <summary>
    /// Pause button pressed this frame.
    /// </summary>
    public bool Pause { get { ReadInput(); return _Pause; } }

    /// <summary>
    /// UI cancel button pressed this frame.
    /// </summary>
    public bool UICancel { get { ReadInput(); return _UICancel; } }

    /// <summary>
    /// Enter text (confirm the text input) pressed this frame.
    /// </summary>
    public bool EnterText { get { ReadInput(); return _EnterText; } }

    /// <summary>
    /// Show inventory input held, 0..1.
    /// </summary>
    public float ShowInventory { get { ReadInput(); return _ShowInventory; } }

    /// <summary>
    /// Hide text box input held, 0..1.
    /// </summary>
    public float HideTextBox { get { ReadInput(); return _HideTextBox; } }

    /// <summary>
    /// Cursor movement from the arrow keys or the stick, each axis -1..1, magnitude at most 1.
    /// </summary>
    public Vector2 CursorAxis { get { ReadInput(); return _CursorAxis; } }

    /// <summary>
    /// Mouse position in screen pixels.
    /// </summary>
    public Vector2 MousePosition { get { ReadInput(); return _MousePosition; } }

    /// <summary>
    /// Slow cursor movement input held.
    /// </summary>
    public bool SlowDownCursor { get { ReadInput(); return _SlowDownCursor; } }

    /// <summary>
    /// UI horizontal direction pressed this frame: -1 left, 1 right, 0 none.
    /// </summary>
    public float UIHorizontal { get { ReadInput(); return _UIHorizontal; } }

    /// <summary>
    /// UI vertical direction pressed this frame: -1 down, 1 up, 0 none.
    /// </summary>
    public float UIVertical { get { ReadInput(); return _UIVertical; } }

    /// <summary>
    /// Input device the player used last.
    /// </summary>
    public InputMethods LastUsedInputMethod { get { ReadInput(); return _LastUsedInputMethod; } }
    #endregion

    /// <summary>
    /// Is the gamepad read? While false, gamepad buttons and sticks are ignored.
    /// </summary>
    public bool EnableXInput
    {
        get { return _EnableXInput; }
        set
        {
            _EnableXInput = value;

            if (_EnableXInput == false)
                VibrationTimer = 0;
        }
    }

    private void Awake()
    {
        HasBeenDestroyed = false;
        LastMousePosition = Input.mousePosition;
    }

    private void OnDestroy()
    {
        HasBeenDestroyed = true;
    }

    /// <summary>
    /// Reads the frame's input even when nobody asks for it, so device changes are noticed, and
    /// runs the vibration timer.
    /// </summary>
    private void Update()
    {
        ReadInput();

        if (VibrationTimer > 0)
            VibrationTimer = Mathf.Max(0, VibrationTimer - Time.unscaledDeltaTime);
    }

    /// <summary>
    /// Vibrates the gamepad for the given seconds (when the gamepad is the device in use).
    /// </summary>
    public void SetTimedVibration(float Seconds)
    {
        if (_EnableXInput == false || _LastUsedInputMethod != InputMethods.Gamepad)
            return;

        VibrationTimer = Mathf.Max(VibrationTimer, Seconds);
    }

    /// <summary>
    /// Reads the engine's input once per frame.
    /// </summary>
    private void ReadInput()
    {
        if (LastReadFrame == Time.frameCount)
            return;

        LastReadFrame = Time.frameCount;

        // Mouse
        _MousePosition = Input.mousePosition;
        bool MouseButtonDown = Input.GetMouseButtonDown(0);
        bool MouseUsed = MouseButtonDown || _MousePosition != LastMousePosition;
        LastMousePosition = _MousePosition;

        // Keyboard
        bool ReturnDown = Input.GetKeyDown(KeyCode.Return);
        bool SpaceDown = Input.GetKeyDown(KeyCode.Space);
        bool EscapeDown = Input.GetKeyDown(KeyCode.Escape);
        bool BackspaceDown = Input.GetKeyDown(KeyCode.Backspace);
        bool TabHeld = Input.GetKey(KeyCode.Tab);
        bool HHeld = Input.GetKey(KeyCode.H);
        bool ShiftHeld = Input.GetKey(KeyCode.LeftShift);
        bool LeftHeld = Input.GetKey(KeyCode.LeftArrow);
        bool RightHeld = Input.GetKey(KeyCode.RightArrow);
        bool UpHeld = Input.GetKey(KeyCode.UpArrow);
        bool DownHeld = Input.GetKey(KeyCode.DownArrow);
        bool LeftDown = Input.GetKeyDown(KeyCode.LeftArrow);
        bool RightDown = Input.GetKeyDown(KeyCode.RightArrow);
        bool UpDown = Input.GetKeyDown(KeyCode.UpArrow);
        bool DownDown = Input.GetKeyDown(KeyCode.DownArrow);

        bool KeyboardUsed = ReturnDown || SpaceDown || EscapeDown || BackspaceDown || TabHeld || HHeld || ShiftHeld
                            || LeftHeld || RightHeld || UpHeld || DownHeld;

        Vector2 KeyboardAxis = new Vector2((RightHeld ? 1 : 0) - (LeftHeld ? 1 : 0), (UpHeld ? 1 : 0) - (DownHeld ? 1 : 0));

        // Gamepad
        bool PadInteract = false, PadCancel = false, PadPause = false, PadSlowDown = false;
        Vector2 Stick = Vector2.zero;
        float Trigger = 0;
        bool GamepadUsed = false;

        if (_EnableXInput)
        {
            PadInteract = Input.GetKeyDown(KeyCode.JoystickButton0);
            PadCancel = Input.GetKeyDown(KeyCode.JoystickButton1);
            PadPause = Input.GetKeyDown(KeyCode.JoystickButton7);
            PadSlowDown = Input.GetKey(KeyCode.JoystickButton4);

            Stick = new Vector2(ApplyDeadZone(Input.GetAxis("Joy X")), ApplyDeadZone(Input.GetAxis("Joy Y")));
            Trigger = ApplyDeadZone(Input.GetAxis("Joy Trigger"));

            GamepadUsed = PadInteract || PadCancel || PadPause || PadSlowDown || Stick != Vector2.zero || Trigger != 0
                          || AnyJoystickButtonDown();
        }

        // Actions
        _Interact = ReturnDown || SpaceDown || MouseButtonDown || PadInteract;
        _Pause = EscapeDown || PadPause;
        _UICancel = EscapeDown || BackspaceDown || PadCancel;
        _EnterText = ReturnDown;
        _ShowInventory = Mathf.Max(TabHeld ? 1 : 0, Mathf.Clamp01(Trigger));
        _HideTextBox = Mathf.Max(HHeld ? 1 : 0, Mathf.Clamp01(-Trigger));
        _SlowDownCursor = ShiftHeld || PadSlowDown;

        Vector2 Axis = KeyboardAxis + Stick;
        _CursorAxis = Axis.magnitude > 1 ? Axis.normalized : Axis;

        _UIHorizontal = (RightDown ? 1 : 0) - (LeftDown ? 1 : 0) + StickPress(Stick.x, LastStick.x);
        _UIVertical = (UpDown ? 1 : 0) - (DownDown ? 1 : 0) + StickPress(Stick.y, LastStick.y);
        _UIHorizontal = Mathf.Clamp(_UIHorizontal, -1, 1);
        _UIVertical = Mathf.Clamp(_UIVertical, -1, 1);
        LastStick = Stick;

        // Device change: the mouse wins a frame where it clicked or moved along with other input.
        InputMethods NewMethod = _LastUsedInputMethod;

        if (GamepadUsed)
            NewMethod = InputMethods.Gamepad;
        if (KeyboardUsed)
            NewMethod = InputMethods.Keyboard;
        if (MouseUsed)
            NewMethod = InputMethods.Mouse;

        if (NewMethod != _LastUsedInputMethod)
        {
            _LastUsedInputMethod = NewMethod;

            if (OnInputMethodChange != null)
                OnInputMethodChange(NewMethod);
        }
    }

    /// <summary>
    /// 0 inside the dead zone, else the value.
    /// </summary>
    private static float ApplyDeadZone(float Value)
    {
        return Mathf.Abs(Value) < DEAD_ZONE ? 0 : Mathf.Clamp(Value, -1, 1);
    }

    /// <summary>
    /// -1 or 1 in the frame the stick crosses the UI threshold in that direction, else 0.
    /// </summary>
    private static float StickPress(float Value, float LastValue)
    {
        if (Value > UI_AXIS_THRESHOLD && LastValue <= UI_AXIS_THRESHOLD)
            return 1;
        if (Value < -UI_AXIS_THRESHOLD && LastValue >= -UI_AXIS_THRESHOLD)
            return -1;
        return 0;
    }

    /// <summary>
    /// Any of the gamepad buttons 0..9 pressed this frame.
    /// </summary>
    private static bool AnyJoystickButtonDown()
    {
        for (int i = 0; i < JoystickButtons.Length; i++)
        {
            if (Input.GetKeyDown(JoystickButtons[i]))
                return true;
        }

        return false;
    }
}
