using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the window where the player can input a numeric code.
/// </summary>
public class NumericInputManager : WindowManager
{
    /// <summary>
    /// Delegate of the function to call when the window exits.
    /// </summary>
    /// <param name="CorrectCodeIndex">Index of the correct code selected by the player.</param>
    /// <param name="EnteredCode">Code the player has guessed.</param>
    public delegate void ExitWindowDelegate(int CorrectCodeIndex, sbyte[] EnteredCode);

    /// <summary>
    /// Different input modes that can be used.
    /// </summary>
    public enum InputModes : int
    {
        /// <summary>
        /// Unrestricted mode wraps each digit between 0 and 9.
        /// </summary>
        Unrestricted = 0,
        /// <summary>
        /// Time mode holds hours from 01 to 12 in digits 0 and 1, and minutes from 00 to 59 in
        /// digits 2 and 3.
        /// </summary>
        Time,
        /// <summary>
        /// Temperature mode keeps the first digit between 2 and 8, and makes the tens 0 when the
        /// first digit is 8.
        /// </summary>
        Temperature
    }

    /// <summary>
    /// Structure that represents a correct code data.
    /// </summary>
    public struct CodeInfo
    {
        /// <summary>
        /// Correct code numbers. -1 represents an unused one.
        /// </summary>
        public readonly sbyte[] CorrectCode;

        /// <summary>
        /// Determines if the code shouldd be guessed by the player.
        /// </summary>
        public readonly bool IsAbleToGuess;

        /// <summary>
        /// Creates a new code info.
        /// </summary>
        /// <param name="CorrectCode">Correct code numbers. -1 represents an unused one.</param>
        /// <param name="IsAbleToGuess">Determines if the code shouldd be guessed by the player.</param>
        public CodeInfo(sbyte[] CorrectCode, bool IsAbleToGuess)
        {
            // The array is stored as given, and CheckCode compares only its first CodeLength
            // entries.
            this.CorrectCode = CorrectCode;
            // Codes with this flag false are skipped by CheckCode and can never open the lock.
            this.IsAbleToGuess = IsAbleToGuess;
        }
    }

    /// <summary>
    /// Sound effect to play when clicking something.
    /// </summary>
    [SerializeField]
    private AudioClip ClickAudioClip;

    /// <summary>
    /// Image of this window frame.
    /// </summary>
    [SerializeField, Space]
    private UnityEngine.UI.Image FrameImage;

    /// <summary>
    /// GameObject of the hours and minutes separation colon..
    /// </summary>
    [SerializeField]
    private GameObject HourColonGO;

    /// <summary>
    /// Arrow buttons of each number.
    /// </summary>
    [SerializeField]
    private GameObject[] DigitsGO;

    /// <summary>
    /// Text components of the numbers to modify/select.
    /// </summary>
    [SerializeField, Space]
    private Text[] NumberTexts;

    /// <summary>
    /// Color of the text components of a number when unselected.
    /// </summary>
    [SerializeField]
    private Color NormalColor = Color.white;

    /// <summary>
    /// Color of the text components of a umber when selected.
    /// </summary>
    [SerializeField]
    private Color SelectedColor = Color.white;

    /// <summary>
    /// Input mode to be used in this window.
    /// </summary>
    private InputModes InputMode;

    /// <summary>
    /// Maximum code length (amount of digits).
    /// </summary>
    private const int MAX_LENGTH = 4;

    /// <summary>
    /// Code length (amount of digits) used in this instance.
    /// </summary>
    private int CodeLength;

    /// <summary>
    /// Codes that could open the locked device.
    /// </summary>
    private CodeInfo[] Codes;

    /// <summary>
    /// Index of the number currently selected.
    /// </summary>
    private int SelectedNumber;

    /// <summary>
    /// Determines if the input buttons are being pressed.
    /// </summary>
    private bool IsButtonPressed;

    /// <summary>
    /// Callback function to call when the window exits.
    /// </summary>
    private ExitWindowDelegate ExitWindowCallback;

    /// <summary>
    /// Current code entered by the player.
    /// </summary>
    private sbyte[] CurrentCode;

    /// <summary>
    /// Updates the component.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.CurrentRoom.IsPaused)
        {
            return;
        }

