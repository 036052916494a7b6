/*
 * A basement room with three hotspots: the way back to Basement_A, a computer and an exterior
 * door. Everything branches on GameState.Medal: above 2 the computer is already on and the door
 * leads outside. Otherwise the computer runs a staged sequence: fade to black while the looping
 * fans sound fades out, swap in the lit computer image, then fade back in. Finishing that sequence
 * sets Medal to 3. RoomState selects the hotspot being handled. The inherited SubState steps the
 * sequence, advanced both by ProcessRoomStates and by fade and timer callbacks.
 */
using UnityEngine.UI;
using UnityEngine;

public class Basement2_A_Room: Room
{
	[Header("Backgrounds")]
    [SerializeField]
    private Image Basement2_ABGImage;
    [SerializeField]
    private Image ComputerOffBGImage;
    [SerializeField]
    private Image ComputerOnFarBGImage, ComputerOnNearBGImage;
    [SerializeField]
    private Image ExteriorDoorBGImage;

	[Header("Colliders")]
    [SerializeField]
    private InteractableObject Basement_AIO;
    [SerializeField]
    private InteractableObject ComputerIO;
    [SerializeField]
    private InteractableObject ExteriorDoorIO;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip FansAudioClip;

	/// <summary>
	/// Starts at None, the enum's first value, so each entry begins at the room overview.
	/// </summary>
	private RoomStates RoomState;

    private AnimatedBgPlayer Basement2_APlayer;
    private AnimatedBgPlayer ComputerOffPlayer;

    private AudioSource FansAudioSource;

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Both players are fetched on each entry, before ProcessRoomStates uses them in the None
        // and Computer states.
        Basement2_APlayer = Basement2_ABGImage.GetComponent<AnimatedBgPlayer>();
        ComputerOffPlayer = ComputerOffBGImage.GetComponent<AnimatedBgPlayer>();

        // Music attenuation is set to 0 here; the exterior room sets it back to 1.
        SoundManager.Instance.SetMusicAttenuation(0f);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // The None case runs on each call, so the background and description are reapplied every
        // time it is processed.
        switch(RoomState)
        {
            //None -------------------------------------
            case RoomStates.None:

                // Settings
                if (GameManager.Instance.GameState.Medal > 2)
                {
                    // A Medal above 2 means the computer sequence has been completed, since that
                    // sequence stores 3.
                    ShowImage(ComputerOnFarBGImage);
                    Basement2_APlayer.Stop();
                    SetLocalizedDescriptionText("sotano_5");
                }
                else
                {
                    Basement2_APlayer.Play();
                    SetLocalizedDescriptionText("sotano_2");
                }

                // Basement_A -------------------------------------
                if (CheckInteraction(Basement_AIO))
                {
                    LoadScene(Globals.Scenes.Basement_A, TransitionType.None);
                }

                // Computer -------------------------------------
                if (CheckInteraction(ComputerIO))
                {
                    // The hotspot checks are independent, so if two report an interaction in one
                    // call, the later assignment wins.
                    RoomState = RoomStates.Computer;
                }


                // Exterior Door -------------------------------------
                if (CheckInteraction(ExteriorDoorIO))
                {
                    RoomState = RoomStates.ExteriorDoor;
                }

                break;

            //Computer -------------------------------------
            case RoomStates.Computer:

                if (GameManager.Instance.GameState.Medal > 2)
                {
                    ShowImage(ComputerOnNearBGImage);

                    SetLocalizedInteractionText("sotano_4");

                    if (Interact())
                    {
                        // Leaving hides the near image and resets SubState so the next visit
                        // starts cleanly.
                        ShowImage(ComputerOnNearBGImage, false);
                        RoomState = RoomStates.None;
                        SubState = 0;
                    }
                }
                else
                {
                    // Sequence: 0 waits for the click, 1 fades out, 2 swaps images, 3 waits on a
                    // timer, 4 starts the fade back, 5 waits for it, 6 waits for the closing
                    // click.
                    switch (SubState)
                    {
                        case 0:

                            ShowImage(ComputerOffBGImage);
                            ComputerOffPlayer.Play();

                            SetLocalizedInteractionText("sotano_3");

                            if (Interact())
                            {
                                // SubState becomes 1 right away and the fade's completion callback
                                // moves it to 2.
                                SubState = 1;

                                UIManager.Instance.FadeManager.SetFade(1f, Color.black, 1f, () =>
                                {
                                    SubState++;
                                });

                                // This looks up the looping fans source, which Basement_A starts
                                // while Medal is below 3.
                                FansAudioSource = SoundManager.Instance.FindPlayingClipInSoundAudioSources(FansAudioClip);
                            }

                            break;

                        case 1: // Wait

                            // The volume drops by the frame time on each call, so starting from 1
                            // it reaches 0 after about one second of calls.
                            FansAudioSource.volume -= Time.deltaTime;

                            break;

                        case 2:

                            FansAudioSource.Stop();
                            ComputerOffPlayer.Stop();

                            ShowImage(ComputerOffBGImage, false);
                            ShowImage(ComputerOnNearBGImage);

                            SetLocalizedInteractionText("sotano_4");

                            // The timer callback fires later, so the immediate increment below has
                            // already moved SubState to 3; the callback then takes it from 3 to 4.
                            GameManager.Instance.TimingManager.NewTimer(0.5f, () => SubState++);
                            SubState++;

                            break;

                        case 3: // Wait

                            break;

                        case 4:

                            UIManager.Instance.FadeManager.SetFade(0f, Color.black, 1f, () =>
                            {
                                SubState++;
                            });

                            // The same pattern applies here: this moves SubState to 5 at once, and
                            // the fade callback takes it to 6.
                            SubState++;
                            break;

                        case 5: // Wait

                            break;

                        case 6:
                            if (Interact())
                            {
                                ShowImage(ComputerOnNearBGImage, false);
                                // Storing 3 makes every later Medal > 2 check true, so both
                                // basement rooms switch to their lit variants.
                                GameManager.Instance.GameState.Medal = 3;
                                RoomState = RoomStates.None;
                                SubState = 0;
                            }

                            break;
                    }
                }


                break;

            // Exterior Door -------------------------------------
            case RoomStates.ExteriorDoor:

                // The door only leads outside once the computer is on.
                if (GameManager.Instance.GameState.Medal > 2)
                {
                    ShowImage(ExteriorDoorBGImage);

                    SetLocalizedInteractionText("sotano_8");

                    if (Interact())
                    {
                        LoadScene(Globals.Scenes.BasementExterior_A, TransitionType.DoorLight);
                    }
                }
                else
                {
                    // Before that, the door only shows a text, and closing it returns to the
                    // overview.
                    SetLocalizedInteractionText("sotano_7");

                    if (Interact())
                    {
                        RoomState = RoomStates.None;
                    }
                }
                
                break;
        }
    }

    private enum RoomStates { None, Computer, ExteriorDoor }
}
