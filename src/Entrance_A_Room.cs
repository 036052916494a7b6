/*
 * Runs an entrance scene whose exit depends on the CapsulesSeen flag. While the flag is 0, a
 * branches image is shown and the exit only shows a blocking message; once it is nonzero, the exit
 * loads Intro_A. The other two objects load neighbouring scenes directly.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class Entrance_A_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image BranchesBGImage = null;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject LivingRoomAIO = null;

    [SerializeField]
    private InteractableObject ExitAIO = null;

    [SerializeField]
    private InteractableObject Entrance2AIO = null;

    private RoomStates RoomState = RoomStates.None;

    enum RoomStates
    {
        None,
        Branches
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                // Image visibility follows the flag on every call, so the image disappears as soon
                // as CapsulesSeen changes.
                ShowImage(BranchesBGImage, GameManager.Instance.GameState.CapsulesSeen == 0);
                SetLocalizedDescriptionText("entradaa_1");

                if (CheckInteraction(Entrance2AIO)) {
                    LoadScene(Globals.Scenes.Entrance_A_02, TransitionType.None);
                }

                if (CheckInteraction(LivingRoomAIO)) {
                    LoadScene(Globals.Scenes.LivingRoom_0_A, TransitionType.None);
                }

                if (CheckInteraction(ExitAIO)) {
                    RoomState = RoomStates.Branches;
                }
                break;
            case RoomStates.Branches:
                if (GameManager.Instance.GameState.CapsulesSeen == 0) {
                    SetLocalizedInteractionText("entradaa_2");

                    if (Interact()) {
                        RoomState = RoomStates.None;
                    }
                } else {
                    // With CapsulesSeen nonzero, this state loads Intro_A without showing a
                    // message.
                    LoadScene(Globals.Scenes.Intro_A, TransitionType.None);
                }
                break;
            default:
                break;
        }
    }
}
