using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  Living Room 2D Room class                                             |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the        |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class LivingRoom2_D_Room : Room
{
    #region Constants and Readonly

    #region Enumerations

    /// <summary>
    /// The room's states.
    /// </summary>
    private enum RoomStates
    {
        /// <summary>
        /// Only None reads clicks on objects; AlternateDimension and Kitchen load a scene on their
        /// first frame and show no text.
        /// </summary>
        None,
        AlternateDimension,
        Vase,
        Drawers,
        Kitchen,
        Pipes
    };

    #endregion Enumerations

    #endregion Constants and Readonly

    #region Variable declarations

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField]
    private Image PipesBGImage;                                             // Pipes background picture reference
    [SerializeField]
    private Image VaseBGImage;                                              // Vase background picture reference

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject StairsIO;                                    // Living Room 2 stairs interactable object reference
    [SerializeField]
    private InteractableObject AlternateDimensionIO;                        // Living Room 2 alternate dimension interactable object reference
    [SerializeField]
    private InteractableObject PipesIO;                                     // Living Room 2 pipes interactable object reference
    [SerializeField]
    private InteractableObject DrawersIO;                                   // Living Room 2 drawers interactable object reference
    [SerializeField]
    private InteractableObject VaseIO;                                      // Living Room 2 vase interactable object reference
    [SerializeField]
    private InteractableObject KitchenIO;                                   // Living Room 2 kitchen interactable object reference
    [SerializeField]
    private InteractableObject LaundryRoomIO;                               // Living Room 2 laundry room interactable object reference
    [SerializeField]
    private InteractableObject LivingRoomIO;                                // Living Room 2 living room interactable object reference

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SmallDoorAudioClip;                                   // Small door audio clip reference
    [SerializeField]
    private AudioClip Noise1AudioClip;                                      // Noise from the living room when the lights are off audio clip
    [SerializeField]
    private AudioClip Noise2AudioClip;                                      // Noise from the living room when the lights are off audio clip
    [SerializeField]
    private AudioClip DrawerOpeningAudioClip;                               // Drawer opening audio clip reference

    #endregion Serialized variables

    private RoomStates RoomState;                                           // The current state for this Room
    private bool SoundPlayed;                                               // Holds if the required sound has been played
    #endregion Variable declarations

    #region Methods

    #region Event-driven methods

    //-------------------------------------------------------------------------
    //  EnterRoom()                                                           |
    //-------------------------------------------------------------------------
    // Initialization code.                                                   |
    //-------------------------------------------------------------------------
    protected override void EnterRoom()
    {
        base.EnterRoom();

        // The noise timers are set up on each entry and advanced every frame in ProcessRoomStates
        // with both clips at volume 0.8.
        GameManager.Instance.GameData.GameState.InitializeDarkHouseNoiseTimers();

        // Attenuation 0 here, against 1 in LivingRoom2_A_Room, marks the difference between the
        // two versions of the room.
        SoundManager.Instance.SetMusicAttenuation(0);
    }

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

        // The noise timers run before the state switch so the noises keep playing whatever state
        // the room is in.
        GameManager.Instance.GameData.GameState.ProcessDarkHouseNoiseTimers(Noise1AudioClip, Noise2AudioClip, 0.8f);

        // Depending on the room state
        switch (RoomState)
        {
            // Description state (Idle)
            case RoomStates.None:

                SetLocalizedDescriptionText("sala2_d_1");

                // If the user has interacted with the alternate dimension door
                if (CheckInteraction(AlternateDimensionIO) == true)
                {
                    RoomState = RoomStates.AlternateDimension;
                }

                // If the user has interacted with the vase
                if (CheckInteraction(VaseIO) == true)
                {
                    RoomState = RoomStates.Vase;
                }

                // If the user has interacted with the living room drawers
                if (CheckInteraction(DrawersIO) == true)
                {
                    RoomState = RoomStates.Drawers;
                }

                // If the user has interacted with the laundry room door
                if (CheckInteraction(LaundryRoomIO) == true)
                {
                    LoadScene(Globals.Scenes.Laundry, TransitionType.Door);
                }

                // If the user has interacted with the kitchen door
                if (CheckInteraction(KitchenIO) == true)
                {
                    RoomState = RoomStates.Kitchen;
                }

                // If the user has interacted with the pipes
                if (CheckInteraction(PipesIO) == true)
                {
                    RoomState = RoomStates.Pipes;
                }

                // If the user has interacted with the living room door
                if (CheckInteraction(LivingRoomIO) == true)
                {
                    LoadScene(Globals.Scenes.LivingRoom_D, TransitionType.None);
                }

                // If the user has interacted with the stairs
                if (CheckInteraction(StairsIO) == true)
                {
                    LoadScene(Globals.Scenes.Stairs, TransitionType.None);
                    // Stairs is checked last; a click that also hit the kitchen or pipes still
                    // loads the stairs here while setting RoomState.
                    break;
                }
                break;

            // Alternate dimension state
            case RoomStates.AlternateDimension:
                LoadScene(Globals.Scenes.Living_Room_2A, TransitionType.Door);
                // RoomState goes back to None right after the load request so that this state
                // never requests the load twice.
                RoomState = RoomStates.None;
                break;

            // Vase state
            case RoomStates.Vase:
                ShowImage(VaseBGImage, true);

                SetLocalizedInteractionText("sala2_3");

                // If the user has clicked somewhere, disable the vase image and return to idle
                if (Interact() == true)
                {
                    ShowImage(VaseBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;

            // Drawers state
            case RoomStates.Drawers:
                // Play the drawer opening sound if it hasn't been played yet
                if (SoundPlayed == false)
                {
                    // The drawer sound plays once on entry to this state; the flag is cleared on
                    // every way back to idle.
                    SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.6f, -0.5f);
                    SoundPlayed = true;
                }

                // MedalPiece1 of 1 or more means the piece has already been taken, so this branch
                // goes first and the drawer only shows an empty text.
                if (GameManager.Instance.GameState.MedalPiece1 >= 1)
                {
                    SetLocalizedInteractionText("sala2_d_3");
                    if (Interact() == true)
                    {
                        SoundPlayed = false;
                        RoomState = RoomStates.None;
                    }
                }
                else if (GameManager.Instance.GameState.MedalPiece2 == 1)
                {
                    // With the second piece held and BeakerContents at 7, both pieces become the
                    // medal at once: both pieces go to 2, Medal to 1, the beaker is emptied and
                    // marked used.
                    if (GameManager.Instance.GameState.BeakerContents == (byte) Globals.BeakerContentsStates.Solution_RC_RH)
                    {
                        SetLocalizedInteractionText("dorm2_16");
                        if (Interact() == true)
                        {
                            GameManager.Instance.GameState.MedalPiece1 = 2;
                            GameManager.Instance.GameState.MedalPiece2 = 2;
                            GameManager.Instance.GameState.Medal = 1;
                            GameManager.Instance.GameState.BeakerContents = (byte) Globals.BeakerContentsStates.Empty;
                            GameManager.Instance.GameState.Beaker = 2;
                            GetItem(ItemsData.ItemIDs.Medal);

                            SoundPlayed = false;
                            RoomState = RoomStates.None;
                        }
                    }
                    else
                    {
                        // With the second piece but the wrong beaker contents, only the first
                        // piece is given, the same as the branch below.
                        SetLocalizedInteractionText("dorm2_15");
                        if (Interact() == true)
                        {
                            GameManager.Instance.GameState.MedalPiece1 = 1;
                            GetItem(ItemsData.ItemIDs.MedalPiece1);

                            SoundPlayed = false;
                            RoomState = RoomStates.None;
                        }
                    }
                }
                else
                {
                    SetLocalizedInteractionText("sala2_d_2");
                    if (Interact() == true)
                    {
                        GameManager.Instance.GameState.MedalPiece1 = 1;
                        GetItem(ItemsData.ItemIDs.MedalPiece1);

                        SoundPlayed = false;
                        RoomState = RoomStates.None;
                    }
                }
                break;

            // Kitchen state
            case RoomStates.Kitchen:
                // If the user hasn't seen the island
                if (GameManager.Instance.GameState.IslandSeen == 0)
                {
                    LoadScene(Globals.Scenes.Kitchen_D, TransitionType.Door);
                }
                else
                {
                    GameManager.Instance.GameState.ExitToLivingRoom2A = false;
                    LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
                }
                break;

            // Pipes state
            case RoomStates.Pipes:
                ShowImage(PipesBGImage, true);

                SetLocalizedInteractionText("sala2_12");

                // Play the small door sound if it hasn't been played yet
                if (SoundPlayed == false)
                {
                    SoundManager.Instance.PlaySound(SmallDoorAudioClip);
                    SoundPlayed = true;
                }

                if (Interact() == true)
                {
                    SoundPlayed = false;
                    ShowImage(PipesBGImage, false);
                    RoomState = RoomStates.None;
                }
                break;
        }
    }

    #endregion Other methods

    #endregion Methods
}
