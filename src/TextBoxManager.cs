/*
 * Drives the in-game text box, which has a description panel and an interaction panel that swap
 * through Animator states. Setting interaction text shows the interaction panel and hides the
 * description panel, and setting description text does the reverse. Each frame, unless the room is
 * paused, the input manager's hide amount fades the whole box and slides it down by that fraction.
 * ForceHide overrides that input and holds the box fully hidden until it is released.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBoxManager : MonoBehaviour, IResettable
{
    [Header("Description Text Box")]
    [SerializeField]
    private Text DescriptionTextContent;
    [SerializeField]
    private Animator DescriptionAnimator;

    [Header("Interaction Text Box")]
    [SerializeField]
    private Text InteractionTextContent;
    [SerializeField]
    private Animator InteractionAnimator;
    [SerializeField]
    private Image SkipButtonImage;
    /// <summary>
    /// Tracks which panel is showing, so ShowInteractionTextBox plays animations only on a real
    /// switch.
    /// </summary>
    private bool IsInteractionBoxEnabled = false;

    [Header("Group properties")]
    [SerializeField]
    private float HideAnimationOffset = 50.0f;
    private RectTransform Rect;
    private CanvasGroup Group;

    private LocalizationManager LocalizationManager;
    private float DefaultYPosition;
    /// <summary>
    /// Last applied hide amount; the layout is rewritten only when the input value differs from it.
    /// </summary>
    private float OldHideValue;
    private bool ForcedHidden;

    // Use this for initialization
    void Awake()
    {
        this.Rect = GetComponent<RectTransform>();
        this.Group = GetComponent<CanvasGroup>();
        LocalizationManager = GameManager.Instance.LocalizationManager;
        this.InitializeHide();
    }

    // Update is called once per frame
    void Update ()
    {
        if (GameManager.Instance.CurrentRoom.IsPaused)
            return;

        this.ProcessHide();
    }

    public void Reset()
    {
        this.DescriptionTextContent.text = string.Empty;
        this.InteractionTextContent.text = string.Empty;
    }

    public void SetDescriptionText(string Text)
    {
        this.ShowInteractionTextBox(false);
        this.DescriptionTextContent.text = Text;
    }

    public void SetLocalizedDescriptionText(string TextID)
    {
        this.ShowInteractionTextBox(false);
        this.DescriptionTextContent.text = LocalizationManager.GetText(TextID);
    }

    public void SetInteractionText(string Text, bool ShowInputButton)
    {
        this.ShowInteractionTextBox(true);
        this.InteractionTextContent.text = Text;
        this.SkipButtonImage.enabled = ShowInputButton;
    }

    public void SetLocalizedInteractionText(string TextID, bool ShowInputButton)
    {
        this.ShowInteractionTextBox(true);
        this.InteractionTextContent.text = LocalizationManager.GetText(TextID);
        this.SkipButtonImage.enabled = ShowInputButton;
    }

    public void SetInteractionTextColor(Color TextColor)
    {
        this.InteractionTextContent.color = TextColor;
    }

    /// <summary>
    /// State names are hashed once per instance, so Play takes an int instead of looking up the
    /// name each call.
    /// </summary>
    private int ShowID = Animator.StringToHash("Show");
    private int HideID = Animator.StringToHash("Hide");
    private void ShowInteractionTextBox(bool Value)
    {
        if (Value)
        {
            if (this.IsInteractionBoxEnabled)
                return;

            InteractionAnimator.Play(ShowID);
            DescriptionAnimator.Play(HideID);

            this.IsInteractionBoxEnabled = true;
        }
        else
        {
            if (!this.IsInteractionBoxEnabled)
                return;

            InteractionAnimator.Play(HideID);
            DescriptionAnimator.Play(ShowID);

            this.IsInteractionBoxEnabled = false;
        }
    }

    private void InitializeHide()
    {
        // Captured once in Awake as the fully shown position; every offset is measured from it.
        this.DefaultYPosition = Rect.anchoredPosition.y;
    }

    private void ProcessHide()
    {
        if (ForcedHidden)
            return;

        float HideValue = InputManager.Instance.HideTextBox;

        if (HideValue != OldHideValue)
        {
            // Example: a hide amount of 0.5 with an offset of 50 gives alpha 0.5 and a Y position
            // 25 below the default. X is always set to 0.
            Group.alpha = 1.0f - HideValue;
            Rect.anchoredPosition = new Vector2(0.0f, DefaultYPosition - (HideValue * HideAnimationOffset));

            OldHideValue = HideValue;
        }
    }

    public void ForceHide(bool Value)
    {
        this.ForcedHidden = Value;

        if (Value)
        {
            // Storing 1 means that after release, ProcessHide repaints only if the input is not
            // already at full hide. Passing false only clears the flag, and the next unpaused
            // Update applies the current input.
            this.OldHideValue = 1.0f;
            Group.alpha = 0.0f;
            Rect.anchoredPosition = new Vector2(0.0f, DefaultYPosition - HideAnimationOffset);
        }
    }
}
