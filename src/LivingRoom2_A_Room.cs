using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------
//  First Floor - Living Room 2A Room class                               |
//-------------------------------------------------------------------------
// The Room class manages the states of each game room.                   |
// It processes the interactions with each scene element, runs the       |
// puzzles and finally decides which room is to be changed next.          |
//-------------------------------------------------------------------------
public class LivingRoom2_A_Room : Room
{
    #region Constants and Readonly

    #region Enumerations

    /// <summary>
    /// Only None is the idle state that runs the death timer; every other state waits for a click,
    /// so the timer stands still while the player reads an interaction text.
    /// </summary>
    private enum RoomStates                                                 // Room states
    {
        None,
        NormalDimension,
        KitchenA,
        HangedBodies,
        HeatDeath
    };

    #endregion Enumerations

    #endregion Constants and Readonly

    #region Variable declarations

    #region Serialized variables

    [Header("Backgrounds")]
    [SerializeField]
    private Image LivingRoom2_A_SlotLightsOffBGImage;                       // Living room 2 A slot lights off background image reference
    [SerializeField]
    private Image SlotsLightOnBGImage;                                      // Slots light on background image reference
    [SerializeField]
    private Image SlotsLightOffBGImage;                                     // Slots light off background image reference

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject CorridorAIO;                                 // Corridor A door interactable object reference
    [SerializeField]
    private InteractableObject NormalDimensionIO;                           // Normal dimension fake door interactable object reference
    [SerializeField]
    private InteractableObject KitchenAIO;                                  // Kitchen A door interactable object reference
    [SerializeField]
    private InteractableObject LivingRoomAIO;                               // Living room A door interactable object reference
    [SerializeField]
    private InteractableObject HangedBodiesIO;                              // Hanged bodies interactable object reference

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SecondDimensionAudioClip;                             // Second dimension audio clip reference
    [SerializeField]
    private AudioClip DoorUnlockedAudioClip;                                // Door unlocked audio clip reference
    [SerializeField]
    private AudioClip DoorClosedAudioClip;                                  // Door closed audio clip reference

    #endregion Serialized variables

    private RoomStates RoomState;                                           // The current state for this Room
    private float DeathTimer;                                               // Timer to start the death sequence
    private bool SoundHasBeenPlayed;                                        // Has the sound been played flag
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
        // The base entry runs first so that the room's own background, music and timer setup here
        // are not overridden by it.
        base.EnterRoom();

        // If the germinator valve has been opened, show the picture of the living room with the empty door lights bg
        if (GameManager.Instance.GameState.DrawerSwitch >= 1)
        {
            // Any nonzero DrawerSwitch picks the lights-off background, so this holds both once
            // the switch is pressed and after later values.
            ShowImage(LivingRoom2_A_SlotLightsOffBGImage, true);
        }

