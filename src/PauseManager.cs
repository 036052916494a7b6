using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the window where the game is paused.
/// </summary>
public class PauseManager : WindowManager
{
    /// <summary>
    /// Animation states of the elements.
    /// </summary>
    private enum ElementsAnimationStates : int
    {
        /// <summary>
        /// Stopped leaves ElementsAlpha at whatever value it last reached.
        /// </summary>
        Stopped = 0,
        /// <summary>
        /// Alpha rises at 2 per second, so a full fade from 0 to 1 takes 0.5 seconds.
        /// </summary>
        Showing,
        /// <summary>
        /// Alpha falls at 2 per second toward 0.
        /// </summary>
        Hiding
    }

    /// <summary>
    /// Element of the window to animate.
    /// </summary>
    [SerializeField]
    private CanvasGroup ElementsCanvasGroup;

    /// <summary>
    /// Manager of the pop up window.
    /// </summary>
    [SerializeField]
    private BackToMenuWindowManager BackToMenuWindow;

    /// <summary>
    /// Prefab of the options window.
    /// </summary>
    [SerializeField, Space()]
    private GameObject SettingsCanvasPrefab;

    /// <summary>
    /// Default selection.
    /// </summary>
    [SerializeField]
    private Selectable DefaultSelection;

    /// <summary>
    /// Settings window.
    /// </summary>
    private SettingsWindow SettingsWindow;

    /// <summary>
    /// Callback function to call when the window exits.
    /// </summary>
    private Action ExitWindowCallback;

    /// <summary>
    /// Determines if this window input is enabled or not.
    /// </summary>
    private bool IsInputEnabled;

    /// <summary>
    /// Current elements animation state.
    /// </summary>
    private ElementsAnimationStates ElementsAnimationState;

    /// <summary>
    /// Current elements alpha value.
    /// </summary>
    private float ElementsAlpha;

    /// <summary>
    /// Updates the component.
    /// </summary>
    private void Update()
    {
        // If the pause button has been pressed...
        if (IsInputEnabled && InputManager.Instance.Pause)
        {
            // Hide the window.
            Hide();
        }

        // If the animation state is set to showing...
        if (ElementsAnimationState == ElementsAnimationStates.Showing)
        {
            // Increment the alpha.
            ElementsAlpha += Time.deltaTime * 2.0f;

            // If the new value if above 1...
            if (ElementsAlpha >= 1.0f)
            {
                // Set it to 1.
                ElementsAlpha = 1.0f;

                // Stop the animation.
                ElementsAnimationState = ElementsAnimationStates.Stopped;
            }

            // Update the canvas group alpha.
            ElementsCanvasGroup.alpha = ElementsAlpha;
        }
        // Else, is the animation state is set to hiding...
        else if (ElementsAnimationState == ElementsAnimationStates.Hiding)
        {
            // Decrement the alpha.
            ElementsAlpha -= Time.deltaTime * 2.0f;

            // If the new value if below 0...
            if (ElementsAlpha <= 0.0f)
            {
                // Set it to 0.
                ElementsAlpha = 0.0f;

                // Stop the animation.
                ElementsAnimationState = ElementsAnimationStates.Stopped;
            }

            // Update the canvas group alpha.
            ElementsCanvasGroup.alpha = ElementsAlpha;
        }
    }

    /// <summary>
    /// Opens the window.
    /// </summary>
    /// <param name="ExitWindowCallback">Callback function to call when the window exits.</param>
    public void Show(Action ExitWindowCallback)
    {
        // Initialize the window.
        if (!Initialize())
        {
            // If initialization fails, the previous callback and animation state are kept.
            return;
        }

        // Remember the function to call when the windows exits.
        this.ExitWindowCallback = ExitWindowCallback;

        // Stop the animation and set the correct alpha value to show the window.
        ElementsAnimationState = ElementsAnimationStates.Stopped;
        // Any fade still running from the settings window is cancelled, so elements show fully
        // when the window reopens.
        ElementsAlpha = 1.0f;
        // The canvas group is set directly because in the Stopped state Update no longer writes
        // alpha.
        ElementsCanvasGroup.alpha = 1.0f;
    }

    /// <summary>
    /// Called when the window is open.
    /// </summary>
    protected override void OnOpen()
    {
        // Call th ebase function.
        base.OnOpen();

        // Enable the input.
        IsInputEnabled = true;

        // Select the default button.
        DefaultSelection.Select();
    }

    /// <summary>
    /// Called when the window has been completely hidden.
    /// </summary>
    protected override void OnHidden()
    {
        // Call the base function.
        base.OnHidden();

        // If the exit window callback has been assigned...
        if (ExitWindowCallback != null)
        {
            // Call it.
            ExitWindowCallback();
        }
    }

    /// <summary>
    /// Goes back to the previous window.
    /// </summary>
    public void GoBack()
    {
        // Hide the window.
        Hide();
    }

    /// <summary>
    /// Opens the options window.
    /// </summary>
    public void Settings()
    {
        // Disable the input.
        IsInputEnabled = false;

        // Get the current selected button.
        Button LastSelectedButton = GetSelected().GetComponent<Button>();

        // Deselect the current button.
        Select(null);

        // Disable the buttons interactuion.
        SetInteractable(false);

        // If the window is yet to be instantiated...
        if (SettingsWindow == null)
        {
            // Instantiate the options window.
            GameObject SWindow = Instantiate(SettingsCanvasPrefab);

            // Get its SettingsWindow component.
            SettingsWindow = SWindow.transform.GetChild(0).GetChild(0).GetComponent<SettingsWindow>();
        }

        // Start animation to hide the window elements.
        ElementsAnimationState = ElementsAnimationStates.Hiding;

        // Open the options window.
        SettingsWindow.Show(() => {

            // Start animation to show the window elements again.
            ElementsAnimationState = ElementsAnimationStates.Showing;

            // Enable the buttons interaction again.
            SetInteractable(true);

            // Reselect the old button.
            LastSelectedButton.Select();

            // Enable the input.
            IsInputEnabled = true;
        });
    }

    /// <summary>
    /// Opens the menu window.
    /// </summary>
    public void Exit()
    {
        // Disable this window.
        enabled = false;

        // Get the current selected button.
        Button LastSelectedButton = GetSelected().GetComponent<Button>();

        // Deselect the current button.
        Select(null);

        // Disable the buttons interactuion.
        SetInteractable(false);

        // Open the pop up window.
        BackToMenuWindow.Show(() => {

            // Enable the buttons interaction again.
            SetInteractable(true);

            // Reselect the old button.
            LastSelectedButton.Select();

            // Enable this window.
            enabled = true;
        });
    }
}
