using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  First Floor - Office A Room class                                                |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the       |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class Office_A_Room : Room
{
    #region Constants and Readonly

    #region Enumerations

    /// <summary>
    /// The room's states.
    /// </summary>
    private enum RoomStates
    {
        None,
        Alien,
        Computer
    };

    #endregion Enumerations

    #endregion Constants and Readonly

    #region Variable declarations

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField]
    private Image LightsOnBG;                                               // Lights on background picture reference
    [SerializeField]
    private Image AlienBG;                                                  // Alien background picture reference

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject CorridorAIO;                                 // Office A corridor interactable object reference
    [SerializeField]
    private InteractableObject CapsulesIO;                                  // Office A capsules interactable object reference
    [SerializeField]
    private InteractableObject ComputerIO;                                  // Office A computer interactable object reference

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip UnlockAudioClip;                                      // Unlock audio clip reference

    #endregion Serialized variables

    private RoomStates RoomState;                                           // The current state for this Room
    /// <summary>
    /// This holds the cleaned text from the input box between the callback and the check in
    /// substate 2; it is cleared after each check.
    /// </summary>
    private string Password;                                                // Input password tracker
    #endregion Variable declarations

    #region Methods

    #region Event-driven methods

    #endregion Event-driven methods

    #region Other methods

    //-------------------------------------------------------------------------
    //  ProcessRoomStates()                                                   |
    //-------------------------------------------------------------------------
    // Deals with the room states.                                            |
    //-------------------------------------------------------------------------
    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // Depending on the room state
        switch (RoomState)
        {
            // Description state (Idle)
            case RoomStates.None:

                // If the user hasn't seen the capsules
                if (GameManager.Instance.GameState.CapsulesSeen == 0)
                {
                    SetLocalizedDescriptionText("despachoa_1");

                    ShowImage(LightsOnBG, false);
                    // Until the capsules are seen their collider is off, so they cannot be clicked
                    // while the lights are off.
                    CapsulesIO.Enable(false);
                }
                else
                {
                    SetLocalizedDescriptionText("despachoa_2");

                    ShowImage(LightsOnBG, true);
                    CapsulesIO.Enable(true);
                }

                // If the user has interacted with the corridor A door
                if (CheckInteraction(CorridorAIO) == true)
                {
                    LoadScene(Globals.Scenes.Corridor_A, TransitionType.Door);
                }

                // If the user has interacted with the capsules
                if (CheckInteraction(CapsulesIO) == true)
                {
                    RoomState = RoomStates.Alien;
                }

                // If the user has interacted with the computer
                if (CheckInteraction(ComputerIO) == true)
                {
                    RoomState = RoomStates.Computer;
                    break;
                }
                break;

            // Alien state
            case RoomStates.Alien:
                ShowImage(AlienBG, true);

                SetLocalizedInteractionText("despachoa_3");

                // If the user has clicked somewhere, disable the alien image and return to idle
                if (Interact() == true)
                {
                    ShowImage(AlienBG, false);
                    RoomState = RoomStates.None;
                }
                break;

            // Computer state
            case RoomStates.Computer:
                // If the user hasn't seen the capsules
                if (GameManager.Instance.GameState.CapsulesSeen == 0)
                {
                    switch (SubState)
                    {
                        case 0:
                            // The text box is hidden while typing and shown again by the input
                            // callback.
                            ForceHideTextBox(true);

                            SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);
                            ShowTextInput(GetText("despachoa_6"), GetText("despachoa_5"), (Text) =>
                            {
                                // Clean the user's input
                                Password = CleanPassword(Text);

                                ForceHideTextBox(false);

                                // Two increments move SubState from 0 to 2: one right after the
                                // input opens, one in the callback, so state 1 waits for the typed
                                // answer.
                                SubState++;
                            });
                            SubState++;
                            break;

                        // Waiting for input...
                        case 1:
                            break;

                        case 2:
                            // If the password is right
                            if  (Password == GetText("despachoa_7"))
                            {
                                SetLocalizedInteractionText("despachoa_8");
                                if (Interact() == true)
                                {
                                    // Play the unlock sound
                                    SoundManager.Instance.PlaySound(UnlockAudioClip);

                                    GameManager.Instance.GameState.CapsulesSeen = 1;

                                    // The entry is wiped after each check so an old answer cannot
                                    // pass on the next visit.
                                    Password = string.Empty;

                                    SubState = 0;
                                    RoomState = RoomStates.None;
                                }
                            }
                            // If the password is wrong
                            else
                            {
                                SetLocalizedInteractionText("despachoa_4");
                                if (Interact() == true)
                                {
                                    Password = string.Empty;

                                    SubState = 0;
                                    RoomState = RoomStates.None;
                                }
                            }
                            break;
                    }
                }
                // If the user has seen the capsules
                else
                {
                    SetLocalizedInteractionText("despachoa_8");

                    // If the user has clicked somewhere, return to idle
                    if (Interact() == true)
                    {
                        // Setting it again is harmless; this branch only shows the unlocked text.
                        GameManager.Instance.GameState.CapsulesSeen = 1;

                        SubState = 0;
                        RoomState = RoomStates.None;
                    }
                }
                break;
        }
    }

    //-------------------------------------------------------------------------
    //  CleanPassword()                                                       |
    //-------------------------------------------------------------------------
    /// <summary>
    /// Cleans the password.
    /// </summary>
    /// <param name="Password">The password.</param>
    private string CleanPassword(string Password)
    {
        // Lowercasing is the only cleaning done; spaces and punctuation stay as typed, and a null
        // input would throw here.
        return Password.ToLower();
    }

    #endregion Other methods

    #endregion Methods
}
