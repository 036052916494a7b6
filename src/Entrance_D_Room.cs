/*
 * Runs a dark-house entrance where the exit door leads to an ending. Each attempt to open it shows
 * the next message in a fixed series. The tenth attempt plays a hit sound, hides the game canvas
 * and inventory, and then finishes the game with Ending5. OpenDoorTries counts the attempts and is
 * reset on every entry, so the count is lost when the player leaves the room. The shared noise
 * timers from GameData run until the ninth message is dismissed. Other objects show a message and
 * return to the main view, and the living room object loads LivingRoom_D.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class Entrance_D_Room : Room
{
    [Header("Colliders")]
    [SerializeField]
    private InteractableObject LivingRoomIO = null;

    [SerializeField]
    private InteractableObject VaseIO = null;

    [SerializeField]
    private InteractableObject PictureIO = null;

    [SerializeField]
    private InteractableObject ExitDoorIO = null;

    [SerializeField]
    private InteractableObject CoatIO = null;

    [SerializeField]
    private InteractableObject UmbrellasIO = null;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip HitAudioClip = null;

    [SerializeField]
    private AudioClip Noise1AudioClip = null;

    [SerializeField]
    private AudioClip Noise2AudioClip = null;

    [SerializeField]
    private AudioClip DoorClosedAudioClip = null;

    /// <summary>
    /// None is the main view; every other value is a close-up with a message.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Number of dismissed exit-door messages, from 0 to 10. At 9 the hit step runs, and at 10 the
    /// final confirm is awaited.
    /// </summary>
    private int OpenDoorTries = 0;
    /// <summary>
    /// Keeps the door closed sound to one play per door message; reset when the message is
    /// dismissed.
    /// </summary>
    private bool SoundHasBeenPlayed = false;

    enum RoomStates
    {
        None,
        ExitDoor,
        Picture,
        Coat,
        Vase,
        Umbrellas
    }

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // Each entry restarts the noise timers and the door attempt count.
        GameManager.Instance.GameData.GameState.InitializeDarkHouseNoiseTimers();

        OpenDoorTries = 0;
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // Noise stops once OpenDoorTries reaches 9, after the ninth message has been dismissed,
        // and stays off through the ending.
        if (OpenDoorTries < 9) {            
            GameManager.Instance.GameData.GameState.ProcessDarkHouseNoiseTimers(Noise1AudioClip, Noise2AudioClip, 0.9f);
        }

        switch (RoomState) {
            case RoomStates.None:
                SetLocalizedDescriptionText("entrada_d_1");

                if (CheckInteraction(ExitDoorIO)) {
                    RoomState = RoomStates.ExitDoor;
                }

                if (CheckInteraction(PictureIO)) {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(CoatIO)) {
                    RoomState = RoomStates.Coat;
                }

                if (CheckInteraction(VaseIO)) {
                    RoomState = RoomStates.Vase;
                }

                if (CheckInteraction(UmbrellasIO)) {
                    RoomState = RoomStates.Umbrellas;
                }

                if (CheckInteraction(LivingRoomIO)) {
                    LoadScene(Globals.Scenes.LivingRoom_D, TransitionType.None);
                }
                break;
            case RoomStates.ExitDoor:
                // Values 0–8 each show their own message and play the closed door sound once.
                // Confirming adds one and returns to the main view, so the player has to pick the
                // door again for each step. Trace: the ninth confirm leaves OpenDoorTries at 9,
                // and the tenth time the door is picked runs the hit step.
                switch (OpenDoorTries) {
                    case 0:
                        SetLocalizedInteractionText("entrada_d_2");
                        PlayDoorClosedSound();
                        
                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 1:
                        SetLocalizedInteractionText("entrada_d_3");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 2:
                        SetLocalizedInteractionText("entrada_d_4");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 3:
                        SetLocalizedInteractionText("entrada_d_5");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 4:
                        SetLocalizedInteractionText("entrada_d_6");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 5:
                        SetLocalizedInteractionText("entrada_d_7");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 6:
                        SetLocalizedInteractionText("entrada_d_8");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 7:
                        SetLocalizedInteractionText("entrada_d_9");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    case 8:
                        SetLocalizedInteractionText("entrada_d_10");
                        PlayDoorClosedSound();

                        if (Interact()) {
                            OpenDoorTries += 1;
                            SoundHasBeenPlayed = false;
                            RoomState = RoomStates.None;
                        }
                        break;
                    // Runs once, because it raises the count to 10 in the same call and the hit
                    // sound therefore does not repeat. RoomState stays ExitDoor, so the next call
                    // reaches the final message.
                    case 9:
                        SoundManager.Instance.PlaySound(HitAudioClip);
                        GameManager.Instance.GameCanvas.enabled = false;
                        UIManager.Instance.InventoryManager.ForceHide(true);
                        OpenDoorTries += 1;
                        break;
                    case 10:
                        // Red 0.86 with no green or blue and full alpha gives a red message.
                        SetInteractionTextColor(new Color(0.86f, 0f, 0f, 1f));
                        SetLocalizedInteractionText("entrada_d_11");

                        if (Interact()) {
                            // Confirming this message ends the game with Ending5.
                            FinishGame(Endings.Ending5);
                        }
                        break;
                    // Values above 10 do nothing.
                    default:
                        break;
                }
                break;
            case RoomStates.Picture:
                SetLocalizedInteractionText("entrada_3");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Coat:
                SetLocalizedInteractionText("entrada_6");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Vase:
                SetLocalizedInteractionText("entrada_8");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.Umbrellas:
                SetLocalizedInteractionText("entrada_9");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the door closed clip only if it has not played since the flag was last cleared.
    /// Calling it on every call while a message is open therefore plays it once.
    /// </summary>
    void PlayDoorClosedSound()
    {
        if (!SoundHasBeenPlayed) {
            SoundManager.Instance.PlaySound(DoorClosedAudioClip);
            SoundHasBeenPlayed = true;
        }
    }
}