        // Music attenuation 1 here contrasts with the 0 that LivingRoom2_D_Room sets, so crossing
        // between the two dimensions changes the volume.
        SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);
        SoundManager.Instance.SetMusicAttenuation(1);
        // Each entry restarts the 60 second countdown, so leaving and coming back gives the player
        // a full minute again.
        ResetDeathTimer();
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
                // The timer only advances while idle; once it reaches 60 seconds the state becomes
                // HeatDeath and the rest of the idle handling is skipped for this frame.
                if (ProcessDeath() == true)
                    break;

                SetLocalizedDescriptionText("sala2a_1");

                // If the user has interacted with the corridor door
                if (CheckInteraction(CorridorAIO) == true)
                {
                    // Several checks can succeed on one frame; the later ones may still overwrite
                    // RoomState after a scene load has been requested here.
                    LoadScene(Globals.Scenes.Corridor_A, TransitionType.None);
                }

                // If the user has interacted with the living room door
                if (CheckInteraction(LivingRoomAIO) == true)
                {
                    LoadScene(Globals.Scenes.Living_Room_A, TransitionType.None);
                }

                // If the user has interacted with the hanged bodies
                if (CheckInteraction(HangedBodiesIO) == true)
                {
                    RoomState = RoomStates.HangedBodies;
                }

                // If the user has interacted with the normal dimension door
                if (CheckInteraction(NormalDimensionIO) == true)
                {
                    RoomState = RoomStates.NormalDimension;
                }

                // If the user has interacted with the kitchen door
                if (CheckInteraction(KitchenAIO) == true)
                {
                    RoomState = RoomStates.KitchenA;
                    // Kitchen is checked last, so if more than one object reports a click on the
                    // same frame, the kitchen state wins over hanged bodies and the fake door.
                    break;
                }

                break;

            // Hanged bodies state
            case RoomStates.HangedBodies:

                SetLocalizedInteractionText("sala2a_2");

                // If the user has clicked on the interaction text
                if (Interact() == true)
                {
                    // Reading a description counts as activity: the countdown restarts from zero
                    // when the player dismisses the text.
                    ResetDeathTimer();

                    RoomState = RoomStates.None;
                    break;
                }
                break;

            // Normal dimension state
            case RoomStates.NormalDimension:
                // If the user hasn't the master key yet
                if (GameManager.Instance.GameState.MasterKey == 0)
                {
                    SetLocalizedInteractionText("puerta_c");

                    // Play the door closed sound if it hasn't been played yet
                    if (SoundHasBeenPlayed == false)
                    {
                        SoundManager.Instance.PlaySound(DoorClosedAudioClip);
                        SoundHasBeenPlayed = true;
                    }
                    if (Interact() == true)
                    {
                        ResetDeathTimer();

                        // The flag is cleared on leaving so the door sound plays again the next
                        // time this door is clicked.
                        SoundHasBeenPlayed = false;
                        RoomState = RoomStates.None;
                    }
                }
                // If the user has already taken the master key
                else if (GameManager.Instance.GameState.MasterKey == 1)
                {
                    SetLocalizedInteractionText("puerta_a_r");

                    // Play the door unlocked sound if it hasn't been played yet
                    if (SoundHasBeenPlayed == false)
                    {
                        SoundManager.Instance.PlaySound(DoorUnlockedAudioClip);
                        SoundHasBeenPlayed = true;
                    }
                    if (Interact() == true)
                    {
                        // Moving to 2 before loading makes every later visit go straight through
                        // the else branch without the unlock text or sound.
                        GameManager.Instance.GameState.MasterKey = 2;

                        SoundHasBeenPlayed = false;
                        LoadScene(Globals.Scenes.Corridor_DA, TransitionType.Door);
                    }
                }
                // The user has already taken the master key out of the chest
                else
                {
                    // No text or click is needed here; the scene loads on the first frame this
                    // state is reached.
                    LoadScene(Globals.Scenes.Corridor_DA, TransitionType.Door);
                }
                break;

            // Kitchen state
            case RoomStates.KitchenA:
                // If the user has the upper medal attached but hasn't taken the germinator valve from the table in the kitchen
                if (GameManager.Instance.GameState.Medal == 1 && GameManager.Instance.GameState.DrawerSwitch == 0)
                {
                    SetLocalizedInteractionText("puerta_a_m");

                    // Play the door unlocked sound if it hasn't been played yet
                    if (SoundHasBeenPlayed == false)
                    {
                        SoundManager.Instance.PlaySound(DoorUnlockedAudioClip);
                        SoundHasBeenPlayed = true;
                    }
                    if (Interact() == true)
                    {
                        // This flag tells the kitchen which living room the player came from;
                        // LivingRoom2_D_Room sets it to false for the other route.
                        GameManager.Instance.GameState.ExitToLivingRoom2A = true;
                        GameManager.Instance.GameState.Medal = 2;

                        SoundHasBeenPlayed = false;
                        LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
                    }
                }
                // If the medal has already been used and the germinator valve hasn't been taken, transition to a different scene
                else if (GameManager.Instance.GameState.Medal > 1 && GameManager.Instance.GameState.DrawerSwitch == 0)
                {
                    GameManager.Instance.GameState.ExitToLivingRoom2A = true;
                    LoadScene(Globals.Scenes.Kitchen_A, TransitionType.Door);
                }
                // If the user doesn't happen to meet any of the previous conditions, show the correct options
                else
                {
                    // If the germinator valve is in the kitchen's table
                    if (GameManager.Instance.GameState.DrawerSwitch == 0)
                    {
                        ShowImage(SlotsLightOnBGImage, true);
                        SetLocalizedInteractionText("sala2a_5");
                    }
                    // If the germinator valve has been taken
                    else
                    {
                        ShowImage(SlotsLightOffBGImage, true);
                        SetLocalizedInteractionText("sala2a_6");
                    }

                    // Play the door closed sound if it hasn't been played yet
                    if (SoundHasBeenPlayed == false)
                    {
                        SoundManager.Instance.PlaySound(DoorClosedAudioClip);
                        SoundHasBeenPlayed = true;
                    }

                    if (Interact() == true)
                    {
                        // If the germinator valve is in the kitchen's table
                        if (GameManager.Instance.GameState.DrawerSwitch == 0)
                        {
                            ShowImage(SlotsLightOnBGImage, false);
                        }
                        // If the germinator valve has been taken
                        else
                        {
                            ShowImage(SlotsLightOffBGImage, false);
                        }

                        // Only the locked-door outcome resets the death timer; the two branches
                        // above leave the room instead.
                        ResetDeathTimer();

                        SoundHasBeenPlayed = false;
                        RoomState = RoomStates.None;
                    }
                }
                break;

            // Heat death states
            case RoomStates.HeatDeath:
                // SubState 0 and any unexpected value fall to default; the fade callback moves it
                // from 1 to 2, so state 1 just waits.
                switch (SubState)
                {
                    // Show the death text and fade to black once the user clicks
                    default:
                        SetLocalizedInteractionText("sala2a_3");
                        if (Interact() == true)
                        {
                            // SubState is set to 1 before the fade starts so this branch cannot
                            // start a second fade on a later frame.
                            SubState = 1;
                            UIManager.Instance.FadeManager.SetFade(1f, Color.black, 1f, () => { SubState++; });
                        }
                        break;
                    // Wait for the fade to finish
                    case 1:
                        break;
                    // Show the ending text
                    case 2:
                        // The ending text is drawn in dark red on a hidden game canvas, and the
                        // fade is cleared at once so the text is readable.
                        SetInteractionTextColor(new Color(0.86f, 0, 0, 1));
                        SetLocalizedInteractionText("sala2a_4");
                        GameManager.Instance.GameCanvas.enabled = false;
                        UIManager.Instance.FadeManager.SetFade(0, Color.black, 0);
                        if (Interact() == true)
                        {
                            // The heat death ending is shown only after the player clicks the
                            // final text.
                            FinishGame(Endings.Ending4);
                        }
                        break;
                }
                break;
        }
    }
    //-------------------------------------------------------------------------
    //  ProcessDeath()                                                        |
    //-------------------------------------------------------------------------
    /// <summary>
    /// Processes the death.
    /// </summary>
    private bool ProcessDeath()
    {
        // Time.deltaTime makes the 60 second limit follow game time, so it stays the same at any
        // frame rate; for example 3600 frames at 60 fps reach it.
        DeathTimer += Time.deltaTime;
        if (DeathTimer >= 60f)
        {
            // The inventory is forced hidden so no item can be used during the death sequence.
            UIManager.Instance.InventoryManager.ForceHide(true);
            RoomState = RoomStates.HeatDeath;
            return true;
        }
        return false;
    }
    //-------------------------------------------------------------------------
    //  ResetDeathTimer()                                                     |
    //-------------------------------------------------------------------------
    /// <summary>
    /// Resets the death timer.
    /// </summary>
    private void ResetDeathTimer()
    {
        DeathTimer = 0;
    }

    #endregion Other methods

    #endregion Methods
}
