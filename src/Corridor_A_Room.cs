/*
 * Runs one corridor scene as a state machine polled through ProcessRoomStates. RoomState picks the
 * active view: the corridor itself, or a close-up of the speaker, the symbol picture, the living
 * room door or the office door. The inherited SubState counter steps through timed or
 * confirm-gated sequences inside a view. GameManager.Instance.GameState flags such as TestTube,
 * NotADream, Speaker, TV and DrawerSwitch decide the background, the texts and which sequence
 * runs, and some of them are written back here. Every TimingManager callback in this file adds one
 * to SubState, so a sequence advances either when a timer fires or when Interact() returns true.
 * Each sequence has its own SubState numbers (1–4 crash, 5–8 opening, 9–11 bell, 12–14 save), and
 * its default branch starts it from 0.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class Corridor_A_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image CorridorABGImage = null;

    [SerializeField]
    private Image CorridorABloodBGImage = null;

    [SerializeField]
    private Image SymbolPictureBGImage = null;

    [SerializeField]
    private Image SpeakerBGImage = null;

    [SerializeField]
    private Image Crash1BGImage = null;

    [SerializeField]
    private Image Crash2BGImage = null;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject Bedroom2AIO = null;

    [SerializeField]
    private InteractableObject OfficeAIO = null;

    [SerializeField]
    private InteractableObject SpeakerIO = null;

    [SerializeField]
    private InteractableObject Bedroom1AIO = null;

    [SerializeField]
    private InteractableObject SymbolPictureIO = null;

    [SerializeField]
    private InteractableObject LivingRoom2AIO = null;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SecondDimensionAudioClip = null;

    [SerializeField]
    private AudioClip BellAudioClip = null;

    [SerializeField]
    private AudioClip CrashAudioClip = null;

    [SerializeField]
    private AudioClip DoorClosedAudioClip = null;

    /// <summary>
    /// Current view. None is the corridor; each close-up sets it back to None when dismissed,
    /// unless it loads a scene.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Looping crash sound started when the crash sequence begins, kept so its last step can stop
    /// it.
    /// </summary>
    private AudioSource CrashAudioSource = null;
    /// <summary>
    /// Lets the locked office door sound play once per visit to that close-up. It is cleared when
    /// the message is dismissed, so the next visit plays it again.
    /// </summary>
    private bool SoundHasBeenPlayed = false;

    enum RoomStates
    {
        None,
        Speaker,
        SymbolPicture,
        LivingRoom2A,
        OfficeA
    }

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Music starts on every entry into the room, after the base setup.
        SoundManager.Instance.PlayMusic(SecondDimensionAudioClip);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                // TestTube 3 runs a one-off crash cutscene before any other corridor logic. It
                // ends by setting TestTube to 4, so it does not repeat.
                if (GameManager.Instance.GameState.TestTube == 3) {
                    switch (SubState) {
                        // Waiting for the 2 s timer to move SubState to 2.
                        case 1:
                            break;
                        // Switches to the second crash image. SubState goes to 3 in the same call,
                        // so the 2.5 s timer is created only once; that timer then moves it to 4.
                        // Trace: 0 → 1, after 2 s → 2 → 3, after 2.5 s more → 4.
                        case 2:
                            ShowImage(Crash1BGImage, false);
                            ShowImage(Crash2BGImage, true);
                            GameManager.Instance.TimingManager.NewTimer(2.5f, () => {
                                SubState += 1;
                            });
                            SubState += 1;
                            break;
                        case 3:
                            break;
                        // Undoes everything the start step changed. These calls repeat on each
                        // call until Interact() returns true, because SubState stays at 4 until
                        // then.
                        case 4:
                            CrashAudioSource.Stop();
                            SoundManager.Instance.SetMusicAttenuation(1f);
                            CanPause = true;
                            UIManager.Instance.UICanvasGroup.alpha = 1f;
                            UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Enabled);
                            ShowImage(Crash1BGImage, false);
                            ShowImage(Crash2BGImage, false);
                            ShowImage(CorridorABGImage, true);
                            ShowImage(CorridorABloodBGImage, false);
                            SetLocalizedInteractionText("pasilloa_1");

                            if (Interact()) {
                                // TestTube 4 with SubState 0 hands control to the regular corridor
                                // branch below, which shows the clean background.
                                GameManager.Instance.GameState.TestTube = 4;
                                SubState = 0;
                            }
                            break;
                        // Starts the crash: it clears the description, hides the UI and cursor,
                        // blocks pausing, sets music attenuation to 0, shows the first crash image
                        // and loops the crash sound. SubState is set to 1 here so this setup runs
                        // only once.
                        default:
                            SetDescriptionText(string.Empty);
                            UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Disabled);
                            UIManager.Instance.UICanvasGroup.alpha = 0f;
                            ShowImage(Crash1BGImage, true);
                            ShowImage(Crash2BGImage, false);
                            SoundManager.Instance.SetMusicAttenuation(0f);
                            CanPause = false;
                            CrashAudioSource = SoundManager.Instance.PlaySoundLooped(CrashAudioClip);
                            GameManager.Instance.TimingManager.NewTimer(2f, () => {
                                SubState += 1;
                            });
                            SubState = 1;
                            break;
                    }
                } else {
                    // After the crash (TestTube 4) the plain background shows; for every other
                    // TestTube value the blood-stained one shows.
                    if (GameManager.Instance.GameState.TestTube == 4) {
                        ShowImage(CorridorABGImage, true);
                        ShowImage(CorridorABloodBGImage, false);
                    } else {
                        ShowImage(CorridorABGImage, false);
                        ShowImage(CorridorABloodBGImage, true);
                    }

                    // NotADream 0 runs the opening sequence: a 2 s pause with pausing blocked and
                    // the cursor off, then two messages. After the second message NotADream
                    // becomes 1 and Intro_B is loaded.
                    if (GameManager.Instance.GameState.NotADream == 0) {
                        switch (SubState) {
                            case 5:
                                break;
                            // Re-enables pausing and shows the first message again with default
                            // settings, then moves straight on to wait for the confirm.
                            case 6:
                                CanPause = true;
                                SetLocalizedInteractionText("omg_wtf_1");
                                SubState += 1;
                                break;
                            case 7:
                                if (Interact()) {
                                    SubState += 1;
                                }
                                break;
                            case 8:
                                SetLocalizedInteractionText("omg_wtf_2");
                                if (Interact()) {
                                    SubState = 0;
                                    GameManager.Instance.GameState.NotADream = 1;
                                    LoadScene(Globals.Scenes.Intro_B, TransitionType.Door);
                                }
                                break;
                            // Entry into the opening sequence from SubState 0. The timer later
                            // moves 5 to 6.
                            default:
                                SetLocalizedInteractionText("omg_wtf_1", CursorBehaviour.CursorModes.Disabled, false);
                                CanPause = false;
                                GameManager.Instance.TimingManager.NewTimer(2f, () => {
                                    SubState += 1;
                                });
                                SubState = 5;
                                break;
                        }
                    } else {
                        // Regular corridor view: the description depends on whether the crash has
                        // happened.
                        if (GameManager.Instance.GameState.TestTube == 4) {
                            SetLocalizedDescriptionText("pasilloa_2");
                        } else {
                            SetLocalizedDescriptionText("pasilloa_3");
                        }

                        // All six checks run in each call. If more than one reports an interaction
                        // in the same call, the last RoomState assignment wins.
                        if (CheckInteraction(Bedroom2AIO)) {
                            LoadScene(Globals.Scenes.Intro_B, TransitionType.Door);
                        }

                        if (CheckInteraction(Bedroom1AIO)) {
                            LoadScene(Globals.Scenes.Intro_C, TransitionType.Door);
                        }

                        if (CheckInteraction(SpeakerIO)) {
                            RoomState = RoomStates.Speaker;
                        }

                        if (CheckInteraction(SymbolPictureIO)) {
                            RoomState = RoomStates.SymbolPicture;
                        }

                        if (CheckInteraction(LivingRoom2AIO)) {
                            RoomState = RoomStates.LivingRoom2A;
                        }

                        if (CheckInteraction(OfficeAIO)) {
                            RoomState = RoomStates.OfficeA;
                        }
                    }
                }
                break;
            // The speaker close-up has three outcomes, chosen by TestTube and TV.
            case RoomStates.Speaker:
                ShowImage(SpeakerBGImage, true);

                // With TestTube 0 this hands out the test tube item and moves TestTube to 1, so
                // the branch is seen once.
                if (GameManager.Instance.GameState.TestTube == 0) {
                    SetLocalizedInteractionText("pasilloa_4");

                    if (Interact()) {
                        GameManager.Instance.GameState.TestTube = 1;
                        ShowImage(SpeakerBGImage, false);
                        RoomState = RoomStates.None;
                        GetItem(ItemsData.ItemIDs.TestTube);
                    }
                }
                else if (GameManager.Instance.GameState.TestTube >= 1 && GameManager.Instance.GameState.TV < 2) {
                    SetLocalizedInteractionText("pasilloa_5");

                    if (Interact()) {
                        ShowImage(SpeakerBGImage, false);
                        RoomState = RoomStates.None;
                    }
                } else {
                    // Otherwise (for example TestTube 1 and TV 2) the bell plays, pausing is
                    // blocked while it sounds, and a message follows.
                    switch (SubState) {
                        case 9:
                            break;
                        case 10:
                            CanPause = true;
                            SubState += 1;
                            break;
                        case 11:
                            // pasilloa_9 needs both AlarmClock and Speaker at least 1. Speaker is
                            // set to 1 below when this message is dismissed, so unless something
                            // else has set it, the first bell visit shows pasilloa_8.
                            if (GameManager.Instance.GameState.AlarmClock >= 1 && GameManager.Instance.GameState.Speaker >= 1) {
                                SetLocalizedInteractionText("pasilloa_9");
                            } else {
                                SetLocalizedInteractionText("pasilloa_8");
                            }

                            if (Interact()) {
                                if (GameManager.Instance.GameState.Speaker == 0) {
                                    GameManager.Instance.GameState.Speaker = 1;
                                }
                                ShowImage(SpeakerBGImage, false);
                                // Resetting SubState makes the bell sequence run again on the next
                                // visit.
                                SubState = 0;
                                RoomState = RoomStates.None;
                            }
                            break;
                        // Starts the bell. The timer uses the clip length, so SubState moves from
                        // 9 to 10 once the bell has finished.
                        default:
                            SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
                            SoundManager.Instance.PlaySound(BellAudioClip);
                            CanPause = false;
                            GameManager.Instance.TimingManager.NewTimer(BellAudioClip.length, () => {
                                SubState += 1;
                            });
                            SubState = 9;
                            break;
                    }
                }
                break;
            case RoomStates.SymbolPicture:
                switch (SubState) {
                    // Opens the save window once: SubState moves on to 13 in the same call, and 13
                    // does nothing until the callback runs. Cancel closes the close-up right away;
                    // success or error shows a result message and moves to 14.
                    case 12:
                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        ShowSaveWindow(Globals.Scenes.Corridor_A, (SaveResult) => {
                            switch (SaveResult) {
                                case SaveResults.SaveCanceled:
                                    RoomState = RoomStates.None;
                                    SubState = 0;
                                    ShowImage(SymbolPictureBGImage, false);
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
                    case 13:
                        break;
                    // Waits for the result message to be confirmed before closing the picture.
                    case 14:
                        if (Interact()) {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(SymbolPictureBGImage, false);
                        }
                        break;
                    // Shows the picture and its message. Confirming moves to 12, which opens the
                    // save window.
                    default:
                        ShowImage(SymbolPictureBGImage, true);
                        SetLocalizedInteractionText("pasilloa_6");

                        if (Interact()) {
                            SubState = 12;
                        }
                        break;
                }
                break;
            case RoomStates.LivingRoom2A:
                // After the crash, this door loads LivingRoom_A with no transition. The message
                // and dismissal below still run in the same call.
                if (GameManager.Instance.GameState.TestTube == 4) {
                    LoadScene(Globals.Scenes.LivingRoom_A, TransitionType.None);
                }

                SetLocalizedInteractionText("pasilloa_7");
                
                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.OfficeA:
                // The office door opens once DrawerSwitch is at least 1. Below that, it shows the
                // locked message and plays the locked sound once.
                if (GameManager.Instance.GameState.DrawerSwitch >= 1) {
                    LoadScene(Globals.Scenes.Office_A, TransitionType.Door);
                } else {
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
                }
                break;
            default:
                break;
        }
    }
}