        // Process the controls.
        ProcessInput();
    }

    /// <summary>
    /// Opens the window.
    /// </summary>
    /// <param name="InputMode">Input mode to be used in this window.</param>
    /// <param name="Codes">Array of correct codes.</param>
    /// <param name="CodeLength">Code length (amount of digits).</param>
    /// <param name="DefaultCode">Default code to select (if any).</param>
    /// <param name="ExitWindowCallback">Callback function to call when the window exits.</param>
    public void Show(InputModes InputMode, CodeInfo[] Codes, int CodeLength, sbyte[] DefaultCode, ExitWindowDelegate ExitWindowCallback)
    {
        // Initialize the window.
        if (!Initialize())
        {
            // When initialization fails, the previous codes, length and callback remain in effect.
            return;
        }

        // Remember the parameters.
        this.InputMode = InputMode;
        // Codes must not be null, because CheckCode runs after every change and again when the
        // window hides.
        this.Codes = Codes;
        // CodeLength must be between 1 and MAX_LENGTH, since DigitsGO has MAX_LENGTH entries and
        // the number texts are indexed up to it.
        this.CodeLength = CodeLength;
        // The callback gets the index of the matching code, or -1 when the window is cancelled
        // without a match.
        this.ExitWindowCallback = ExitWindowCallback;

        // Initialize the current code array.
        CurrentCode = new sbyte[CodeLength];

        // Check if a colon for separating hours and minutes will be shown or not.
        HourColonGO.SetActive(InputMode == InputModes.Time);

        // For every digit arrow...
        for (int i = 0; i < MAX_LENGTH; i++)
        {
            // Activate or disable it depending if it will be shown or not.
            DigitsGO[i].SetActive(i < CodeLength);
        }

        // Update the window frame.
        FrameImage.SetLayoutDirty();

        // If a default code has been provided...
        if (DefaultCode != null)
        {
            // For every number, assign its code.
            for (int i = 0; i < CodeLength; i++)
            {
                // DefaultCode must hold at least CodeLength entries. Its values are copied without
                // checks against the mode's range.
                CurrentCode[i] = DefaultCode[i];
            }
        }

        // For every number, assign its text depending on the default code's numbers.
        for (int i = 0; i < CodeLength; i++)
        {
            // Without a default code, every digit starts at 0, which in time mode gives 00:00
            // until a digit is changed.
            NumberTexts[i].text = CurrentCode[i].ToString();
        }

        // Select the first number.
        SelectNumber(0);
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
            ExitWindowCallback(CheckCode(), CurrentCode);
        }
    }

    /// <summary>
    /// Changes the value of a number.
    /// </summary>
    /// <param name="Index">Number index to change.</param>
    /// <param name="ValueToAdd">Value to add to the selected number.</param>
    public void ChangeNumber(int Index, sbyte ValueToAdd)
    {
        // Play the click sound.
        SoundManager.Instance.PlaySound(ClickAudioClip);

        // Add the provided value to the selected number.
        CurrentCode[Index] += ValueToAdd;

        // Depending on the input mode...
        switch (InputMode)
        {
            // For unrestricted mode...
            case InputModes.Unrestricted:

                // The restrictions are done as follow:
                // - Increasing 9 goes to 0, instead of 10.
                // - Decreasing 0 goes to 9, instead of -1.

                // If the new number value is higher than 9...
                if (CurrentCode[Index] > 9)
                {
                    // Set it to 0.
                    CurrentCode[Index] = 0;
                }
                // Else, if the new number value is smaller than 0...
                else if (CurrentCode[Index] < 0)
                {
                    // Set it to 9.
                    CurrentCode[Index] = 9;
                }
                // For example, 9 + 1 becomes 0, and 0 - 1 becomes 9.
                break;

            // For the clock mode...
            case InputModes.Time:

                // The restrictions are done as follow:
                // - Increasing 0 goes (hours) from 12 to 01, increasing 1 must follow the hour tens.
                // - Increasing 0 goes (minutes) from 59 to 00.
                // - Decreasing 1 goes (hours) from 09 to 12, decreasing 0 must follow the hour tens.
                // - Decreasing 1 goes (minutes) from 00 to 59.

                // If it's the 1st number...
                if (Index == 0)
                {
                    // If the new number value is higher than 1...
                    if (CurrentCode[Index] > 1)
                    {
                        // Set it to 0.
                        CurrentCode[Index] = 0;
                    }
                    // Else, if the new number value is smaller than 0...
                    else if (CurrentCode[Index] < 0)
                    {
                        // Set it to 1.
                        CurrentCode[Index] = 1;
                    }

                    // If the 1st number is 1 and the 2nd number is bigger than 2...
                    if (CurrentCode[0] == 1 && CurrentCode[1] > 2)
                    {
                        // Modify the 2nd number to prevent having 13 o'clock.
                        CurrentCode[1] = 2;
                        // The text for index 1 is set here because the shared text update at the
                        // end only refreshes the index that was changed.
                        NumberTexts[1].text = "2";
                    }

                    // If the 1st number is 0 and the 2nd number is 0 too...
                    if (CurrentCode[0] == 0 && CurrentCode[1] == 0)
                    {
                        // Modify the 2nd number to prevent having 0 o'clock.
                        CurrentCode[1] = 1;
                        // This turns 00 into 01 so that no hour of zero can appear.
                        NumberTexts[1].text = "1";
                    }
                }
                // Else, if it's the 2nd number...
                else if (Index == 1)
                {
                    // If the 1st number is 1...
                    if (CurrentCode[0] == 1)
                    {
                        // If the new number value is higher than 2...
                        if (CurrentCode[Index] > 2)
                        {
                            // Set it to 0.
                            CurrentCode[Index] = 0;
                        }
                        // Else, if the new number value is smaller than 0...
                        else if (CurrentCode[Index] < 0)
                        {
                            // Set it to 2.
                            CurrentCode[Index] = 2;
                        }
                    }
                    // Else...
                    else
                    {
                        // If the new number value is higher than 9...
                        if (CurrentCode[Index] > 9)
                        {
                            // Set it to 1.
                            CurrentCode[Index] = 1;
                        }
                        // Else, if the new number value is smaller than 1...
                        else if (CurrentCode[Index] < 1)
                        {
                            // Set it to 9.
                            CurrentCode[Index] = 9;
                        }
                    }
                }
                // Else, if it's the 3rd number...
                else if (Index == 2)
                {
                    // If the new number value is higher than 5...
                    if (CurrentCode[Index] > 5)
                    {
                        // Set it to 0.
                        CurrentCode[Index] = 0;
                    }
                    // Else, if the new number value is smaller than 0..
                    else if (CurrentCode[Index] < 0)
                    {
                        // Set it to 5.
                        CurrentCode[Index] = 5;
                    }
                }
                // Else, if it's the 4th number...
                else if (Index == 3)
                {
                    // If the new number value is higher than 9...
                    if (CurrentCode[Index] > 9)
                    {
                        // Set it to 0.
                        CurrentCode[Index] = 0;
                    }
                    // Else, if the new number value is smaller than 0..
                    else if (CurrentCode[Index] < 0)
                    {
                        // Set it to 9.
                        CurrentCode[Index] = 9;
                    }
                }
                // Indices above 3 are left unclamped in time mode.
                break;

            // For the temperature mode...
            case InputModes.Temperature:

                // The restrictions are done as follow:
                // - Increasing 2 goes (hundreds) from 8 to 2, increasing/decreasing 8 must set the 2nd number to 0.
                // - Increasing 9 goes (tens) from 29 to 0.
                // - Decreasing 2 goes (hundreds) from 3 to 800, decreasing 8 must set the 2nd number to 0.
                // - Decreasing 0 goes (tens) from 0 to 29.

                // If it's the 1st number...
                if (Index == 0)
                {
                    // If the new number value is higher than 8..
                    if (CurrentCode[Index] > 8)
                    {
                        // Set it to 2.
                        CurrentCode[Index] = 2;
                    }
                    // Else, if the new number value is smaller than 2...
                    else if (CurrentCode[Index] < 2)
                    {
                        // Set it to 8, and the tens to 0.
                        CurrentCode[Index] = 8;
                        // Wrapping below 2 up to 8 also forces the tens to 0, for example 2 - 1
                        // gives 8 with tens 0.
                        CurrentCode[1] = 0;
                        // The text for the tens is updated here because the shared text update
                        // covers only the changed index.
                        NumberTexts[1].text = "0";
                    }
                    // Else, if the new number value is 8...
                    else if (CurrentCode[Index] == 8)
                    {
                        // Set the tens to 0.
                        CurrentCode[1] = 0;
                        // Arriving at 8 by incrementing also clears the tens.
                        NumberTexts[1].text = "0";
                    }
                }
                // Else, if it's the 2nd number...
                else if (Index == 1)
                {
                    // If the 1st number is 8...
                    if (CurrentCode[0] == 8)
                    {
                        // Force the tens to be 0.
                        CurrentCode[Index] = 0;
                    }
                    // Else...
                    else
                    {
                        // If the new number value is higher than 9...
                        if (CurrentCode[Index] > 9)
                        {
                            // Set it to 0.
                            CurrentCode[Index] = 0;
                        }
                        // Else, if the new number value is smaller than 0/-1..
                        else if (CurrentCode[Index] < 0)
                        {
                            // Set it to 9.
                            CurrentCode[Index] = 9;
                        }
                    }
                }
                // Only indices 0 and 1 are clamped in temperature mode, so any further digit is
                // unrestricted.
                break;
        }

        // Update the number text.
        NumberTexts[Index].text = CurrentCode[Index].ToString();

        // Check the code.
        if (CheckCode() >= 0)
        {
            // Hide the window.
            Hide();
        }
    }

    /// <summary>
    /// Selects a number.
    /// </summary>
    /// <param name="Index">Number index to select.</param>
    public void SelectNumber(int Index)
    {
        // Play the click sound.
        SoundManager.Instance.PlaySound(ClickAudioClip);

        // Assign the selected number.
        SelectedNumber = Index;

        // If the index is negative...
        if (SelectedNumber < 0)
        {
            // Clamp the value to the last index.
            SelectedNumber = CodeLength - 1;
        }
        // Else, if the index is overmaximum...
        else if (SelectedNumber >= CodeLength)
        {
            // Clamp the value to 0.
            SelectedNumber = 0;
        }

        // For every number...
        for (int i = 0; i < CodeLength; i++)
        {
            // Set its color based on whether it's selected or not.
            NumberTexts[i].color = i == SelectedNumber ? SelectedColor : NormalColor;
        }
    }

    /// <summary>
    /// Processes the controls.
    /// </summary>
    private void ProcessInput()
    {
        // If the cancel button has been pressed...
        if (InputManager.Instance.UICancel)
        {
            // Go back to the previous window.
            Hide();
        }
        // Else...
        else
        {
            // If the input button has not been pressed...
            if (!IsButtonPressed)
            {
                // If the horizontal input is to the right...
                if (InputManager.Instance.UIHorizontal > 0.5)
                {
                    // Select the next number
                    SelectNumber(SelectedNumber + 1);

                    // Enable the button pressed flag.
                    IsButtonPressed = true;
                }
                // Else, if the horizontal input is to the left...
                else if (InputManager.Instance.UIHorizontal < -0.5)
                {
                    // Select the previous number.
                    SelectNumber(SelectedNumber - 1);

                    // Enable the button pressed flag.
                    IsButtonPressed = true;
                }

                // If the vertical input is to the top...
                if (InputManager.Instance.UIVertical > 0.5)
                {
                    // Change the selected number.
                    ChangeNumber(SelectedNumber, 1);

                    // Enable the button pressed flag.
                    IsButtonPressed = true;
                }
                // Else, if the vertical input is to the bottom...
                else if (InputManager.Instance.UIVertical < -0.5)
                {
                    // Change the selected number.
                    ChangeNumber(SelectedNumber, -1);

                    // Enable the button pressed flag.
                    IsButtonPressed = true;
                }
            }
            // Else...
            else
            {
                // If the input stick is not touched...
                if (InputManager.Instance.UIHorizontal >= -0.5f && InputManager.Instance.UIHorizontal <= 0.5 && InputManager.Instance.UIVertical >= -0.5f && InputManager.Instance.UIVertical <= 0.5)
                {
                    // Disable the button pressed flag.
                    IsButtonPressed = false;
                }
            }
        }
    }

    /// <summary>
    /// Checks if the current code is correct or not.
    /// </summary>
    private int CheckCode()
    {
        // Assume there isn't any correct code yet.
        int CorrectCodeIndex = -1;

        // For every code...
        for (int i = 0; i < Codes.Length; i++)
        {
            // If the code is not supposed to be guessed by the player...
            if (!Codes[i].IsAbleToGuess)
            {
                // Do not perform naything with this code.
                continue;
            }

            // Assume that all numbers are correct.
            bool Correct = true;

            // For every digit of the code...
            for (int j = 0; j < CodeLength; j++)
            {
                // If the existing code digit does nnot matches the correct digit value...
                if (CurrentCode[j] != Codes[i].CorrectCode[j])
                {
                    // The input is wrong altogether.
                    Correct = false;
                    // One mismatched digit rules out this code, so checking stops at the first
                    // difference.
                    break;
                }
            }

            // If the guessed code is not correct...
            if (!Correct)
            {
                // Do not perform anything with the numbers.
                continue;
            }

            // Remember this code number index.
            CorrectCodeIndex = i;
            // The first matching code in array order wins, even if a later code also matches.
            break;
        }

        // Return the correct code index.
        return CorrectCodeIndex;
    }
}
