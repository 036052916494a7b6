/*
 * Runs the kitchen as a state machine in RoomState. From None, interactions move to the windows,
 * fridge, oven or cupboards, each of which shows a message and returns to None on Interact(), or
 * leave for the living room. The door goes to LivingRoom2_D once GameState.MasterKey is at least
 * 1, and to LivingRoom2 otherwise. The oven gives the key item once, recorded in
 * GameState.OfficeKey. The fridge and oven play open and close sounds, tracked by
 * OpenEffectPlayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kitchen_Room : Room {
    private enum RoomStates {
        None,
        Windows,
        Fridge,
        Oven,
        Cupboards
    }

    [Header("Backgrounds")]
    [SerializeField] private Image OvenBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject WindowsIO;
    [SerializeField] private InteractableObject FridgeIO;
    [SerializeField] private InteractableObject OvenIO;
    [SerializeField] private InteractableObject CupboardsIO;
    [SerializeField] private InteractableObject Livingroom2IO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip FridgeOpenAudioClip;
    [SerializeField] private AudioClip FridgeCloseAudioClip;
    [SerializeField] private AudioClip OvenOpenAudioClip;
    [SerializeField] private AudioClip OvenCloseAudioClip;

    private RoomStates RoomState;
    /// <summary>
    /// Shared by Fridge and Oven. It is set on the first call in either state and cleared when that
    /// state returns to None, so the open sound plays once per visit rather than on every call.
    /// </summary>
    private bool OpenEffectPlayed;

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                SetLocalizedDescriptionText("cocina_1");

                // These checks are independent ifs, so if several fire in one call the last state
                // assignment wins.
                if (CheckInteraction(Livingroom2IO)) {
                    LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.LivingRoom2_D : Globals.Scenes.LivingRoom2, TransitionType.Door);
                }

                if (CheckInteraction(WindowsIO)) {
                    RoomState = RoomStates.Windows;
                }

                if (CheckInteraction(FridgeIO)) {
                    RoomState = RoomStates.Fridge;
                }

                if (CheckInteraction(OvenIO)) {
                    RoomState = RoomStates.Oven;
                }

                if (CheckInteraction(CupboardsIO)) {
                    RoomState = RoomStates.Cupboards;
                }
                break;

            case RoomStates.Windows:
                SetLocalizedInteractionText("cocina_2");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Fridge:
                if (!OpenEffectPlayed) {
                    SoundManager.Instance.PlaySound(FridgeOpenAudioClip, 1f, 0.3f);
                    OpenEffectPlayed = true;
                }

                SetLocalizedInteractionText("cocina_6");

                if (Interact()) {
                    // The close sound plays and the flag clears together, so reopening the fridge
                    // plays the open sound again.
                    SoundManager.Instance.PlaySound(FridgeCloseAudioClip, 1f, 0.3f);
                    OpenEffectPlayed = false;

                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Oven:
                if (!OpenEffectPlayed) {
                    SoundManager.Instance.PlaySound(OvenOpenAudioClip, 1f, 0f);
                    OpenEffectPlayed = true;
                }

                // OfficeKey 0 means the key is still in the oven. It is set to 1 together with
                // GetItem, so the next visit takes the else branch with cocina_5.
                if (GameManager.Instance.GameState.OfficeKey == 0) {
                    SetLocalizedInteractionText("cocina_4");

                    ShowImage(OvenBGImage, true);

                    if (Interact()) {
                        GameManager.Instance.GameState.OfficeKey = 1;
                        ShowImage(OvenBGImage, false);
                        GetItem(ItemsData.ItemIDs.Key);
                        SoundManager.Instance.PlaySound(OvenCloseAudioClip, 0.75f, 0f);
                        OpenEffectPlayed = false;

                        RoomState = RoomStates.None;
                    }
                }
                else {
                    SetLocalizedInteractionText("cocina_5");

                    // Both branches show OvenBGImage while waiting and hide it on Interact(), so
                    // the image does not stay up after leaving the oven.
                    ShowImage(OvenBGImage, true);

                    if (Interact()) {
                        ShowImage(OvenBGImage, false);
                        SoundManager.Instance.PlaySound(OvenCloseAudioClip, 0.75f, 0f);
                        OpenEffectPlayed = false;

                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Cupboards:
                SetLocalizedInteractionText("cocina_3");

                if (Interact()) {
                    RoomState = RoomStates.None;
                }
                break;
        }
    }
}
