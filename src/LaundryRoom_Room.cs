/*
 * Runs the laundry room as a RoomState machine whose look and texts depend on
 * GameState.IslandSeen. When it is 0, the lightning is kept off and the first set of texts and
 * heater image is used; any other value shows the alternate background, heater image and texts.
 * EnterRoom initializes the water temperature before any state runs. The water heater is the only
 * multi-step interaction: SubState moves from showing the heater, to a two-digit temperature entry
 * whose callback stores GameState.SelectedTemperature, to a summary of selected and current
 * temperatures. ByteToDigits, DigitsToByte and CelsiusToFahrenheit convert between the stored byte
 * and the input and display forms.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaundryRoom_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField]
    private Image WaterHeaterImage;

    [SerializeField]
    private Image BackgroundAImage;

    [SerializeField]
    private Image WaterHeaterAImage;

    [Header("Colliders")]
    [SerializeField]
    private InteractableObject LivingRoom2IO;

    [SerializeField]
    private InteractableObject WashingMachineIO;

    [SerializeField]
    private InteractableObject WaterHeaterIO;

    [SerializeField]
    private InteractableObject TrashCanIO;

    [SerializeField]
    private InteractableObject BucketIO;

    [Header("Misc")]
    [SerializeField]
    private BGLightningManager LightningManager;

    private enum RoomStates
    {
        None = 0,
        WashingMachine,
        WaterHeater,
        TrashCan,
        Bucket
    }

    private RoomStates RoomState;

    protected override void EnterRoom()
    {
        base.EnterRoom();

        // The water temperature is initialized on every entry, before IslandSeen decides whether
        // lightning is switched off or the alternate background is shown.
        GameManager.Instance.GameState.InitializeWaterTemperature();

        if (GameManager.Instance.GameState.IslandSeen == 0)
        {
            LightningManager.enabled = false;
        }
        else
        {
            ShowImage(BackgroundAImage);
        }
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        switch (RoomState)
        {
            case RoomStates.None:
                if (GameManager.Instance.GameState.IslandSeen == 0)
                    SetLocalizedDescriptionText("laundry_room_1");
                else
                    SetLocalizedDescriptionText("laundry_room_7");

                if (CheckInteraction(LivingRoom2IO))
                {
                    // MasterKey >= 1 sends the door to the LivingRoom2_D variant instead of
                    // LivingRoom2.
                    LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.LivingRoom2_D : Globals.Scenes.LivingRoom2, TransitionType.Door);
                }

                if (CheckInteraction(WashingMachineIO))
                {
                    RoomState = RoomStates.WashingMachine;
                }

                if (CheckInteraction(WaterHeaterIO))
                {
                    RoomState = RoomStates.WaterHeater;
                }

                if (CheckInteraction(TrashCanIO))
                {
                    RoomState = RoomStates.TrashCan;
                }

                if (CheckInteraction(BucketIO))
                {
                    RoomState = RoomStates.Bucket;
                }
                break;

            case RoomStates.WashingMachine:
                SetLocalizedInteractionText("laundry_room_2");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.WaterHeater:
                switch (SubState)
                {
                    // default covers SubState 0 and any value other than 1 or 2. It shows the
                    // heater image matching IslandSeen and advances SubState to 1 when Interact()
                    // returns true.
                    default: // Init
                        if (GameManager.Instance.GameState.IslandSeen == 0)
                            ShowImage(WaterHeaterImage);
                        else
                            ShowImage(WaterHeaterAImage);

                        SetLocalizedInteractionText("laundry_room_3");

                        if (Interact())
                        {
                            SubState++;
                        }
                        break;

                    case 1: // Opened
                        // The same line is kept with a cursor mode passed to the base class.
                        // ShowNumericInput is given a single two-digit code, and the current
                        // SelectedTemperature is split into digits as the starting value.
                        SetLocalizedInteractionText("laundry_room_3", CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, false);
                        ShowNumericInput(
                            NumericInputManager.InputModes.Temperature,
                            new NumericInputManager.CodeInfo[]
                            {
                                new NumericInputManager.CodeInfo(new sbyte[2], false)
                            },
                            2,
                            ByteToDigits(GameManager.Instance.GameState.SelectedTemperature),
                            (int CorrectCodeIndex, sbyte[] EnteredCode) =>
                            {
                                // The entered digits replace SelectedTemperature, e.g. {3, 8}
                                // stores 38, and SubState moves to 2 for the summary.
                                GameManager.Instance.GameState.SelectedTemperature = DigitsToByte(EnteredCode);
                                SubState++;
                            });
                        break;

                    case 2: // End
                        // laundry_room_4 receives four arguments: selected Celsius, selected
                        // Fahrenheit, current Celsius cast to byte, and current Fahrenheit
                        // computed from the uncast value. For example, a selected 38 shows as 100
                        // in Fahrenheit.
                        SetInteractionText(
                            string.Format(GetText("laundry_room_4"),
                            GameManager.Instance.GameState.SelectedTemperature,
                            CelsiusToFahrenheit(GameManager.Instance.GameState.SelectedTemperature),
                            (byte)GameManager.Instance.GameState.CurrentTemperature,
                            CelsiusToFahrenheit(GameManager.Instance.GameState.CurrentTemperature)));

                        if (Interact())
                        {
                            // The image hidden here must be the same variant the default step
                            // showed, so the IslandSeen test is repeated before SubState and
                            // RoomState are reset.
                            if (GameManager.Instance.GameState.IslandSeen == 0)
                                ShowImage(WaterHeaterImage, false);
                            else
                                ShowImage(WaterHeaterAImage, false);

                            SubState = 0;
                            RoomState = RoomStates.None;
                        }
                        break;

                }
                break;

            case RoomStates.TrashCan:
                // The trash can line also switches on IslandSeen, like the description and the
                // heater image.
                if (GameManager.Instance.GameState.IslandSeen == 0)
                    SetLocalizedInteractionText("laundry_room_5");
                else
                    SetLocalizedInteractionText("laundry_room_8");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;

            case RoomStates.Bucket:
                SetLocalizedInteractionText("laundry_room_6");

                if (Interact())
                {
                    RoomState = RoomStates.None;
                }
                break;
        }
    }

    /// <summary>
    /// Splits a value into tens and units, e.g. 38 gives {3, 8}. Only values 0–99 give two single
    /// digits; 123 gives {12, 3}.
    /// </summary>
    private sbyte[] ByteToDigits(byte Value)
    {
        sbyte[] Digits = new sbyte[2];

        Digits[0] = (sbyte)(Value / 10);
        Digits[1] = (sbyte)(Value % 10);

        return Digits;
    }

    private byte DigitsToByte(sbyte[] Digits)
    {
        // Inverse of ByteToDigits: {3, 8} gives 3 * 10 + 8 = 38.
        return (byte)((Digits[0] * 10) + Digits[1]);
    }

    private byte CelsiusToFahrenheit(float Value)
    {
        // Computes F = C × 1.8 + 32 rounded to the nearest integer, e.g. 38 gives 100.4, which
        // rounds to 100, and 40 gives 104.
        return (byte)Mathf.RoundToInt((Value * 1.8f) + 32);
    }
}
