/*
 * Runs the closing dialogue and the choice between two endings, advancing SubState by one on each
 * Interact(). EnterRoom stops any music and hides the inventory. SubState 1 starts
 * EndingAudioClip, cases 2 to 31 show lines final_02 to final_31 while swapping three backgrounds,
 * and case 32 asks the final question. Its callback sends SubState to 100 for Ending1 or to 200
 * for Ending2. These are two parallel chains that each return to the first background, play a
 * video, show closing lines and call FinishGame with the matching ending. SubState values with no
 * case (33, 104 and 204) are idle waits for a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class FinalChamber_A_Room : Room {
    [Header("Backgrounds")]
    [SerializeField] private Image FinalChamber1BGImage;
    [SerializeField] private Image FinalChamber2BGImage;
    [SerializeField] private Image FinalChamber3BGImage;

    [Header("Audio clips")]
    [SerializeField] private AudioClip EndingAudioClip;

    [Header("Video clips")]
    [SerializeField] private VideoClip Ending1VideoClip;
    [SerializeField] private VideoClip Ending2VideoClip;

    /// <summary>
    /// Lines alternate between these two colours, and a case that sets no colour keeps the colour
    /// left by the previous case.
    /// </summary>
    private readonly Color NormalTextColor = Color.white;
    private readonly Color AlternateTextColor = Color.yellow;

    /// <summary>
    /// Inicializa la habitación (derivado de <see cref="Room"/>)
    /// </summary>
    protected override void EnterRoom() {
        base.EnterRoom();

        // Stopping the music on entry makes EndingAudioClip, started at SubState 1, the first
        // music heard in this room.
        SoundManager.Instance.StopMusic();
        UIManager.Instance.InventoryManager.ForceHide();
    }

    /// <summary>
    /// Procesa la lógica de estados internos de la habitación (derivado de
    /// <see cref="Room"/>)
    /// </summary>
    protected override void ProcessRoomStates() {
        base.ProcessRoomStates();

        switch (SubState) {
            case 0:
                // The colour is set from the first line onward, because later cases that skip
                // SetInteractionTextColor rely on the colour left by the case before them.
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_01");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 1:
                // Case 1 starts the music and advances in the same call without waiting for
                // Interact(), so PlayMusic runs once before final_02 appears.
                SoundManager.Instance.PlayMusic(EndingAudioClip);
                SubState++;
                break;

            case 2:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_02");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 3:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_03");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 4:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_04");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 5:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_05");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 6:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_06");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 7:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_07");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 8:
                // At SubState 8 FinalChamber1BGImage is hidden and FinalChamber2BGImage is shown,
                // before the colour and text for final_08 are set.
                ShowImage(FinalChamber1BGImage, false);
                ShowImage(FinalChamber2BGImage, true);

                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_08");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 9:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_09");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 10:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_10");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 11:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_11");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 12:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_12");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 13:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_13");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 14:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_14");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 15:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_15");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 16:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_16");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 17:
                // There is no colour call here, so final_17 stays in AlternateTextColor as set by
                // case 16.
                SetLocalizedInteractionText("final_17");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 18:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_18");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 19:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_19");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 20:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_20");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 21:
                // This is the second background swap, from FinalChamber2BGImage to
                // FinalChamber3BGImage. That image stays up until an ending chain hides it at
                // SubState 100 or 200.
                ShowImage(FinalChamber2BGImage, false);
                ShowImage(FinalChamber3BGImage, true);

                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_21");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 22:
                // final_22 and final_23 keep the AlternateTextColor set by case 21.
                SetLocalizedInteractionText("final_22");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 23:
                SetLocalizedInteractionText("final_23");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 24:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_24");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 25:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_25");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 26:
                // final_26 keeps the AlternateTextColor set by case 25.
                SetLocalizedInteractionText("final_26");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 27:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_27");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 28:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_28");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 29:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_29");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 30:
                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_30");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 31:
                SetInteractionTextColor(NormalTextColor);
                SetLocalizedInteractionText("final_31");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 32:
                // Clears the interaction text before the question window opens, so only the window
                // carries the prompt.
                SetInteractionText(string.Empty, CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);

                // defaultFocusedOption is 1, the index of final_32b, and selecting that option
                // leads to Ending2.
                ShowQuestionWindow(GetText("final_32"), new string[] {
                    GetText("final_32a"),
                    GetText("final_32b")
                }, defaultFocusedOption: 1, onOptionSelected: (SelectedOptionIndex) => {
                                // Both answers hide the inventory and stop the ending music before
                                // jumping. The target is the first case of the chosen ending: 100
                                // for index 0 and 200 for index 1.
                                UIManager.Instance.InventoryManager.ForceHide();
                                switch (SelectedOptionIndex) {
                                    case 0:
                                        SoundManager.Instance.StopMusic();
                                        SubState = 100;
                                        break;

                                    case 1:
                                        SoundManager.Instance.StopMusic();
                                        SubState = 200;
                                        break;
                                }
                            });
                // SubState moves to 33, which has no case, so the window opens only once and
                // nothing runs until the callback replaces 33 with 100 or 200.
                SubState++;
                break;

            #region Ending1

            case 100:
                // Each ending starts by bringing back the first background and showing final_33,
                // the one line both chains share.
                ShowImage(FinalChamber3BGImage, false);
                ShowImage(FinalChamber1BGImage, true);

                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_33");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 101:
                SetInteractionTextColor(NormalTextColor);
                // Ending1 continues with final_38 to final_42. From here the colour stays
                // NormalTextColor to the end of this chain.
                SetLocalizedInteractionText("final_38");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 102:
                SetLocalizedInteractionText("final_39");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 103:
                // The increment after this call moves SubState from 103 to 104, which has no case,
                // so the video starts once and the room waits. The callback then hides
                // FinalChamber1BGImage and steps 104 to 105.
                PlayVideo(Ending1VideoClip, true, true, () => {
                    ShowImage(FinalChamber1BGImage, false);
                    SubState++;
                });
                SubState++;
                break;

            case 105:
                SetLocalizedInteractionText("final_40");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 106:
                SetLocalizedInteractionText("final_41");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 107:
                SetLocalizedInteractionText("final_42");

                if (Interact()) {
                    // FinishGame receives Endings.Ending1, and SubState stays at 107.
                    FinishGame(Endings.Ending1);
                }
                break;

            #endregion

            #region Ending2

            case 200:
                ShowImage(FinalChamber3BGImage, false);
                ShowImage(FinalChamber1BGImage, true);

                SetInteractionTextColor(AlternateTextColor);
                SetLocalizedInteractionText("final_33");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 201:
                SetInteractionTextColor(NormalTextColor);
                // Ending2 follows the same pattern as Ending1, but with lines final_34 to
                // final_37, Ending2VideoClip, one line fewer after the video, and Endings.Ending2.
                SetLocalizedInteractionText("final_34");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 202:
                SetLocalizedInteractionText("final_35");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 203:
                // This is the same wait as case 103: 204 has no case, and the video callback moves
                // SubState on to 205.
                PlayVideo(Ending2VideoClip, true, true, () => {
                    ShowImage(FinalChamber1BGImage, false);
                    SubState++;
                });
                SubState++;
                break;

            case 205:
                SetLocalizedInteractionText("final_36");

                if (Interact()) {
                    SubState++;
                }
                break;

            case 206:
                SetLocalizedInteractionText("final_37");

                if (Interact()) {
                    FinishGame(Endings.Ending2);
                }
                break;

                #endregion
        }
    }
}
