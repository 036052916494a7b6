/*
 * Drives the kitchen scene as a state machine held in RoomState, advanced on each
 * ProcessRoomStates call after the base class has run. While GameState.IslandSeen is 0, the room
 * offers only an intro prompt that leads to a video. The video's completion callback sets
 * IslandSeen, restores music attenuation and lightning, and returns to None. After that, None
 * polls each InteractableObject and switches to the matching state; each state shows one localized
 * line and returns to None once Interact() returns true. SubState, inherited from Room, makes the
 * sink sound and the video start happen only once.
 */
using UnityEngine;
using UnityEngine.Video;

public class Kitchen_A_Room : Room
{
    [Header("Colliders")]
    [SerializeField]
    private InteractableObject WallIO;

    [SerializeField]
    private InteractableObject CupboardsIO;

    [SerializeField]
    private InteractableObject OvenIO;

    [SerializeField]
    private InteractableObject SinkLeftIO;

    [SerializeField]
    private InteractableObject SinkRightIO;

    [SerializeField]
    private InteractableObject ChairIO;

    [SerializeField]
    private InteractableObject LivingRoom2AIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip SinkSwitchAudioClip;

    [Header("Video clips")]
    [SerializeField]
    private VideoClip SymbolVideoClip;

    /// <summary>
    /// Disabled while the intro prompt is shown and re-enabled by the video callback.
    /// </summary>
    [Header("Misc")]
    [SerializeField]
    private BGLightningManager LightningManager;

    private enum RoomStates
    {
        None = 0,
        Wall,
        Cupboards,
        Oven,
        SinkLeft,
        SinkRight,
        Chair,
        LivingRoom2_A,
        Video
    }

    /// <summary>
    /// Starts at None, the enum's default. Every other state leads back to None except
    /// LivingRoom2_A, which loads a scene instead.
    /// </summary>
    private RoomStates RoomState;

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                // IslandSeen == 0 means the intro video has not played yet, so the normal
                // interactables below are not polled until the callback sets it to 1.
                if (GameManager.Instance.GameState.IslandSeen == 0)
                {
                    SetLocalizedInteractionText("cocinaa_1");
                    // Music attenuation stays at 0.0 and lightning stays off as long as the intro
                    // prompt is shown; the video callback restores 1.0 and turns lightning back
                    // on.
                    SoundManager.Instance.SetMusicAttenuation(0.0f);
                    LightningManager.enabled = false;

                    if (Interact())
                    {
                        RoomState = RoomStates.Video;
                    }
                }
                else
                {
                    if (GameManager.Instance.GameState.ExitToLivingRoom2A)
                        SetLocalizedDescriptionText("cocinaa_2");
                    else
                        SetLocalizedDescriptionText("cocinaa_6");

                    // All seven checks run on every call with no else between them, so if more
                    // than one reports an interaction in the same call the last one wins. For
                    // example, WallIO and LivingRoom2AIO together lead to LivingRoom2_A.
                    if (CheckInteraction(WallIO))
                    {
                        RoomState = RoomStates.Wall;
                    }

                    if (CheckInteraction(CupboardsIO))
                    {
                        RoomState = RoomStates.Cupboards;
                    }

                    if (CheckInteraction(OvenIO))
                    {
                        RoomState = RoomStates.Oven;
                    }

                    if (CheckInteraction(SinkLeftIO))
                    {
                        RoomState = RoomStates.SinkLeft;
                    }

                    if (CheckInteraction(SinkRightIO))
                    {
                        RoomState = RoomStates.SinkRight;
                    }

                    if (CheckInteraction(ChairIO))
                    {
                        RoomState = RoomStates.Chair;
                    }

                    if (CheckInteraction(LivingRoom2AIO))
                    {
                        RoomState = RoomStates.LivingRoom2_A;
                    }
                }
                break;

            case RoomStates.Wall:
                SetLocalizedInteractionText("cocinaa_3");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Cupboards:
                SetLocalizedInteractionText("cocinaa_4");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Oven:
                SetLocalizedInteractionText("cocinaa_5");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.SinkLeft:
                SetLocalizedInteractionText("cocinaa_7");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.SinkRight:
                // While SinkSwitch is 0, the first call in this state sets the text and plays
                // SinkSwitchAudioClip. It then moves SubState to 2 so later calls skip both, and
                // the sound plays only once per visit.
                if (GameManager.Instance.GameState.SinkSwitch == 0)
                {
                    if (SubState == 0)
                    {
                        SetLocalizedInteractionText("cocinaa_8");
                        SoundManager.Instance.PlaySound(SinkSwitchAudioClip);
                        SubState = 2;
                    }
                }
                else
                {
                    // Once SinkSwitch is 1, the alternate line is set on every call and no sound
                    // plays.
                    SetLocalizedInteractionText("cocinaa_10");
                }

                if (Interact())
                {
                    // SubState goes back to 0 so that the next visit, or any other state using it,
                    // starts from its first step.
                    GameManager.Instance.GameState.SinkSwitch = 1;
                    SubState = 0;
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Chair:
                SetLocalizedInteractionText("cocinaa_9");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.LivingRoom2_A:
                // The same ExitToLivingRoom2A flag that picks the None description also picks the
                // target here; when it is false, the door reloads the Kitchen scene.
                if (GameManager.Instance.GameState.ExitToLivingRoom2A)
                    LoadScene(Globals.Scenes.LivingRoom2_A, TransitionType.Door);
                else
                    LoadScene(Globals.Scenes.Kitchen, TransitionType.Door);
                break;

            case RoomStates.Video:
                switch (SubState)
                {
                    // PlayVideo is called only here. Moving SubState to 1 right after means later
                    // calls find no matching case and do nothing until the callback resets
                    // SubState to 0 and RoomState to None.
                    case 0: // Init
                        SetDescriptionText(string.Empty);
                        PlayVideo(SymbolVideoClip, true, true, () =>
                        {
                            SoundManager.Instance.SetMusicAttenuation(1.0f);
                            // Setting IslandSeen to 1 is what switches None to the normal room on
                            // the next call, so the intro video plays once.
                            GameManager.Instance.GameState.IslandSeen = 1;
                            LightningManager.enabled = true;
                            SubState = 0;
                            RoomState = RoomStates.None;
                        });
                        SubState = 1;
                        break;
                }
                break;
        }
    }
}
