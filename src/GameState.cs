using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Progress of one playthrough: the item and event flags the rooms read and write, the puzzles'
/// values and the play time. It reads and writes itself in the save file's game state block.
/// </summary>
public class GameState
{
    /// <summary>
    /// Number of bars on each island computer's screen (IslandComputer_A_Room.ScreenBars must have
    /// this many).
    /// </summary>
    private const int ISLAND_COMPUTER_BARS = 5;

    /// <summary>
    /// Multipliers shown on the island computers' screens (x3.0 left, x2.0 right): a bar pair is
    /// right when both give the same output.
    /// </summary>
    private const int ISLAND_COMPUTER_LEFT_MULTIPLIER = 3;
    private const int ISLAND_COMPUTER_RIGHT_MULTIPLIER = 2;

    /// <summary>
    /// Water heater values in degrees Celsius: the setting of a new game and the one the bathroom
    /// sink needs for the adhesive solution. Both lie in the heater's 20..80 range.
    /// </summary>
    private const byte DEFAULT_SELECTED_TEMPERATURE = 40;
    private const byte CORRECT_TEMPERATURE = 70;

    /// <summary>
    /// Range, in seconds, of the random wait before each dark house noise.
    /// </summary>
    private const float DARK_HOUSE_NOISE_MIN_INTERVAL = 6.0f;
    private const float DARK_HOUSE_NOISE_MAX_INTERVAL = 18.0f;

    // Item and event flags. 0 is the new game value; the rooms give each flag its own meaning
    // (1 usually got or done, 2 or more used or a later step).
    public byte AlarmClock;
    public byte AlternateTVVideo;
    public byte Battery1;
    public byte Battery2;
    public byte Beaker;
    /// <summary>
    /// Contents of the beaker, see <see cref="Globals.BeakerContentsStates"/>.
    /// </summary>
    public byte BeakerContents;
    public byte Bedroom1Key;
    public byte Bedroom1Scare;
    public byte Bedroom2DrawersKey;
    public byte Bedroom2LightOn;
    public byte CapsulesSeen;
    public byte ClockExamined;
    public byte Document;
    public byte DrawerSwitch;
    /// <summary>
    /// Island computer being used: 0 left, 1 right.
    /// </summary>
    public byte IslandComputerIndex;
    public byte IslandSeen;
    public byte Level;
    public byte Lighter;
    public byte Lockpick;
    public byte MasterKey;
    public byte Medal;
    public byte MedalPiece1;
    public byte MedalPiece2;
    public byte NotADream;
    public byte Note;
    public byte OfficeKey;
    public byte Organ;
    public byte Plank;
    public byte Pliers;
    public byte SinkSwitch;
    public byte Speaker;
    public byte Sweater;
    public byte TV;
    public byte TestTube;
    public byte WaterValveKey;

    /// <summary>
    /// True once the player has saved this playthrough; the main menu offers to continue only then.
    /// </summary>
    public bool IsThereGameState;
    /// <summary>
    /// Scene where the game was saved, where continuing starts.
    /// </summary>
    public Globals.Scenes SaveRoom;
    public bool ExitToLivingRoom2A;

    /// <summary>
    /// Water heater setting (degrees Celsius, 20..80).
    /// </summary>
    public byte SelectedTemperature;
    /// <summary>
    /// Temperature of the water at the taps; it takes the heater setting each time the laundry room
    /// is entered.
    /// </summary>
    public float CurrentTemperature;
    /// <summary>
    /// Temperature the bathroom sink's water must have to make the adhesive solution.
    /// </summary>
    public float CorrectTemperature;

    /// <summary>
    /// Bar values of the left and right island computers (0..1000, steps of 125).
    /// </summary>
    public ushort[] IslandComputerLeftValues;
    public ushort[] IslandComputerRightValues;

    /// <summary>
    /// Number of this playthrough, 1 for the first one.
    /// </summary>
    public uint CurrentPlaythrough;

