/*
 * Runs the room as a state machine held in RoomState, and uses SubState from Room only while the
 * basement door is shown. In None it shows the room description. On an interaction it either loads
 * Entrance_A or switches to Planks, Basement or Resin, and each of those shows a message and
 * returns to None on Interact(). Pickups are recorded in GameManager.Instance.GameState: Plank for
 * the plank and bit 1 of BeakerContents for the resin. A second visit therefore shows a different
 * message and gives no item. The basement door opens only once GameState.SinkSwitch is at least 1
 * and the player answers yes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Entrance2_A_Room : Room {
    private enum RoomStates {
        None,
        Planks,
        Basement,
        Resin
    }

    [Header("Backgrounds")]
    [SerializeField] private Image MetallicDoorBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject EntranceAIO;
    [SerializeField] private InteractableObject PlanksIO;
    [SerializeField] private InteractableObject BasementAIO;
    [SerializeField] private InteractableObject ResinIO;

    /// <summary>
    /// Starts as None, the first enum member, because the field has no initializer.
    /// </summary>
    private RoomStates RoomState;

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>).
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                SetLocalizedDescriptionText("entrada2a_1");

                // These checks are separate ifs, not else-if, so if several report an interaction
                // in one call the last assignment wins; for example, PlanksIO and ResinIO together
                // leave RoomState as Resin.
                if (CheckInteraction(EntranceAIO)) {
                    LoadScene(Globals.Scenes.Entrance_A, TransitionType.None);
                }

                if (CheckInteraction(PlanksIO)) {
                    RoomState = RoomStates.Planks;
                }

                if (CheckInteraction(BasementAIO)) {
                    RoomState = RoomStates.Basement;
                }

                if (CheckInteraction(ResinIO)) {
                    RoomState = RoomStates.Resin;
                }
                break;

            case RoomStates.Planks:
                // Plank is 0 until the plank is taken here. It is set to 1 together with GetItem,
                // so every later visit falls to the else branch with entrada2a_3.
                if (GameManager.Instance.GameState.Plank == 0) {
                    SetLocalizedInteractionText("entrada2a_2");

                    if (Interact()) {
                        GameManager.Instance.GameState.Plank = 1;
                        GetItem(ItemsData.ItemIDs.Plank);

                        RoomState = RoomStates.None;
                    }
                }
                else {
                    SetLocalizedInteractionText("entrada2a_3");

                    if (Interact()) {
                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Basement:
                ShowImage(MetallicDoorBGImage, true);

                if (GameManager.Instance.GameState.SinkSwitch >= 1) {
                    // SubState 0 waits for Interact(), and SubState 1 opens the yes/no question.
                    switch (SubState) {
                        case 0:
                            SetLocalizedInteractionText("entrada2a_5");

                            if (Interact()) {
                                SubState++;
                            }
                            break;

                        case 1:
                            SetLocalizedInteractionText("entrada2a_5", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);

                            ShowQuestionWindow(GetText("entrada2a_8"), new string[] {
                                GetText("no"),
                                GetText("yes")
                            }, onOptionSelected: (SelectedOptionIndex) => {
                                switch (SelectedOptionIndex) {
                                    case 0:
                                        ShowImage(MetallicDoorBGImage, false);
                                        // SubState must go back to 0 here, because it stays at 2
                                        // after the question and the next Basement visit would
                                        // otherwise match neither case.
                                        SubState = 0;
                                        RoomState = RoomStates.None;
                                        break;

                                    case 1:
                                        LoadScene(Globals.Scenes.Basement, TransitionType.Door);
                                        break;
                                }
                            });
                            // Moves SubState to 2, which has no case, so the window opens only
                            // once and nothing more runs here until the answer callback acts.
                            SubState++;
                            break;
                    }
                }
                else {
                    SetLocalizedInteractionText("entrada2a_4");

                    if (Interact()) {
                        ShowImage(MetallicDoorBGImage, false);
                        RoomState = RoomStates.None;
                    }
                }
                break;

            case RoomStates.Resin:
                // Resin is offered only if Beaker is 1 and bit 1 of BeakerContents is clear. For
                // example, with contents 2, 2 & 1 is 0 so it passes, 2 & 2 is 2 so
                // BeakerBloodAndResin is given, and contents becomes 3. With contents 0,
                // BeakerResin is given and contents becomes 1. With contents 1 or 3, entrada2a_6
                // is shown instead.
                if (GameManager.Instance.GameState.Beaker == 1 && (GameManager.Instance.GameState.BeakerContents & 1) != 1) {
                    SetLocalizedInteractionText("entrada2a_7");

                    if (Interact()) {
                        if ((GameManager.Instance.GameState.BeakerContents & 2) == 2) {
                            GetItem(ItemsData.ItemIDs.BeakerBloodAndResin);
                        }
                        else {
                            GetItem(ItemsData.ItemIDs.BeakerResin);
                        }

                        GameManager.Instance.GameState.BeakerContents |= 1;
                        RoomState = RoomStates.None;
                    }
                }
                else {
                    SetLocalizedInteractionText("entrada2a_6");

                    if (Interact()) {
                        RoomState = RoomStates.None;
                    }
                }
                break;
        }
    }
}
