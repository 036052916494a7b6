/*
 * Runs the regular entrance scene, where two pickups are tracked by GameState flags. Sweater
 * controls whether the old sweater is shown and can be picked, and Bedroom1Key makes the vase hand
 * out the key once. RoomState picks the main view or a close-up; each close-up shows a message,
 * and confirming it applies any pickup and returns to the main view. The exit door is locked and
 * plays its closed sound once per visit, and the living room object loads LivingRoom_B.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class Entrance_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image OldSweaterBGImage = null;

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
    private InteractableObject OldSweaterIO = null;

    [SerializeField]
    private InteractableObject UmbrellasIO = null;

    [Header("Audio clips")]
    [SerializeField]
    private AudioClip DoorClosedAudioClip = null;

    /// <summary>
    /// None is the main view; the other values are close-ups.
    /// </summary>
    private RoomStates RoomState = RoomStates.None;
    /// <summary>
    /// Limits the locked exit door sound to one play per visit; cleared on dismissal.
    /// </summary>
    private bool SoundHasBeenPlayed = false;

    enum RoomStates
    {
        None,
        ExitDoor,
        Picture,
        OldSweater,
        Coat,
        Vase,
        Umbrellas
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                // Sweater 0 means the sweater has not been picked up yet.
                if (GameManager.Instance.GameState.Sweater == 0) {
                    ShowImage(OldSweaterBGImage, true);
                } else {
                    ShowImage(OldSweaterBGImage, false);
                }

                SetLocalizedDescriptionText("entrada_1");

                // The sweater's object is switched off once the sweater is taken, so it can no
                // longer be picked. This is set before the checks below run.
                OldSweaterIO.Enable(GameManager.Instance.GameState.Sweater == 0);

                // All checks run each call; if several fire together, the last RoomState set wins.
                if (CheckInteraction(ExitDoorIO)) {
                    RoomState = RoomStates.ExitDoor;
                }

                if (CheckInteraction(PictureIO)) {
                    RoomState = RoomStates.Picture;
                }

                if (CheckInteraction(OldSweaterIO)) {
                    RoomState = RoomStates.OldSweater;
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
                    LoadScene(Globals.Scenes.LivingRoom_B, TransitionType.None);
                }
                break;
            case RoomStates.ExitDoor:
                SetLocalizedInteractionText("entrada_2");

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
                SetLocalizedInteractionText("entrada_3");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
            case RoomStates.OldSweater:
                // If this state is reached with the sweater already taken, it returns to the main
                // view at once without a message.
                if (GameManager.Instance.GameState.Sweater == 0) {
                    SetLocalizedInteractionText("entrada_4");

                    if (Interact()) {
                        // The flag, image and item change together in the confirm, so the sweater
                        // is given only once.
                        GameManager.Instance.GameState.Sweater = 1;
                        ShowImage(OldSweaterBGImage, false);
                        GetItem(ItemsData.ItemIDs.Sweater);
                        RoomState = RoomStates.None;
                    }
                } else {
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
                // The first vase visit gives the key and sets Bedroom1Key to 1; later visits show
                // a different message.
                if (GameManager.Instance.GameState.Bedroom1Key == 0) {
                    SetLocalizedInteractionText("entrada_7");

                    if (Interact()) {
                        GameManager.Instance.GameState.Bedroom1Key = 1;
                        GetItem(ItemsData.ItemIDs.Key);
                        RoomState = RoomStates.None;
                    }
                } else {
                    SetLocalizedInteractionText("entrada_8");

                    if (Interact()) {
                        RoomState = RoomStates.None;
                    }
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
}
