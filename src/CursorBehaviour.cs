using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase que maneja el comportamientod el cursor
/// </summary>
public class CursorBehaviour : MonoBehaviour, IResettable
{
    #region Serialized Fields
    /// <summary>
    /// Cursor Settings
    /// </summary>
    [SerializeField]
    private CursorConfig Config;

    /// <summary>
    /// Imagen usada para la transición hacia el cursor 1
    /// </summary>
    [Space]
    [SerializeField]
    private Image Cursor1Image;

    /// <summary>
    /// Imagen usada para la transición hacia otros cursores que no sea el 1
    /// </summary>
    [SerializeField]
    private Image Cursor2Image;
    #endregion


    /// <summary>
    /// Cursor Rect Transform
    /// </summary>
    private RectTransform CursorRectTransform;

    /// <summary>
    /// Current hovered object
    /// </summary>
    private Collider2D CurrentHoveredCollider;

    /// <summary>
    /// Interaction result on update frame number
    /// </summary>
    private int LastInteractionCheckFrame = -1234;

    /// <summary>
    /// Interaction button pressed?
    /// </summary>
    private bool InteractionResult;

    /// <summary>
    /// Porcentaje de interpolación
    /// </summary>
    private float CurrentCursorTransitionAlpha;

    /// <summary>
    /// Estado actual del cursor
    /// </summary>
    private TransitionState CurrentTransitionState;

    /// <summary>
    /// Array to store results of the raycast
    /// </summary>
    private RaycastHit2D[] CollisionHits = new RaycastHit2D[1];

    /// <summary>
    /// Current cursor speed
    /// </summary>
    private float CursorSpeed;

    /// <summary>
    /// Current cursor axis magnitude
    /// </summary>
    private float CursorAxisMagnitude;

    /// <summary>
    /// Current cursor position
    /// </summary>
    public Vector2 CursorPosition
    {
        get
        {
            return CursorRectTransform.position;
        }
    }

    /// <summary>
    /// Current cursor position normalized to a 0-1 viewport
    /// </summary>
    public Vector2 ViewportCursorPosition
    {
        get
        {
            // Divides by the screen size, so (640, 360) on a 1280x720 screen gives (0.5, 0.5).
            return new Vector2(CursorRectTransform.position.x / Screen.width, CursorRectTransform.position.y / Screen.height);
        }
    }

