/*
 * Plays the opening text as a chain of SubState steps and then leaves for the main menu. EnterRoom
 * sets the screen-wide fade to black and hides the inventory. The default case then starts the
 * screen fade back, and lines intro_1 to intro_3 follow. Next, the FadeManager on IntroBGImage
 * reveals the background, and intro_4 to intro_6 lead to case 10. Cases 1 and 6 do nothing and
 * wait for the fade callbacks to advance SubState.
 */
using UnityEngine;
using UnityEngine.UI;

public class Intro_Room : Room {
    [SerializeField] private Image IntroBGImage;

    private FadeManager IntroBGFade;

    /// <summary>
    /// Inicializa la habitación (derivado de <see cref="Room"/>)
    /// </summary>
    protected override void EnterRoom() {
        base.EnterRoom();

        // IntroBGImage must carry a FadeManager component. It is looked up once here and used in
        // case 5.
        IntroBGFade = IntroBGImage.GetComponent<FadeManager>();

        UIManager.Instance.FadeManager.SetFade(1f, Color.black, 0f);
        UIManager.Instance.InventoryManager.ForceHide();
    }

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (SubState) {
            // Este estado espera el fade inicial de la pantalla
            case 1:
                break;

            case 2:
                // Every intro line passes CursorModes.Disabled, as do the text clears in the
                // default case.
                SetLocalizedInteractionText("intro_1", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            case 3:
                SetLocalizedInteractionText("intro_2", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            case 4:
                SetLocalizedInteractionText("intro_3", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            case 5:
                UIManager.Instance.TextBoxManager.SetDescriptionText(string.Empty);
                // SubState is raised to 6 before the fade starts, so the next call waits in case 6
                // instead of starting the fade again. The fade callback then moves 6 to 7.
                SubState++;

                // Se muestra el fondo
                IntroBGFade.SetFade(0f, Color.white, 1f, () => {
                    SubState++;
                });
                break;

            // Este estado espera el fade del fondo
            case 6:
                break;

            case 7:
                SetLocalizedInteractionText("intro_4", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            case 8:
                SetLocalizedInteractionText("intro_5", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            case 9:
                SetLocalizedInteractionText("intro_6", CursorBehaviour.CursorModes.Disabled);

                if (Interact()) {
                    SubState++;
                }
                break;

            // Leaves play for the main menu, as the pause menu's back-to-menu does.
            case 10:
                GameManager.Instance.ExitInGame(false);
                break;

            // Handles any SubState that has no case, such as 0 before the intro starts. It steps
            // to 1 so the screen fade is started only once, clears both texts, and the fade
            // callback then moves 1 to 2.
            default:
                SubState++;
                SetDescriptionText(string.Empty);
                SetInteractionText(string.Empty, CursorBehaviour.CursorModes.Disabled);

                UIManager.Instance.FadeManager.SetFade(0f, Color.black, 1f, () => {
                    SubState++;
                });
                break;
        }
    }
}
