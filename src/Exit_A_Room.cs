/*
 * Plays a fixed three-step exit sequence keyed on SubState: a first message, then Exit2AImage with
 * a second message, each advanced by Interact(). It finally stops the music and loads
 * FinalBasement with the DoorLight transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exit_A_Room : Room {
    [Header("Backgrounds")]
    [SerializeField] private Image Exit2AImage;

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (SubState) {
            case 0:
                SetLocalizedInteractionText("salidaa_1");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 1:
                ShowImage(Exit2AImage, true);
                SetLocalizedInteractionText("salidaa_2");

                if (Interact()) {
                    SubState++;
                }
                break;

            // Reached with no further wait once the second message is dismissed.
            case 2:
                SoundManager.Instance.StopMusic();
                LoadScene(Globals.Scenes.FinalBasement, TransitionType.DoorLight);
                break;
        }
    }
}