    /// <summary>
    /// Play time of this playthrough; it runs from the start of play until an ending, and not
    /// while the timers are disabled (pause).
    /// </summary>
    public SecureTimeSpan GameTimer;

    /// <summary>
    /// Whether GameTimer is counting. Not saved: play starts it again.
    /// </summary>
    private bool IsGameTimerRunning;

    /// <summary>
    /// Seconds left before each of the two dark house noises plays. Not saved: every dark house
    /// room starts them again.
    /// </summary>
    private float[] DarkHouseNoiseTimers = new float[2];

    //=========================================================================

    public GameState(uint Playthrough)
    {
        CurrentPlaythrough = Playthrough;

        // Every flag starts at 0 (C# default); the rest gets its new game values here.
        IsThereGameState = false;
        SaveRoom = Globals.Scenes.Intro;
        ExitToLivingRoom2A = false;

        SelectedTemperature = DEFAULT_SELECTED_TEMPERATURE;
        CurrentTemperature = SelectedTemperature;
        CorrectTemperature = CORRECT_TEMPERATURE;

        IslandComputerLeftValues = new ushort[ISLAND_COMPUTER_BARS];
        IslandComputerRightValues = new ushort[ISLAND_COMPUTER_BARS];

        GameTimer = new SecureTimeSpan();
        IsGameTimerRunning = false;
    }

    //=========================================================================

    #region Game Timer
    /// <summary>
    /// Starts counting play time (start of play, new or continued).
    /// </summary>
    public void StartGameTimers()
    {
        IsGameTimerRunning = true;
    }

    /// <summary>
    /// Stops counting play time (an ending or back to the menu); the value is kept.
    /// </summary>
    public void StopGameTimers()
    {
        IsGameTimerRunning = false;
    }

    /// <summary>
    /// Adds a frame's time to the game timer while it runs. The caller skips it while the timers
    /// are disabled.
    /// </summary>
    public void ProcessGameTimers(float DeltaTime)
    {
        if (IsGameTimerRunning == false)
        {
            return;
        }

        GameTimer.Value = GameTimer.Value + TimeSpan.FromTicks((long)(DeltaTime * TimeSpan.TicksPerSecond));
    }
    #endregion

    #region Water Temperature
    /// <summary>
    /// The water in the pipes takes the heater setting (called each time the laundry room is
    /// entered).
    /// </summary>
    public void InitializeWaterTemperature()
    {
        CurrentTemperature = SelectedTemperature;
    }
    #endregion

    #region Dark House Noises
    /// <summary>
    /// Gives each noise a new random wait (called when a dark house room is entered).
    /// </summary>
    public void InitializeDarkHouseNoiseTimers()
    {
        for (int i = 0; i < DarkHouseNoiseTimers.Length; i++)
        {
            DarkHouseNoiseTimers[i] = Random.Range(DARK_HOUSE_NOISE_MIN_INTERVAL, DARK_HOUSE_NOISE_MAX_INTERVAL);
        }
    }

    /// <summary>
    /// Plays the noises at normal pitch, see the overload with pitch.
    /// </summary>
    public void ProcessDarkHouseNoiseTimers(AudioClip Noise1AudioClip, AudioClip Noise2AudioClip)
    {
        ProcessDarkHouseNoiseTimers(Noise1AudioClip, Noise2AudioClip, 1.0f);
    }

    /// <summary>
    /// Counts down the noises' waits (called every frame the room runs, so it stops while paused);
    /// when a wait ends its noise plays once from a random side at Pitch (negative: backwards), and
    /// a new random wait starts.
    /// </summary>
    public void ProcessDarkHouseNoiseTimers(AudioClip Noise1AudioClip, AudioClip Noise2AudioClip, float Pitch)
    {
        for (int i = 0; i < DarkHouseNoiseTimers.Length; i++)
        {
            DarkHouseNoiseTimers[i] -= Time.deltaTime;

            if (DarkHouseNoiseTimers[i] > 0)
            {
                continue;
            }

            DarkHouseNoiseTimers[i] = Random.Range(DARK_HOUSE_NOISE_MIN_INTERVAL, DARK_HOUSE_NOISE_MAX_INTERVAL);

            AudioClip Noise = (i == 0 ? Noise1AudioClip : Noise2AudioClip);

            if (Noise == null)
            {
                continue;
            }

            SoundManager.Instance.PlaySound(Noise, Pitch, Random.Range(-1.0f, 1.0f));
        }
    }
    #endregion

