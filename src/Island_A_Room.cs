/*
 * Runs the island room as a state machine in RoomState, with SubState steps inside Symbol and
 * Portal. In None, interactions load BasementExterior, open the save prompt at the symbol, or open
 * the portal choice. Choosing a computer records it in GameState.IslandComputerIndex before
 * loading IslandComputer_A. The portal works, and its lit image shows on entry, only when
 * GameState.CheckIslandComputerValues() is true; a yes answer loads Entrance2_A. Save and question
 * windows report through callbacks that set SubState or reset the room to None, while the calling
 * case parks SubState on a step that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Island_A_Room : Room {
    private enum RoomStates {
        None,
        Symbol,
        Portal
    }

    [Header("Backgrounds")]
    [SerializeField] private Image IslandPortalOnBGImage;
    [SerializeField] private Image PortalBGImage;
    [SerializeField] private Image SymbolBGImage;

    [Header("Colliders")]
    [SerializeField] private InteractableObject BasementExteriorIO;
    [SerializeField] private InteractableObject SymbolIO;
    [SerializeField] private InteractableObject ComputerLeftIO;
    [SerializeField] private InteractableObject ComputerRightIO;
    [SerializeField] private InteractableObject PortalIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip DespairAudioClip;

    private RoomStates RoomState;

    /// <summary>
    /// Inicializa el escenario (derivado de <see cref="Room"/>)
    /// </summary>
    protected override void EnterRoom() {
        base.EnterRoom();

        // The lit portal image reflects the computer values at the moment of entry and is not
        // updated again while this room runs.
        ShowImage(IslandPortalOnBGImage, GameManager.Instance.GameState.CheckIslandComputerValues());
        SoundManager.Instance.PlayMusic(DespairAudioClip);
    }

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (RoomState) {
            case RoomStates.None:
                SetLocalizedDescriptionText("island_a_1");

                if (CheckInteraction(BasementExteriorIO)) {
                    LoadScene(Globals.Scenes.BasementExterior, TransitionType.AlternateTransition);
                }

                if (CheckInteraction(SymbolIO)) {
                    RoomState = RoomStates.Symbol;
                }

                if (CheckInteraction(ComputerLeftIO)) {
                    // Index 0 selects the left computer and 1 the right. IslandComputer_A_Room
                    // reads this index to choose IslandComputerLeftValues or
                    // IslandComputerRightValues and the x3.0 or x2.0 label.
                    GameManager.Instance.GameState.IslandComputerIndex = 0;
                    LoadScene(Globals.Scenes.IslandComputer_A, TransitionType.None);
                }

                if (CheckInteraction(ComputerRightIO)) {
                    GameManager.Instance.GameState.IslandComputerIndex = 1;
                    LoadScene(Globals.Scenes.IslandComputer_A, TransitionType.None);
                }

                if (CheckInteraction(PortalIO)) {
                    RoomState = RoomStates.Portal;
                }
                break;

            case RoomStates.Symbol:
                switch (SubState) {
                    // Estado previo a la pregunta
                    default:
                        ShowImage(SymbolBGImage, true);
                        SetLocalizedInteractionText("island_a_2");

                        // Al interactuar nuevamente, se hace la pregunta
                        if (Interact()) {
                            SubState = 4;
                        }
                        break;

                    // Se pregunta al usuario si desea guardar en esta ubicación
                    case 4:
                        SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);

                        // The callback fires later. SubState is raised to 5 right after this call,
                        // so the window opens only once. Success and error both show their message
                        // and step 5 to 6, while cancel resets to None with SubState 0.
                        ShowSaveWindow(Globals.Scenes.Island_A, (SaveResult) => {
                            switch (SaveResult) {
                                case SaveResults.SaveCanceled:
                                    RoomState = RoomStates.None;
                                    SubState = 0;

                                    ShowImage(SymbolBGImage, false);
                                    break;

                                case SaveResults.SaveSuccess:
                                    SetLocalizedInteractionText("g_correcto");
                                    SubState++;
                                    break;

                                case SaveResults.SaveError:
                                    SetLocalizedInteractionText("g_error");
                                    SubState++;
                                    break;
                            }
                        });
                        SubState++;
                        break;

                    // Espera del resultado del guardado
                    case 5:
                        break;

                    // El último mensaje, al interactuar, se termina el estado
                    case 6:
                        // Setting SubState back to 0 on exit lets the next Symbol visit start from
                        // the default case again.
                        if (Interact()) {
                            RoomState = RoomStates.None;
                            SubState = 0;
                            ShowImage(SymbolBGImage, false);
                        }
                        break;
                }
                break;

            case RoomStates.Portal:
                // The values are checked on every call while in Portal, so the choice is reachable
                // only while the computers hold correct values. Otherwise island_a_3 is shown and
                // SubState is left unchanged.
                if (GameManager.Instance.GameState.CheckIslandComputerValues()) {
                    switch (SubState) {
                        // Espera de la respuesta
                        case 1:
                            break;

                        // Se va a la siguiente escena
                        case 2:
                            LoadScene(Globals.Scenes.Entrance2_A, TransitionType.DoorLight, new Vector2(0.5f, 0.75f));
                            break;

                        // Espera a que la siguiente escena comience
                        case 3:
                            break;

                        // Cuadro de selección de continuar
                        default:
                            SetLocalizedInteractionText("island_a_4");
                            ShowImage(PortalBGImage, true);

                            // The question opens only after Interact(), and SubState 1 then waits.
                            // Answering no (index 0) hides the portal image and resets to None
                            // with SubState 0, while yes (index 1) sets 2.
                            if (Interact()) {
                                SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);

                                ShowQuestionWindow(GetText("island_a_5"), new string[] {
                                    GetText("no"),
                                    GetText("yes")
                                }, 0f, (optionIndex) => {
                                            switch (optionIndex) {
                                                case 0:
                                                    ShowImage(PortalBGImage, false);
                                                    SubState = 0;
                                                    RoomState = RoomStates.None;
                                                    break;

                                                case 1:
                                                    SubState = 2;
                                                    break;
                                            }
                                        });

                                SubState = 1;
                            }
                            break;
                    }
                }
                else {
                    SetLocalizedInteractionText("island_a_3");

                    if (Interact()) {
                        RoomState = RoomStates.None;
                    }
                }
                break;
        }
    }
}
