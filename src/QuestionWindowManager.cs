using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the window where the player must answer a question.
/// </summary>
public class QuestionWindowManager : WindowManager
{
	/// <summary>
	/// Button selected by default.
	/// </summary>
	[SerializeField]
	private Button DefaultSelection;

	/// <summary>
	/// Text component of the questoon.
	/// </summary>
	[SerializeField]
	private Text QuestionText;

	/// <summary>
	/// Buttons of the options.
	/// </summary>
	[SerializeField]
	private Button[] OptionsButtons;

    /// <summary>
    /// Text components of the options.
    /// </summary>
    [SerializeField]
    private Text[] OptionsTexts;

    /// <summary>
    /// Amount of options to choose.
    /// </summary>
    private int OptionsAmount;

	/// <summary>
	/// Callback function to call when the window exits.
	/// </summary>
	private Action<int> ExitWindowCallback;

	/// <summary>
	/// Selected option index.
	/// </summary>
	private int SelectedOptionIndex;

	/// <summary>
	/// Option selected when the input opens; negative selects DefaultSelection.
	/// </summary>
	private int FocusedOptionIndex;

    /// <summary>
    /// Time before the selection can be clicked.
    /// </summary>
    private float InputDelayTimer;

	/// <summary>
	/// Updates the component.
	/// </summary>
	private void Update()
	{
		// If the timer has not reached zero...
		if (InputDelayTimer > 0.0f)
		{
			// Decrement the timer.
			InputDelayTimer -= Time.deltaTime;

			// If the timer has reaached 0 or below...
			if (InputDelayTimer <= 0.0f)
			{
				// Enable the input.
				EnableInput();
			}
		}
	}

	/// <summary>
	/// Opens the window.
	/// </summary>
	/// <param name="QuestionString">Question to ask.</param>
	/// <param name="OptionsStrings">Strings representing the options to choose.</param>
	/// <param name="InputDelay">Delay time for the question to be answerable.</param>
	/// <param name="ExitWindowCallback">Callback function to call when the window exits.</param>
	/// <param name="DefaultFocusedOption">Option selected when the input opens; negative for DefaultSelection.</param>
	public void Show(string QuestionString, string[] OptionsStrings, float InputDelay, Action<int> ExitWindowCallback, int DefaultFocusedOption = -1)
	{
        // Initialize the window.
        if (!Initialize())
		{
			// If initialization fails, no listeners are added and the earlier callback remains.
			return;
		}
		
		// Set the question text.
		QuestionText.text = QuestionString;

        // Remember the amount of options.
        OptionsAmount = OptionsStrings.Length;

		// For every option...
		for (int i = 0; i < OptionsAmount; i++)
		{
			// Set the button text.
			OptionsTexts[i].text = OptionsStrings[i];

            // Get the current iterator value (it will change when the lambda expression is executed).
			int CurrentIndex = i;

			// Set the click listener for the button, selecting the corret option for the response.
			OptionsButtons[i].onClick.AddListener(() => {

                // Notify the option has been clicked.
			    OptionClicked(CurrentIndex);

            });
        }

        // Remember the exit window callback and the option to focus.
        this.ExitWindowCallback = ExitWindowCallback;
        FocusedOptionIndex = DefaultFocusedOption;

        // If a delay time is specified...
        if (InputDelay > 0.0f)
        {
            // Remember the timer.
            InputDelayTimer = InputDelay;
        }
        // Else...
        else
        {
            // Set the timer to 0.
            InputDelayTimer = 0.0f;
        }
    }

    /// <summary>
    /// Called when the window is open.
    /// </summary>
    protected override void OnOpen()
    {
		// Activate this script.
        enabled = true;

		// If the input delay timer has reached 0 (default value)...
		if (InputDelayTimer == 0.0f)
		{
			// Enable the input.
			EnableInput();
		}
    }

	/// <summary>
	/// Hides this window.
	/// </summary>
	/// <returns>Determines if the window can be hidden or not.</returns>
	protected override bool Hide()
	{
		// Call the base function.
		if (!base.Hide())
		{
			// When the base Hide refuses, the listeners stay attached so the options still
			// respond.
			return false;
		}

		// For every buttons...
		for (int i = 0; i < OptionsAmount; i++)
		{
			// Remove all listeners.
			OptionsButtons[i].onClick.RemoveAllListeners();
		}

        // Notify the windw can be hidden.
        return true;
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
            ExitWindowCallback(SelectedOptionIndex);
        }
    }

	/// <summary>
	/// Hides the window when an option has been selected.
	/// </summary>
	/// <param name="OptionIndex">Index of the option that has been clicked.</param>
	private void OptionClicked(int OptionIndex)
	{
		// Remember the selected option.
		SelectedOptionIndex = OptionIndex;

        // Hide the window.
        Hide();
	}

	/// <summary>
	/// Enables the input.
	/// </summary>
	private void EnableInput()
	{
		// Enable the interaction, allowing to select the options.
		SetInteractable(true);

		// Select the focused option, or the default one.
		(FocusedOptionIndex >= 0 ? OptionsButtons[FocusedOptionIndex] : DefaultSelection).Select();
	}
}
