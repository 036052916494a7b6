/*
 * Runs a second corridor scene as a state machine in ProcessRoomStates. RoomState selects the
 * corridor view or a close-up, and the inherited SubState steps through the save-picture sequence.
 * Entering the room resets the shared dark-house noise timers held in GameManager's GameData and
 * sets music attenuation to 0. Every call then passes the two noise clips to
 * ProcessDarkHouseNoiseTimers. From the corridor view, objects either load another scene directly
 * or open a close-up, and most close-ups return to None when dismissed.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class Corridor_D_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image PictureSymbolBGImage = null;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject Bedroom2DoorIO = null;

    [SerializeField]
    private InteractableObject Bedroom1DoorIO = null;

    [SerializeField]
    private InteractableObject OfficeDoorIO = null;

    [SerializeField]
    private InteractableObject PictureIO = null;

    [SerializeField]
    private InteractableObject PictureSymbolIO = null;

    [SerializeField]
    private InteractableObject StairsIO = null;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip Noise1AudioClip = null;

    [SerializeField]
    private AudioClip Noise2AudioClip = null;

    [SerializeField]
    private AudioClip DoorClosedAudioClip = null;

    /// <summary>
    /// Current view; None is the corridor itself.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Limits the locked door sound to one play per visit to the Bedroom1 close-up; cleared on
    /// dismissal.
    /// </summary>
    private bool SoundHasBeenPlayed = false;

    enum RoomStates
    {
        None,
        Bedroom1,
        Picture,
        PictureSymbol,
        Office
    }

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // The timers are reset on each entry, so noise timing starts over in this room.
        GameManager.Instance.GameData.GameState.InitializeDarkHouseNoiseTimers();

        // Attenuation stays at 0 for the whole stay; nothing in this room sets it back.
        SoundManager.Instance.SetMusicAttenuation(0f);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // Runs on every call, in every view, before the view logic. The third argument differs
        // from the one Entrance_D passes.
        GameManager.Instance.GameData.GameState.ProcessDarkHouseNoiseTimers(Noise1AudioClip, Noise2AudioClip, -0.75f);

        switch (RoomState) {
            case RoomStates.None:
                SetLocalizedDescriptionText("pasillo_d_1");

                // Each check runs in every call. With several hits in one call, the last RoomState
                // set wins.
                if (CheckInteraction(Bedroom2DoorIO)) {
                    LoadScene(Globals.Scenes.Intro_E, TransitionType.Door);
                }

                // Bedroom 1 is locked here: its close-up only plays the closed door sound and
                // shows a message.
                if (CheckInteraction(Bedroom1DoorIO)) {
                    RoomState = RoomStates.Bedroom1;
                }

                if (CheckInteraction(PictureIO)) {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(PictureSymbolIO)) {
                    RoomState = RoomStates.PictureSymbol;
                }

                if (CheckInteraction(OfficeDoorIO)) {
                    RoomState = RoomStates.Office;
                }

                if (CheckInteraction(StairsIO)) {
                    LoadScene(Globals.Scenes.Basement_D, TransitionType.None);
                }
                break;
            case RoomStates.Bedroom1:
                SetLocalizedInteractionText("puerta_c");

                if (!SoundHasBeenPlayed) {
                    SoundManager.Instance.PlaySound(DoorClosedAudioClip);
                    SoundHasBeenPlayed = true;
                }

                if (Interact()) {
                    SoundHasBeenPlayed = false;
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Picture:
                SetLocalizedInteractionText("pasillo_4");
                
                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.PictureSymbol:
                // Same save flow as in Corridor_A, numbered 3–5. The default branch shows the
                // picture and waits for a confirm, 3 opens the save window once and moves on, 4
                // waits for the callback, and 5 waits for the result to be confirmed. Cancel
                // returns straight to the corridor.
                switch (SubState) {
                    case 3:
                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        ShowSaveWindow(Globals.Scenes.Corridor_D, (SaveResult) => {
                            switch (SaveResult) {
                                case SaveResults.SaveCanceled:
                                    RoomState = RoomStates.None;
                                    SubState = 0;
                                    ShowImage(PictureSymbolBGImage, false);
                                    break;
                                case SaveResults.SaveSuccess:
                                    SetLocalizedInteractionText("g_correcto");
                                    SubState += 1;
                                    break;
                                case SaveResults.SaveError:
                                    SetLocalizedInteractionText("g_error");
                                    SubState += 1;
                                    break;
                                default:
                                    break;
                            }
                        });
                        SubState += 1;
                        break;
                    case 4:
                        break;
                    case 5:
                        if (Interact()) {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(PictureSymbolBGImage, false);
                        }
                        break;
                    default:
                        ShowImage(PictureSymbolBGImage, true);
                        SetLocalizedInteractionText("pasillo_5");

                        if (Interact()) {
                            SubState = 3;
                        }
                        break;
                }
                break;
            // The office door goes through this state, so the load is requested on the call after
            // the interaction. This state never sets RoomState back to None.
            case RoomStates.Office:
                LoadScene(Globals.Scenes.Office_D, TransitionType.Door);
                break;
            default:
                break;
        }
    }
}