    #region Setup
    /// <summary>
    /// Obtención de referencias
    /// </summary>
    private void Awake()
    {
        CursorRectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Iniciar los cursores y el temporizador
    /// </summary>
    private void Start()
    {
        InitializeCursorMode();
        // Runs in Start rather than Awake so InputManager.Instance is reachable when subscribing.
        InitializeTransition();
    }

    /// <summary>
    /// Destroy cursor resources
    /// </summary>
    private void OnDestroy()
    {
        DestroyCursor();
    }
    #endregion

    /// <summary>
    /// ¡Actualizar!
    /// </summary>
    private void Update()
    {
        // Mouse input moves the cursor directly; any other method steers it by axis from its
        // current position.
        if (InputManager.Instance.LastUsedInputMethod == InputManager.InputMethods.Mouse)
            ProcessMouseInput();
        else
            ProcessGamepadKeyboardInput();

        // Hover runs after movement so the raycast uses this frame's position, and the transition
        // after hover so a new target starts fading this frame.
        ProcessHover();
        ProcessTransition();
    }

    /// <summary>
    /// Resetear la capa
    /// </summary>
    public void Reset()
    {
        // Activar el cursor
        SetCursorMode(CursorModes.Enabled);

        // Nueva transición inicial
        InitializeTransition();
    }

    /// <summary>
    /// Set cursor position with mouse position
    /// </summary>
    private void ProcessMouseInput()
    {
        CursorRectTransform.position = InputManager.Instance.MousePosition;
    }

    /// <summary>
    /// Set cursor position with gamepad axis
    /// </summary>
    private void ProcessGamepadKeyboardInput()
    {
        Vector2 CursorMovementAxis = InputManager.Instance.CursorAxis;
        // Keeps the direction and reshapes only the stick magnitude through the configured curve.
        CursorMovementAxis = CursorMovementAxis.normalized * Config.MovementCurve.Evaluate(CursorMovementAxis.magnitude);

        ProcessSpeed();

        Vector2 CursorNewPosition = CursorRectTransform.anchoredPosition;
        CursorNewPosition += CursorMovementAxis * CursorSpeed * Time.deltaTime;

        // Clamps in a fixed 1280x720 anchored space, keeping ScreenMargins clear on every side.
        CursorNewPosition = new Vector2(Mathf.Clamp(CursorNewPosition.x, Config.ScreenMargins, 1280 - Config.ScreenMargins),
                                        Mathf.Clamp(CursorNewPosition.y, Config.ScreenMargins, 720 - Config.ScreenMargins));
        CursorRectTransform.anchoredPosition = CursorNewPosition;
    }
    #region Hover
    /// <summary>
    /// Check if cursor is hovering over any actionable object
    /// </summary>
    private void ProcessHover()
    {
        // Calculate cursor position in game world space
        Vector2 CursorLocalPosition;
        // Converts the cursor's screen point through the canvas camera to a world point for the
        // physics query.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(CursorRectTransform, CursorPosition, GameManager.Instance.GameCanvas.worldCamera, out CursorLocalPosition);
        CursorLocalPosition = CursorRectTransform.TransformPoint(CursorLocalPosition);
        // The ray starts at z -10 and points along +z so it crosses 2D colliders at z 0.
        Vector3 CursorWorldPosition = new Vector3(CursorLocalPosition.x, CursorLocalPosition.y, -10);

        // Raycast
        if (Physics2D.GetRayIntersectionNonAlloc(new Ray(CursorWorldPosition, Vector3.forward), CollisionHits) > 0)
        {
            // Only the first hit is stored, so with overlapping colliders just one is reported.
            if (CurrentHoveredCollider != CollisionHits[0].collider)
            {
                // We are hovering over a new object
                CurrentHoveredCollider = CollisionHits[0].collider;
                // Every collider the ray can hit must carry an InteractableObject, or this throws.
                SetCursor2(CurrentHoveredCollider.GetComponent<InteractableObject>().InteractionType);

                // Light vibration
                InputManager.Instance.SetTimedVibration(0.125f);
            }
        }
        else if (CurrentHoveredCollider != null)
        {
            // Returns to the default cursor only when leaving an object, not each frame with
            // nothing hovered.
            SetCursor1();
            CurrentHoveredCollider = null;
        }
    }

    /// <summary>
    /// Check if player is currently hovering over the provided object and pressing the interaction button
    /// </summary>
    public bool CheckInteraction(InteractableObject Object)
    {
        // Store interaction result, if we haven't done yet in this frame
        if (Time.frameCount != LastInteractionCheckFrame)
        {
            // Reads the interact button once per frame so every object calling this in the same
            // frame sees the same result.
            LastInteractionCheckFrame = Time.frameCount;
            InteractionResult = InputManager.Instance.Interact;
        }

        // Check the hovered object
        if (InteractionResult == true && CurrentHoveredCollider != null && Object == CurrentHoveredCollider.GetComponent<InteractableObject>())
            return true;

        return false;
    }
    #endregion
    #region Cursor Transition
    /// <summary>
    /// Estados de la transición
    /// </summary>
    private enum TransitionState
    {
        ToCursor1,
        ToCursor2
    }

    /// <summary>
    /// Iniciar la transición
    /// </summary>
    private void InitializeTransition()
    {
        // Empezar transicionando hacia el cursor 1
        CurrentTransitionState = TransitionState.ToCursor1;

        // Poner cursor 1
        SetCursor1();
    }

    /// <summary>
    /// Controlar el temporizador de la transición entre cursors
    /// </summary>
    private void ProcessTransition()
    {
        // Control del porcentaje de la transición
        if (CurrentTransitionState == TransitionState.ToCursor1)
        {
            // ¿Ya hemos completado el alpha?
            if (CurrentCursorTransitionAlpha <= 0)
                return;

            // Restar más alpha
            CurrentCursorTransitionAlpha -= Config.TransitionAcceleration * Time.deltaTime;

            // No dejar que el alpha llegue a ser inferior a 0
            if (CurrentCursorTransitionAlpha < 0)
                CurrentCursorTransitionAlpha = 0;
        }
        else
        {
            // ¿Ya hemos completado el alpha?
            if (CurrentCursorTransitionAlpha >= 1)
                return;

            // Sumar más alpha
            CurrentCursorTransitionAlpha += Config.TransitionAcceleration * Time.deltaTime;

            // No dejar que el alpha llegue a ser mayor a 1
            if (CurrentCursorTransitionAlpha > 1)
                CurrentCursorTransitionAlpha = 1;
        }

        // Actualizar canal alpha de los cursores
        Cursor1Image.color = new Color(1, 1, 1, 1 - CurrentCursorTransitionAlpha);
        Cursor2Image.color = new Color(1, 1, 1, CurrentCursorTransitionAlpha);
    }

    /// <summary>
    /// Hacer la transición del cursor hacia el estado 1
    /// </summary>
    private void SetCursor1()
    {
        CurrentTransitionState = TransitionState.ToCursor1;
    }

    /// <summary>
    /// Hacer la transición del cursor hacia el estado 2
    /// </summary>
    private void SetCursor2(InteractableObject.InteractionTypes type)
    {
        // Sprite slot 0 is left for the default cursor; interaction types start at index 1.
        CursorConfig.CursorSpriteInfo SpriteInfo = Config.CursorSprites[(int)type + 1];

        Cursor2Image.sprite = SpriteInfo.CursorSprite;
        // Shifts the sprite so its hotspot, given as CursorOffset, sits at the cursor point; the
        // 32 is half a 64-pixel sprite.
        Cursor2Image.rectTransform.anchoredPosition = new Vector2(32 - SpriteInfo.CursorOffset.x, SpriteInfo.CursorOffset.y - 32);

        CurrentTransitionState = TransitionState.ToCursor2;
    }
    #endregion

    #region Speed calculations
    /// <summary>
    /// Proccess current speed
    /// </summary>
    private void ProcessSpeed()
    {
        float NewSpeed = InputManager.Instance.SlowDownCursor == true ? Config.SlowdownSpeed : Config.MovementSpeed;
        // Eases toward the target speed rather than jumping, at a rate set by
        // SlowdownAcceleration.
        CursorSpeed = Mathf.Lerp(CursorSpeed, NewSpeed, Config.SlowdownAcceleration * Time.deltaTime);
    }

    /// <summary>
    /// Get current cursor axis
    /// </summary>
    private Vector2 GetAcceleratedAxis()
    {
        Vector2 NewInput = InputManager.Instance.CursorAxis;
        CursorAxisMagnitude = Mathf.Lerp(CursorAxisMagnitude, NewInput.magnitude, Config.MovementAcceleration * Time.deltaTime);
        return NewInput.normalized * CursorAxisMagnitude;
    }
    #endregion

    #region Cursor Mode
    /// <summary>
    /// Cursor Modes
    /// </summary>
    public enum CursorModes
    {
        Disabled,
        Enabled,
        EnabledOnlyWhenUsingMouse
    }

    /// <summary>
    /// Current Cursor Mode
    /// </summary>
    private CursorModes _CurrentCursorMode;

    /// <summary>
    /// Current cursor mode
    /// </summary>
    public CursorModes CurrentCursorMode
    {
        get
        {
            return _CurrentCursorMode;
        }
    }

    /// <summary>
    /// Setup cursor mode and its events
    /// </summary>
    private void InitializeCursorMode()
    {
        // Set enabled by default
        _CurrentCursorMode = CursorModes.Enabled;

        InputManager.Instance.OnInputMethodChange += OnInputMethodChange;
    }

    /// <summary>
    /// Unregister input manager events
    /// </summary>
    private void DestroyCursor()
    {
        // During shutdown the InputManager may already be gone, and reaching Instance then is
        // avoided.
        if (InputManager.HasBeenDestroyed == false)
            InputManager.Instance.OnInputMethodChange -= OnInputMethodChange;
    }

    /// <summary>
    /// Set current cursor mode
    /// </summary>
    public void SetCursorMode(CursorModes Mode)
    {
        // Repeating the current mode does nothing, so the mouse snap below only happens on a real
        // change.
        if (_CurrentCursorMode == Mode)
            return;

        _CurrentCursorMode = Mode;

        switch (Mode)
        {
            case CursorModes.Disabled:
                gameObject.SetActive(false);
                break;
            case CursorModes.Enabled:
                gameObject.SetActive(true);

                // If user was using mouse, process mouse input
                if (InputManager.Instance.LastUsedInputMethod == InputManager.InputMethods.Mouse)
                    ProcessMouseInput();
                break;
            case CursorModes.EnabledOnlyWhenUsingMouse:
                if (InputManager.Instance.LastUsedInputMethod == InputManager.InputMethods.Mouse)
                {
                    gameObject.SetActive(true);
                    ProcessMouseInput();
                }
                else
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Callback to InputManager.OnInputMethodChange
    /// </summary>
    private void OnInputMethodChange(InputManager.InputMethods InputMethod)
    {
        // If not on this mode, return
        if (_CurrentCursorMode != CursorModes.EnabledOnlyWhenUsingMouse)
            return;

        // Show cursor
        if (InputMethod == InputManager.InputMethods.Mouse)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
    #endregion
}
