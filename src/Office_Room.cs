using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  Office Room class                                                     |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the       |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class Office_Room : Room
{
    #region Constants and Readonly

    #region Enumerations

    /// <summary>
    /// The room's states.
    /// </summary>
    private enum RoomStates
    {
        None,
        Books,
        Earth,
        Pig,
        Pictures,
        JewelryBox,
        Furniture,
        LeftDrawers,
        CentralDrawer,
        RightDrawers
    };

    #endregion Enumerations

    #endregion Constants and Readonly

    #region Variable declarations

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField]
    private Image PicturesBGImage;                                          // Pictures background picture reference
    [SerializeField]
    private Image JewelryBoxBGImage;                                        // Jewelry box background picture reference

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject CorridorIO;                                  // Office corridor interactable object reference
    [SerializeField]
    private InteractableObject BooksIO;                                     // Office books interactable object reference
    [SerializeField]
    private InteractableObject EarthIO;                                     // Office earth interactable object reference
    [SerializeField]
    private InteractableObject PigIO;                                       // Office pig interactable object reference
    [SerializeField]
    private InteractableObject PicturesIO;                                  // Office pictures interactable object reference
    [SerializeField]
    private InteractableObject JewelryBoxIO;                                // Office jewelry box interactable object reference
    [SerializeField]
    private InteractableObject FurnitureIO;                                 // Office furniture interactable object reference
    [SerializeField]
    private InteractableObject LeftDrawersIO;                               // Office left drawers interactable object reference
    [SerializeField]
    private InteractableObject CentralDrawerIO;                             // Office central drawer interactable object reference
    [SerializeField]
    private InteractableObject RightDrawersIO;                              // Office right drawers interactable object reference

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip JewelryBoxAudioClip;                                  // Jewelry box audio clip reference
    [SerializeField]
    private AudioClip JingleAudioClip;                                      // Jingle audio clip reference

    #endregion Serialized variables

    private RoomStates RoomState;                                           // The current state for this Room
    /// <summary>
    /// This stores game time at the click, not how long the drawer has been open; the secret only
    /// works when that time is under five minutes.
    /// </summary>
    private System.TimeSpan CheckDrawerTime;                                // The game time at which the central drawer has been checked
    private bool SwitchJustPressed;                                         // Controls whether the germinator valve has just been interacted with
    private readonly System.TimeSpan SecretActivationTime =                 // Time needed to activate the drawer's secret
        System.TimeSpan.FromMinutes(5);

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

                SetLocalizedDescriptionText("despacho_1");

                // If the user has interacted with the corridor door
                if (CheckInteraction(CorridorIO) == true)
                {
                    // Holding the master key, at any value of 1 or more, leads to the D corridor
                    // instead of the normal one.
                    LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.Corridor_D : Globals.Scenes.Corridor, TransitionType.Door);
                }

                // If the user has interacted with the books
                if (CheckInteraction(BooksIO) == true)
                {
                    RoomState = RoomStates.Books;
                }

                // If the user has interacted with the earth
                if (CheckInteraction(EarthIO) == true)
                {
                    RoomState = RoomStates.Earth;
                }

                // If the user has interacted with the pig
                if (CheckInteraction(PigIO) == true)
                {
                    RoomState = RoomStates.Pig;
                }

                // If the user has interacted with the pictures
                if (CheckInteraction(PicturesIO) == true)
                {
                    RoomState = RoomStates.Pictures;
                }

                // If the user has interacted with the jewelry box
                if (CheckInteraction(JewelryBoxIO) == true)
                {
                    RoomState = RoomStates.JewelryBox;
                }

                // If the user has interacted with the furniture
                if (CheckInteraction(FurnitureIO) == true)
                {
                    RoomState = RoomStates.Furniture;
                }

                // If the user has interacted with the left drawers
                if (CheckInteraction(LeftDrawersIO) == true)
                {
                    RoomState = RoomStates.LeftDrawers;
                }

                // If the user has interacted with the central drawer
                if (CheckInteraction(CentralDrawerIO) == true)
                {
                    // The clock is captured at the click, so the five minute test below uses the
                    // moment the drawer was opened, not when its text is dismissed.
                    CheckDrawerTime = GameManager.Instance.GameState.GameTimer.Value;
                    RoomState = RoomStates.CentralDrawer;
                }

                // If the user has interacted with the right drawers
                if (CheckInteraction(RightDrawersIO) == true)
                {
                    RoomState = RoomStates.RightDrawers;
                    break;
                }
                break;

            // Check books state
            case RoomStates.Books:
                // Once all the main endings are done, the books set bit 2 of Document, which
                // enables the second jewelry box code.
                if (GameManager.Instance.GameData.AreAllOfMainEndingsCompleted == true)
                {
                    SetLocalizedInteractionText("despacho_18");

                    // Flag the second tape code's activation
                    GameManager.Instance.GameData.GameState.Document |= 2;
                }
                else
                {
                    SetLocalizedInteractionText("despacho_10");
                }
                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check planet earth state
            case RoomStates.Earth:
                SetLocalizedInteractionText("despacho_8");

                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check pig state
            case RoomStates.Pig:
                SetLocalizedInteractionText("despacho_9");

                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Pictures state
            case RoomStates.Pictures:
                ShowImage(PicturesBGImage, true);

                SetLocalizedInteractionText("despacho_7");

                // If the user has clicked somewhere, disable the pictures image and return to idle
                if (Interact() == true)
                {
                    ShowImage(PicturesBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            // Jewelry box state
            case RoomStates.JewelryBox:
                switch (SubState)
                {
                    default:
                        ShowImage(JewelryBoxBGImage, true);

                        if (GameManager.Instance.GameState.Battery2 == 0)
                        {
                            // The text goes up and SubState moves on in the same frame, so the
                            // numeric input opens on the next frame without waiting for a click.
                            SetLocalizedInteractionText("despacho_2", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse);

                            SubState++;
                        }
                        else
                        {
                            SetLocalizedInteractionText("despacho_6");

                            // If the user has clicked somewhere, disable the jewelry box image and return to idle
                            if (Interact() == true)
                            {
                                ShowImage(JewelryBoxBGImage, false);
                                RoomState = RoomStates.None;
                            }
                        }
                        break;

                    case 1:
                        // Each code is accepted only when its Document bit is set: bit 1 for the
                        // first code and bit 2 for the second one from the books.
                        NumericInputManager.CodeInfo[] Codes = new[] { new NumericInputManager.CodeInfo(new sbyte[] { 1, 9, 5, 6 }, (GameManager.Instance.GameState.Document & 1) != 0), 
                                                                       new NumericInputManager.CodeInfo(new sbyte[] { 1, 9, 9, 0 }, (GameManager.Instance.GameState.Document & 2) != 0) };
                        // The callback is the only thing that moves SubState on from 1; until the
                        // player finishes entering four digits this state just waits.
                        ShowNumericInput(NumericInputManager.InputModes.Unrestricted, Codes, 4, null, (CorrectCodeIndex, EnteredCode) =>
                        {
                            // If either code one or two has been entered
                            if (CorrectCodeIndex == 0) // Tape code 1 entered
                            {
                                // Play the jewelry box sound
                                SoundManager.Instance.PlaySound(JewelryBoxAudioClip);

                                SetLocalizedInteractionText("despacho_5");
                                GetItem(ItemsData.ItemIDs.Battery);

                                SubState = 3;
                            }
                            else if (CorrectCodeIndex == 1) // Tape code 2 entered
                            {
                                // Play the jingle
                                SoundManager.Instance.PlaySound(JingleAudioClip);

                                SetLocalizedInteractionText("despacho_5");
                                GetItem(ItemsData.ItemIDs.Battery);

                                // Only the second code changes the TV video; both codes give the
                                // same battery.
                                GameManager.Instance.GameState.AlternateTVVideo = 1;

                                SubState = 3;
                            }
                            else
                            {
                                SetLocalizedInteractionText("despacho_4");

                                SubState = 2;
                            }
                        });
                        break;

                    case 2: // Wrong
                        if (Interact() == true)
                        {
                            ShowImage(JewelryBoxBGImage, false);
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;

                    case 3: // Correct
                        if (Interact() == true)
                        {
                            ShowImage(JewelryBoxBGImage, false);
                            // Battery2 is set only after the success text is dismissed, so from
                            // then on the box shows its already-opened text.
                            GameManager.Instance.GameState.Battery2 = 1;
                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;
                }
                break;

            // Check furniture state
            case RoomStates.Furniture:
                SetLocalizedInteractionText("despacho_11");

                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check left drawers state
            case RoomStates.LeftDrawers:
                SetLocalizedInteractionText("despacho_12");

                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check central drawer state
            case RoomStates.CentralDrawer:
                // If the germinator valve has already been taken
                if (GameManager.Instance.GameState.DrawerSwitch > 0 && SwitchJustPressed == false)
                {
                    SetLocalizedInteractionText("despacho_17");
                    if (Interact() == true)
                    {
                        RoomState = RoomStates.None;
                    }
                }
                // If the drawer hasn't just been opened
                else
                {
                    // If the user has the master key
                    if (GameManager.Instance.GameState.MasterKey >= 1)
                    {
                        // Check if the drawer has been checked within the first 5 mins of game time
                        if (CheckDrawerTime < SecretActivationTime && GameManager.Instance.GameState.IslandSeen == 0)
                        {
                            switch (SubState)
                            {
                                // Play the switch sound
                                case 0:
                                    SoundManager.Instance.PlaySound(JewelryBoxAudioClip);

                                    // DrawerSwitch is written at once in substate 0, before the
                                    // player clicks, so SwitchJustPressed must hold the branch
                                    // until the click.
                                    GameManager.Instance.GameState.DrawerSwitch = 1;

                                    // Flag the germinator valve's activation
                                    SwitchJustPressed = true;

                                    // Set the right description
                                    SetLocalizedInteractionText("despacho_16");
                                    SubState = 1;
                                    break;

                                case 1:
                                    if (Interact() == true)
                                    {
                                        SwitchJustPressed = false;

                                        SubState = 0;
                                        RoomState = RoomStates.None;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            SetLocalizedInteractionText("despacho_15");

                            // If the user has clicked somewhere, go back to the idle state
                            if (Interact() == true)
                            {
                                RoomState = RoomStates.None;
                            }
                        }
                    }
                    // If the user has not the master key
                    else
                    {
                        SetLocalizedInteractionText("despacho_13");

                        // If the user has clicked somewhere, go back to the idle state
                        if (Interact() == true)
                        {
                            RoomState = RoomStates.None;
                        }
                    }
                }
                break;

            // Check right drawers state
            case RoomStates.RightDrawers:
                SetLocalizedInteractionText("despacho_14");

                if (Interact() == true)
                {
                    RoomState = RoomStates.None;
                    break;
                }
                break;
        }
    }

    #endregion Other methods

    #endregion Methods
}
