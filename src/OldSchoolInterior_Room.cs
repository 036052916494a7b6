using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  Old School Interior Room class                                        |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the        |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class OldSchoolInterior_Room : Room
{
    #region Contants and Readonly

    #region Enumerations

    /// <summary>
    /// The room's states.
    /// </summary>
    private enum RoomStates
    {
        None,
        TextPlaque,
        Fountain,
        Plants
    };

    #endregion Enumerations

    #endregion Constants and Readonly

    #region Variable declarations

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField]
    private Image TextPlaqueBGImage;                                           // Text plaque background picture reference
    [SerializeField]
    private Image FountainBGImage;                                          // Fountain background picture reference
    [SerializeField]
    private Image PlantsBGImage;                                          // Plants background picture reference

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject TextPlaqueIO;                                // Text plaque interactable object reference
    [SerializeField]
    private InteractableObject FountainIO;                               // Fountain interactable object reference
    [SerializeField]
    private InteractableObject PlantsIO;                                    // Plants interactable object reference
    [SerializeField]
    private InteractableObject DoorsIO;                                     // Doors interactable object reference

    #endregion Serialized variables

    private RoomStates RoomState;                                           // The current state for this Room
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

        // Music is stopped and the inventory hidden, so this room has no items or background
        // music.
        SoundManager.Instance.StopMusic();

        UIManager.Instance.InventoryManager.ForceHide(true);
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

        // Depending on the room state
        switch (RoomState)
        {
            // Description state (Idle)
            case RoomStates.None:

                SetLocalizedDescriptionText("oldschool_interior_1");

                // If the user has interacted with the text plaque
                if (CheckInteraction(TextPlaqueIO) == true)
                {
                    RoomState = RoomStates.TextPlaque;
                }

                // If the user has interacted with the fountain
                if (CheckInteraction(FountainIO) == true)
                {
                    RoomState = RoomStates.Fountain;
                }

                // If the user has interacted with the plants
                if (CheckInteraction(PlantsIO) == true)
                {
                    RoomState = RoomStates.Plants;
                }

                // The doors lead back to the school exterior scene with no state change.
                if (CheckInteraction(DoorsIO) == true)
                {
                    LoadScene(Globals.Scenes.OldSchool, TransitionType.Door);
                }
                break;

            // Check text plaque state
            case RoomStates.TextPlaque:
                ShowImage(TextPlaqueBGImage, true);

                SetLocalizedInteractionText("oldschool_interior_2");

                if (Interact() == true)
                {
                    ShowImage(TextPlaqueBGImage, false);
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check fountain state
            case RoomStates.Fountain:
                ShowImage(FountainBGImage, true);

                SetLocalizedInteractionText("oldschool_interior_3");
                
                if (Interact() == true)
                {
                    ShowImage(FountainBGImage, false);
                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Check for plants state
            case RoomStates.Plants:
                ShowImage(PlantsBGImage, true);

                SetLocalizedInteractionText("oldschool_interior_4");

                if (Interact() == true)
                {
                    ShowImage(PlantsBGImage, false);
                    RoomState = RoomStates.None;
                    break;
                }
                break;
        }
    }

    #endregion Other methods

    #endregion Methods
}
