/*
 * Runs the first bedroom. EnterRoom resets the drawer sound flag and stops music, and
 * ProcessRoomStates dispatches on RoomState. From None, collider hits pick a focus state; most of
 * them show text and return to None on Interact(). Taking the pliers from the drawers sets Pliers
 * to 1, and that arms a one-time jump scare on the corridor door. The scare holds the scene for
 * 0.75 seconds through a timer and SubState before the corridor loads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for Bedroom1 room.
/// </summary>
public class Bedroom1_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image JumpScareBGImage;

    [SerializeField]
    private Image BreakCuveBGImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject CorridorDoorIO;
    [SerializeField]
    private InteractableObject DrawersIO;
    [SerializeField]
    private InteractableObject GamesIO;
    [SerializeField]
    private InteractableObject BladeStation2IO;
    [SerializeField]
    private InteractableObject BreakCuveIO;
    [SerializeField]
    private InteractableObject PCIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip DrawerOpeningAudioClip;
    [SerializeField]
    private AudioClip JumpScareAudioClip;
    
    private RoomStates RoomState;

    /// <summary>
    /// True once the drawer sound has played during the current Drawers visit; it is cleared on
    /// entering the room and on each exit from Drawers.
    /// </summary>
    private bool DrawerSoundEffectPlayed;

    //------------------------------------------------------------------------
    // Room handling ---------------------------------------------------------
    //------------------------------------------------------------------------

    private enum RoomStates
    {
        None,
        CorridorDoor,
        Games,
        Drawers,
        BreakCuve,
        BladeStation2,
        PC
    }

    protected override void EnterRoom()
    {
        // The flag is cleared here too, so leaving the room with the drawers open does not silence
        // the sound on the next visit.
        base.EnterRoom();

        // Reset flag
        DrawerSoundEffectPlayed = false;

        // Stop music
        SoundManager.Instance.StopMusic();
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            //------------------------------------------------------------  
            case RoomStates.None:

                // Default text
                SetLocalizedDescriptionText("dorm1_1");

                // Checks the interaction points.
                if (CheckInteraction(CorridorDoorIO))
                {
                    RoomState = RoomStates.CorridorDoor;
                }
                if (CheckInteraction(GamesIO))
                {
                    RoomState = RoomStates.Games;
                }
                if (CheckInteraction(DrawersIO))
                {
                    RoomState = RoomStates.Drawers;
                }
                if (CheckInteraction(BreakCuveIO))
                {
                    RoomState = RoomStates.BreakCuve;
                }
                if (CheckInteraction(BladeStation2IO))
                {
                    RoomState = RoomStates.BladeStation2;
                }
                if (CheckInteraction(PCIO))
                {
                    RoomState = RoomStates.PC;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.CorridorDoor:

                // The scare runs once, while Pliers == 1 and Bedroom1Scare is still 0.
                if (GameManager.Instance.GameState.Pliers == 1 && GameManager.Instance.GameState.Bedroom1Scare == 0)
                {
                    // The default case and case 1 both return, which skips the LoadScene below
                    // until the timer callback lifts SubState to 2.
                    switch (SubState)
                    {
                        //------------------------------------------------------------  
                        default:

                            SoundManager.Instance.PlaySound(JumpScareAudioClip, 0.75f);
                            ShowImage(JumpScareBGImage, true);
                            CanPause = false;

                            SubState++;

                            GameManager.Instance.TimingManager.NewTimer(0.75f, delegate { SubState++; });

                            return;

                        //------------------------------------------------------------  
                        case 1:

                            // Waits for the timer.
                            return;

                        //------------------------------------------------------------  
                        case 2:

                            // Bedroom1Scare = 1 keeps the scare from entering this branch again,
                            // so later door uses load the corridor at once.
                            GameManager.Instance.GameState.Bedroom1Scare = 1;
                            CanPause = true;

                            break;
                    }
                }
                
                // Reached immediately when there is no scare, and after the scare when there is.
                LoadScene(Globals.Scenes.Corridor, Room.TransitionType.Door);

                break;

            //------------------------------------------------------------  
            case RoomStates.Games:

                SetLocalizedInteractionText("dorm1_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.Drawers:
                
                // Without this guard the sound would replay on every call while the Drawers state
                // stays active.
                if (! DrawerSoundEffectPlayed)
                {
                    SoundManager.Instance.PlaySound(DrawerOpeningAudioClip, 0.8f, 0.3f);
                    DrawerSoundEffectPlayed = true;
                }

                if (GameManager.Instance.GameState.Pliers == 0)
                {
                    SetLocalizedInteractionText("dorm1_3");

                    if (Interact())
                    {
                        // Pliers = 1 also arms the corridor jump scare, which fires while Pliers
                        // is 1 and Bedroom1Scare is 0.
                        GameManager.Instance.GameState.Pliers = 1;
                        GetItem(ItemsData.ItemIDs.Pliers);

                        // Reset flag
                        DrawerSoundEffectPlayed = false;

                        RoomState = RoomStates.None;
                    }
                }
                else
                {
                    SetLocalizedInteractionText("dorm1_4");

                    if (Interact())
                    {
                        // Reset flag
                        DrawerSoundEffectPlayed = false;
                                
                        RoomState = RoomStates.None;
                    }
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.BreakCuve:

                // Shown on each call while focused and hidden on exit, so the close-up appears
                // only during this state.
                ShowImage(BreakCuveBGImage, true);

                SetLocalizedInteractionText("dorm1_5");

                if (Interact())
                {
                    ShowImage(BreakCuveBGImage, false);
                    RoomState = RoomStates.None;
                }  

                break;

            //------------------------------------------------------------  
            case RoomStates.BladeStation2:

                SetLocalizedInteractionText("dorm1_6");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

            //------------------------------------------------------------  
            case RoomStates.PC:

                SetLocalizedInteractionText("dorm1_7");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }

                break;

        }
    }
}
