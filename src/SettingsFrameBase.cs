using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One option row of the settings window: shows its value from the settings, and left/right (the
/// UI horizontal input while the row is selected, or its arrow buttons) change it, write it back to
/// the settings and apply it at once. SettingsWindow saves the file when it closes.
/// </summary>
public abstract class SettingsFrameBase : MonoBehaviour
{
    /// <summary>
    /// The row itself; keyboard, gamepad or pointer (UISelectOnPointerEnter) selection of it makes
    /// this the frame that left/right change.
    /// </summary>
    [SerializeField]
    private Selectable FrameSelectable = null;

    /// <summary>
    /// Marker shown on the selected row.
    /// </summary>
    [SerializeField]
    private GameObject MouseSelectGO = null;

    [SerializeField]
    private Text ValueText = null;

    [SerializeField]
    private Button PreviousButton = null;
    [SerializeField]
    private Button NextButton = null;

    /// <summary>
    /// Set by EnableFrame; only then does the horizontal input change the value.
    /// </summary>
    private bool IsFrameEnabled;

    /// <summary>
    /// A frame switched off in the settings window is skipped by it.
    /// </summary>
    public bool IsVisible { get { return this.gameObject.activeSelf; } }

    protected GameSettingsData Data { get { return GameManager.Instance.GameSettings.Data; } }

    private void Awake()
    {
        this.PreviousButton.onClick.AddListener(this.Previous);
        this.NextButton.onClick.AddListener(this.Next);
    }

    private void Start()
    {
        // Values that read texts (yes/no) follow a language change made in the language frame.
        GameManager.Instance.LocalizationManager.LanguageChanged += Localization_LanguageChanged;
    }

    private void OnDestroy()
    {
        if (!GameManager.HasBeenDestroyed)
            GameManager.Instance.LocalizationManager.LanguageChanged -= Localization_LanguageChanged;
    }

    private void Localization_LanguageChanged(LocalizationManager.Languages Language)
    {
        this.InitializeValue();
    }

    /// <summary>
    /// SettingsWindow enables the frames while it is open and disables them when it closes.
    /// </summary>
    private void Update()
    {
        bool IsSelected = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == this.FrameSelectable.gameObject;
        if (IsSelected != this.IsFrameEnabled)
            this.EnableFrame(IsSelected, IsSelected);

        if (!this.IsFrameEnabled)
            return;

        // The horizontal input is set only in the frame it is pressed, so a held key steps once.
        float Horizontal = InputManager.Instance.UIHorizontal;
        if (Horizontal > 0.5f)
            this.Next();
        else if (Horizontal < -0.5f)
            this.Previous();
    }

    /// <summary>
    /// Shows the value stored in the settings.
    /// </summary>
    public abstract void InitializeValue();

    /// <summary>
    /// Steps the value by Direction (-1 left, 1 right), stores it in the settings, applies it and
    /// shows it.
    /// </summary>
    protected abstract void ChangeValue(int Direction);

    /// <summary>
    /// Left: arrow button or horizontal input.
    /// </summary>
    public void Previous()
    {
        this.ChangeValue(-1);
    }

    /// <summary>
    /// Right: arrow button or horizontal input.
    /// </summary>
    public void Next()
    {
        this.ChangeValue(1);
    }

    /// <summary>
    /// Value makes the horizontal input change this frame; ShowMouseSelect shows its selection
    /// marker.
    /// </summary>
    public void EnableFrame(bool Value, bool ShowMouseSelect)
    {
        this.IsFrameEnabled = Value;
        this.MouseSelectGO.SetActive(ShowMouseSelect);
    }

    /// <summary>
    /// Gives the row the selection; the frame enables itself on its next update.
    /// </summary>
    public void SelectFrame()
    {
        this.FrameSelectable.Select();
    }

    protected void ShowValue(string Value)
    {
        this.ValueText.text = Value;
    }

    /// <summary>
    /// Full screen at the full screen resolution, else a window of the windowed size.
    /// </summary>
    public static void ApplyResolution(GameSettingsData Data)
    {
        if (Data.FullScreen)
            Screen.SetResolution(Data.ResolutionWidth, Data.ResolutionHeight, true);
        else
            Screen.SetResolution(Data.WindowedResolutionWidth, Data.WindowedResolutionHeight, false);
    }

    /// <summary>
    /// The main camera's image effect T, or null when there is none to apply the value to.
    /// </summary>
    protected static T GetCameraEffect<T>() where T : Component
    {
        return Camera.main != null ? Camera.main.GetComponent<T>() : null;
    }

    /// <summary>
    /// Value moved by Direction and kept within 0..Max.
    /// </summary>
    protected static int Step(int Value, int Direction, int Max)
    {
        return Mathf.Clamp(Value + Direction, 0, Max);
    }
}
