using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar puzzle. Selection wraps around the bars; each bar moves in steps of 125 between 0 and 1000,
/// so there are 9 positions.
/// </summary>
public class IslandComputer_A_Room : Room {
    private enum RoomStates {
        None,
        Symbol,
        ComputerLeft,
        ComputerRight,
        Portal
    }

    [Header("Colliders")]
    [SerializeField] private InteractableObject IslandAIO;
    [SerializeField] private InteractableObject LeftIO;
    [SerializeField] private InteractableObject UpIO;
    [SerializeField] private InteractableObject RightIO;
    [SerializeField] private InteractableObject DownIO;

    [Header("Audio clips")]
    [SerializeField] private AudioClip BeepAudioClip;
    [SerializeField] private AudioClip PortalAudioClip;

    [Header("Screen")]
    [SerializeField] private Image[] ScreenBars;
    [SerializeField] private Text MultiplierValueText;

    private RoomStates RoomState;
    private Color DefaultBarColor;

    private int CurrentSelectionIndex;

    /// <summary>
    /// Returns the live array from GameState, so changes made here are written straight into the
    /// saved state for the chosen computer.
    /// </summary>
    public ushort[] Values {
        get => GameManager.Instance.GameState.IslandComputerIndex == 0 ? GameManager.Instance.GameState.IslandComputerLeftValues : GameManager.Instance.GameState.IslandComputerRightValues;
    }

    /// <summary>
    /// Inicializa el escenario (derivado de <see cref="Room"/>)
    /// </summary>
    protected override void EnterRoom() {
        base.EnterRoom();

        UpdateBarsValues();
        // Only a label for the two computers; the check itself is in GameState.
        MultiplierValueText.text = GameManager.Instance.GameState.IslandComputerIndex == 0 ? "x3.0" : "x2.0";

        // Read before the first highlight so the pulse scales the original colour rather than an
        // already tinted one.
        DefaultBarColor = ScreenBars[0].color;
        CurrentSelectionIndex = 0;
    }

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        ProcessSelectedBar();
        SetLocalizedDescriptionText("island_a_6");

        if (CheckInteraction(IslandAIO)) {
            LoadScene(Globals.Scenes.Island_A, TransitionType.None);
        }

        if (CheckInteraction(LeftIO)) {
            MoveLeft();
        }

        if (CheckInteraction(UpIO)) {
            MoveUp();
        }

        if (CheckInteraction(RightIO)) {
            MoveRight();
        }

        if (CheckInteraction(DownIO)) {
            MoveDown();
        }
    }

    /// <summary>
    /// Hace que la barra seleccionada se resalte
    /// </summary>
    private void ProcessSelectedBar() {
        for (int i = 0; i < ScreenBars.Length; i++) {
            if (i == CurrentSelectionIndex) {
                // The sine is mapped to 0..1, so brightness pulses between 0.75x and 1.5x the
                // default colour, about 0.8 pulses per second.
                ScreenBars[i].color = DefaultBarColor * Mathf.Lerp(.75f, 1.5f, Mathf.Sin(Time.time * 5) * .5f + .5f);
            }
            else {
                ScreenBars[i].color = DefaultBarColor;
            }
        }
    }

    /// <summary>
    /// Mueve la selección a la derecha
    /// </summary>
    private void MoveRight() {
        CurrentSelectionIndex++;

        if (CurrentSelectionIndex >= ScreenBars.Length) {
            CurrentSelectionIndex = 0;
        }

        PlayBeepSound();
    }

    /// <summary>
    /// Mueve la selección a la izquierda
    /// </summary>
    private void MoveLeft() {
        CurrentSelectionIndex--;

        if (CurrentSelectionIndex < 0) {
            CurrentSelectionIndex = ScreenBars.Length - 1;
        }

        PlayBeepSound();
    }

    /// <summary>
    /// Mueve la barra seleccionada hacia arriba
    /// </summary>
    private void MoveUp() {
        // Limited to 1000; from 875 one step gives exactly 1000, the maximum.
        if (Values[CurrentSelectionIndex] < 1000) {
            Values[CurrentSelectionIndex] += 125;
        }

        PlayBeepSound();
        UpdateBarsValues();
        CheckValues();
    }

    /// <summary>
    /// Mueve la barra seleccionada hacia abajo
    /// </summary>
    private void MoveDown() {
        // Keeps the unsigned value from wrapping below zero, as long as values stay multiples of
        // 125.
        if (Values[CurrentSelectionIndex] > 0) {
            Values[CurrentSelectionIndex] -= 125;
        }

        PlayBeepSound();
        UpdateBarsValues();
        CheckValues();
    }

    /// <summary>
    /// Actualiza el relleno de las barras según sus valores
    /// </summary>
    private void UpdateBarsValues() {
        for (int i = 0; i < ScreenBars.Length; i++) {
            // Maps 0..1000 to a fill of 0..1, e.g. 375 gives 0.375. Assumes Values has at least as
            // many entries as ScreenBars.
            ScreenBars[i].fillAmount = Values[i] / 1000f;
        }
    }

    /// <summary>
    /// Verifica si los valores de los computadores son correctos
    /// </summary>
    private void CheckValues() {
        if (GameManager.Instance.GameState.CheckIslandComputerValues()) {
            // Pans the portal sound left for the left computer and right for the right one.
            SoundManager.Instance.PlaySound(PortalAudioClip, 1f, GameManager.Instance.GameState.IslandComputerIndex == 0 ? 0.75f : -0.75f);
        }
    }

    /// <summary>
    /// Emite un sonido de selección de elemento
    /// </summary>
    private void PlayBeepSound() {
        if (BeepAudioClip != null) {
            SoundManager.Instance.PlaySound(BeepAudioClip, 0.6f, 0f);
        }
    }
}