    #region Island Computers
    /// <summary>
    /// True when both island computers hold the right values: on every bar the left value times 3
    /// equals the right value times 2 (the x3.0 and x2.0 labels), and no bar is empty. With steps
    /// of 125 that leaves the pairs 250/375 and 500/750.
    /// </summary>
    public bool CheckIslandComputerValues()
    {
        for (int i = 0; i < ISLAND_COMPUTER_BARS; i++)
        {
            int Left = IslandComputerLeftValues[i];
            int Right = IslandComputerRightValues[i];

            if (Left == 0 || Left * ISLAND_COMPUTER_LEFT_MULTIPLIER != Right * ISLAND_COMPUTER_RIGHT_MULTIPLIER)
            {
                return false;
            }
        }

        return true;
    }
    #endregion

    #region Save Data
    /// <summary>
    /// Reads the saved members from the game state block that starts at Offset (the layout of
    /// Write).
    /// </summary>
    public void Read(byte[] Bytes, int Offset)
    {
        IsThereGameState = Bytes[Offset++] != 0;
        SaveRoom = (Globals.Scenes)Bytes[Offset++];
        ExitToLivingRoom2A = Bytes[Offset++] != 0;
        SelectedTemperature = Bytes[Offset++];

        AlarmClock = Bytes[Offset++];
        AlternateTVVideo = Bytes[Offset++];
        Battery1 = Bytes[Offset++];
        Battery2 = Bytes[Offset++];
        Beaker = Bytes[Offset++];
        BeakerContents = Bytes[Offset++];
        Bedroom1Key = Bytes[Offset++];
        Bedroom1Scare = Bytes[Offset++];
        Bedroom2DrawersKey = Bytes[Offset++];
        Bedroom2LightOn = Bytes[Offset++];
        CapsulesSeen = Bytes[Offset++];
        ClockExamined = Bytes[Offset++];
        Document = Bytes[Offset++];
        DrawerSwitch = Bytes[Offset++];
        IslandComputerIndex = Bytes[Offset++];
        IslandSeen = Bytes[Offset++];
        Level = Bytes[Offset++];
        Lighter = Bytes[Offset++];
        Lockpick = Bytes[Offset++];
        MasterKey = Bytes[Offset++];
        Medal = Bytes[Offset++];
        MedalPiece1 = Bytes[Offset++];
        MedalPiece2 = Bytes[Offset++];
        NotADream = Bytes[Offset++];
        Note = Bytes[Offset++];
        OfficeKey = Bytes[Offset++];
        Organ = Bytes[Offset++];
        Plank = Bytes[Offset++];
        Pliers = Bytes[Offset++];
        SinkSwitch = Bytes[Offset++];
        Speaker = Bytes[Offset++];
        Sweater = Bytes[Offset++];
        TV = Bytes[Offset++];
        TestTube = Bytes[Offset++];
        WaterValveKey = Bytes[Offset++];

        CurrentTemperature = BitConverter.ToSingle(Bytes, Offset);
        Offset += 4;
        CorrectTemperature = BitConverter.ToSingle(Bytes, Offset);
        Offset += 4;

        for (int i = 0; i < ISLAND_COMPUTER_BARS; i++)
        {
            IslandComputerLeftValues[i] = BitConverter.ToUInt16(Bytes, Offset);
            Offset += 2;
        }

        for (int i = 0; i < ISLAND_COMPUTER_BARS; i++)
        {
            IslandComputerRightValues[i] = BitConverter.ToUInt16(Bytes, Offset);
            Offset += 2;
        }

        CurrentPlaythrough = BitConverter.ToUInt32(Bytes, Offset);
        Offset += 4;

        // A fresh timer, so a tampered flag of the replaced value does not carry over.
        GameTimer = new SecureTimeSpan();
        GameTimer.Value = TimeSpan.FromTicks(BitConverter.ToInt64(Bytes, Offset));
        Offset += 8;

        IsGameTimerRunning = false;
    }

