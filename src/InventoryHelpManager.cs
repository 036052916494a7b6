using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the window where the player gets an information about the inventory.
/// </summary>
public class InventoryHelpManager : WindowManager
{
    /// <summary>
    /// UI image of the waiting state.
    /// </summary>
    [SerializeField, Header("References")]
    private Image WaitingImage;

    /// <summary>
    /// UI image of the button state.
    /// </summary>
    [SerializeField]
    private Image ButtonImage;

    /// <summary>
    /// Time before the window can be exited.
    /// </summary>
    private float Timer;

    /// <summary>
    /// Callback function to call when the window exits.
    /// </summary>
    private Action ExitWindowCallback;

    /// <summary>
    /// Updates the component.
    /// </summary>
    private void Update()
    {
        // Pausing freezes both the wait countdown and the interact check for this window.
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            // Returning early means interact pressed during a pause never hides the window.
            return;
        }

        // If the timer has not reached zero...
        if (Timer > 0.0f)
        {
            // Decrement the timer.
            Timer -= Time.deltaTime;

            // If the timer still not reached 0...
            if (Timer > 0.0f)
            {
                // Update the waiting image.
                WaitingImage.fillAmount = 1.0f - Timer;
            }
            // Else...
            else
            {
                // Set the timer to 0.
                Timer = 0.0f;

                // Disable the waiting image.
                WaitingImage.enabled = false;

                // Enable the button image.
                ButtonImage.enabled = true;
            }
        }
        // Else, if the interact button has been pressed...
        else if (InputManager.Instance.Interact)
        {
            // Hide the window.
            Hide();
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
            // When initialization fails the previous callback and timer remain unchanged.
            return;
        }

        // Enable the waiting image.
        WaitingImage.enabled = true;

        // Disable the button image.
        ButtonImage.enabled = false;

        // Remember the exit window callback.
        this.ExitWindowCallback = ExitWindowCallback;

        // Set the timer.
        Timer = 1.0f;

        // Set the waiting image.
        WaitingImage.fillAmount = 0.0f;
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
}