    /// <summary>
    /// Writes the saved members into the game state block that starts at Offset: 4 bytes of save
    /// info, 35 flags, the two temperatures (float), the island values (5 + 5 ushort), the
    /// playthrough (uint) and the game timer's ticks (long): 79 of the block's 96 bytes, numbers in
    /// the machine's byte order.
    /// </summary>
    public void Write(byte[] Bytes, int Offset)
    {
        Bytes[Offset++] = (byte)(IsThereGameState ? 1 : 0);
        Bytes[Offset++] = (byte)SaveRoom;
        Bytes[Offset++] = (byte)(ExitToLivingRoom2A ? 1 : 0);
        Bytes[Offset++] = SelectedTemperature;

        Bytes[Offset++] = AlarmClock;
        Bytes[Offset++] = AlternateTVVideo;
        Bytes[Offset++] = Battery1;
        Bytes[Offset++] = Battery2;
        Bytes[Offset++] = Beaker;
        Bytes[Offset++] = BeakerContents;
        Bytes[Offset++] = Bedroom1Key;
        Bytes[Offset++] = Bedroom1Scare;
        Bytes[Offset++] = Bedroom2DrawersKey;
        Bytes[Offset++] = Bedroom2LightOn;
        Bytes[Offset++] = CapsulesSeen;
        Bytes[Offset++] = ClockExamined;
        Bytes[Offset++] = Document;
        Bytes[Offset++] = DrawerSwitch;
        Bytes[Offset++] = IslandComputerIndex;
        Bytes[Offset++] = IslandSeen;
        Bytes[Offset++] = Level;
        Bytes[Offset++] = Lighter;
        Bytes[Offset++] = Lockpick;
        Bytes[Offset++] = MasterKey;
        Bytes[Offset++] = Medal;
        Bytes[Offset++] = MedalPiece1;
        Bytes[Offset++] = MedalPiece2;
        Bytes[Offset++] = NotADream;
        Bytes[Offset++] = Note;
        Bytes[Offset++] = OfficeKey;
        Bytes[Offset++] = Organ;
        Bytes[Offset++] = Plank;
        Bytes[Offset++] = Pliers;
        Bytes[Offset++] = SinkSwitch;
        Bytes[Offset++] = Speaker;
        Bytes[Offset++] = Sweater;
        Bytes[Offset++] = TV;
        Bytes[Offset++] = TestTube;
        Bytes[Offset++] = WaterValveKey;

        Offset = WriteBytes(BitConverter.GetBytes(CurrentTemperature), Bytes, Offset);
        Offset = WriteBytes(BitConverter.GetBytes(CorrectTemperature), Bytes, Offset);

        for (int i = 0; i < ISLAND_COMPUTER_BARS; i++)
        {
            Offset = WriteBytes(BitConverter.GetBytes(IslandComputerLeftValues[i]), Bytes, Offset);
        }

        for (int i = 0; i < ISLAND_COMPUTER_BARS; i++)
        {
            Offset = WriteBytes(BitConverter.GetBytes(IslandComputerRightValues[i]), Bytes, Offset);
        }

        Offset = WriteBytes(BitConverter.GetBytes(CurrentPlaythrough), Bytes, Offset);
        WriteBytes(BitConverter.GetBytes(GameTimer.Value.Ticks), Bytes, Offset);
    }

    /// <summary>
    /// Copies Value into Bytes at Offset and returns the offset after it.
    /// </summary>
    private static int WriteBytes(byte[] Value, byte[] Bytes, int Offset)
    {
        Buffer.BlockCopy(Value, 0, Bytes, Offset, Value.Length);
        return Offset + Value.Length;
    }
    #endregion
}
