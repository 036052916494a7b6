/*
 * Plays the alternate-dimension and ending rooms through the command strings that Run takes
 * ("click" on a named hotspot, "key" with a key name, "wait" with seconds) and checks the outcome
 * through Shown texts, the State fields, SceneName, the Game data and the output Lines. Most tests
 * write the State fields a room reads before Open, and in Bathroom_A Open alone already moves
 * Plank from 1 to 2. The private helpers turn clicks, Returns, digit windows and option choices
 * into those command sequences, each with a short wait. Save-file and leaderboard checks read back
 * what a played ending or a saved room leaves behind.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The alternate dimension and endings rooms: each room driven through its hotspots and keys
/// as the host does, then the rules and branches these rooms rest on.
/// </summary>
public class AlternateRoomTests : GameTest
{
    /// <summary>Clicks Name, then presses Return once per Returns (each after a short wait).</summary>
    private void Click(string Name, int Returns = 0)
    {
        // The click always gets its 0.1 s wait; each Return then comes from Enter, e.g.
        // Click("ClocksIO", 1) runs click, wait 0.1, key Return, wait 0.1.
        Run("click " + Name, "wait 0.1");
        Enter(Returns);
    }

    private void Enter(int Returns = 1)
    {
        // Zero or fewer presses send nothing; the FinalBasement tests pass 31 to step through its
        // opening texts one Return at a time.
        for (int i = 0; i < Returns; i++)
            Run("key Return", "wait 0.1");
    }

    /// <summary>Numeric window: for each digit, Steps[i] presses up (down when negative), then the next digit.</summary>
    private void Digits(params int[] Steps)
    {
        // The 0.3 s waits before and after bracket the arrow presses, which themselves carry no
        // waits.
        Run("wait 0.3");
        for (int i = 0; i < Steps.Length; i++)
        {
            // The sign picks the arrow and the size the count: Digits(-1, 2, 3, 5) sends one
            // DownArrow, then two, three and five UpArrows, moving one digit right between them,
            // which the test reads as 12:00 becoming 04:35.
            for (int n = 0; n < Math.Abs(Steps[i]); n++)
                Run(Steps[i] > 0 ? "key UpArrow" : "key DownArrow");
            // No RightArrow after the last digit, so the cursor stays on it.
            if (i < Steps.Length - 1)
                Run("key RightArrow");
        }
        Run("wait 0.3");
    }

    private void Answer(int Option)
    {
        // The option is clicked by its object name, so Answer(1) clicks OptionsButtons[1]; the
        // waits let the question appear and the choice take effect.
        Run("wait 0.3", "click OptionsButtons[" + Option + "]", "wait 0.3");
    }

    private static bool Active(Room Owner, string Name)
    {
        // Reads the room's Image field named Name and gives its object's own active flag, not
        // whether its parents are active too.
        return Field<Image>(Owner, Name).gameObject.activeSelf;
    }

    private int Count(string Text)
    {
        // Counts matching output lines, not matches: a line naming the text twice still counts
        // once; the sound tests use it to see how often a clip's name was printed.
        return Lines.Count(L => L.Contains(Text));
    }

    private static void Values(ushort[] Target, params ushort[] Source)
    {
        // Overwrites only the first Source.Length entries of Target, keeping its array; a Source
        // longer than Target makes Array.Copy throw.
        Array.Copy(Source, Target, Source.Length);
    }

    // ============================== one test a room

    [Fact]
    public void LivingRoomA_FirstClockCodeTurnsTheTvStateToTwo()
    {
        // TV is set after Open, so the clock code reads it when the code is entered rather than
        // when the room opens.
        Open("LivingRoom_A");
        State.TV = 1;
        Click("ClocksIO", 1);
        Assert.True(Shown("[salaa_2]"));
        Digits(-1, 2, 3, 5); // 12:00 -> 04:35
        Assert.True(Shown("[salaa_7]"));
        // Only the Return past salaa_7 records the code: TV goes from 1 to 2 there, and salaa_9
        // follows 0.2 s later.
        Enter();
        Assert.Equal(2, State.TV);
        Run("wait 0.2");
        Assert.True(Shown("[salaa_9]"));
    }

    [Fact]
    public void CorridorA_SpeakerRingsAndRecordsTheSpeaker()
    {
        // All four flags are set before Open; with AlarmClock already 1, the second speaker click
        // below reaches its longer text.
        State.NotADream = 1;
        State.TestTube = 2;
        State.TV = 2;
        State.AlarmClock = 1;
        Open("Corridor_A");
        Click("SpeakerIO");
        Run("wait 0.3");
        // The bell counts as rung when an output line names BellAudioClip.
        Assert.Contains(Lines, L => L.Contains("BellAudioClip"));
        Assert.True(Shown("[pasilloa_8]"));
        Enter();
        // Speaker is 1 only after the Return past pasilloa_8, and the speaker's background image
        // has closed by then.
        Assert.Equal(1, State.Speaker);
        Assert.False(Active(Find<Corridor_A_Room>(), "SpeakerBGImage"));
        Click("SpeakerIO"); // with both clues (alarm clock and speaker) it says more
        Run("wait 0.3");
        Assert.True(Shown("[pasilloa_9]"));
    }

    [Fact]
    public void BathroomA_OrganAndBloodGoIntoTheBeaker()
    {
        State.Plank = 1;
        State.Beaker = 1;
        Open("Bathroom_A");
        Assert.Equal(2, State.Plank);
        // The organ comes first: the bathtub click below then fills the beaker with blood,
        // BeakerContents 2, which the Entrance2_A tests start from.
        Click("OrganIO", 1);
        Assert.Equal(1, State.Organ);
        Assert.True(Shown("[item_organ]"));
        CloseItem();
        Click("BathtubIO", 1);
        Assert.True(Shown("[banoa_8]"));
        Assert.True(Shown("[item_beaker_blood]"));
        Assert.Equal(2, State.BeakerContents);
        CloseItem();
        // A second bathtub click, with blood already in the beaker, only gives banoa_7.
        Click("BathtubIO");
        Assert.True(Shown("[banoa_7]"));
    }

    [Fact]
    public void Entrance2A_ResinJoinsTheBloodAndTheDoorQuestionLeadsToTheBasement()
    {
        State.Beaker = 1;
        // BeakerContents 2 is what the bathtub leaves; the resin raises it to 3.
        State.BeakerContents = 2;
        // SinkSwitch 1 lets the basement door ask its question; the theory with SinkSwitch 0 shows
        // it without one.
        State.SinkSwitch = 1;
        Open("Entrance2_A");
        Click("ResinIO", 1);
        Assert.True(Shown("[item_beaker_blood_and_resin]"));
        Assert.Equal(3, State.BeakerContents);
        CloseItem();
        Click("BasementAIO", 1);
        Assert.True(Shown("[entrada2a_8]"));
        // Option 1 reaches Basement once the 1.2 s wait for the scene change has run; option 0
        // stays, as a theory below checks.
        Answer(1);
        Run("wait 1.2");
        Assert.Equal("Basement", SceneName);
    }

    [Fact]
    public void KitchenA_SinkSwitchIsTurned()
    {
        // Every Kitchen_A test here sets IslandSeen to 1 before opening the room.
        State.IslandSeen = 1;
        Open("Kitchen_A");
        Click("SinkRightIO");
        Assert.True(Shown("[cocinaa_8]"));
        // The switch sound plays while cocinaa_8 is up; SinkSwitch becomes 1 only after the
        // Return.
        Assert.Contains(Lines, L => L.Contains("SinkSwitchAudioClip"));
        Enter();
        Assert.Equal(1, State.SinkSwitch);
        // Clicking again with the switch turned gives cocinaa_10.
        Click("SinkRightIO");
        Assert.True(Shown("[cocinaa_10]"));
    }

    [Fact]
    public void Basement2A_ComputerStopsTheFansAndGivesMedalThree()
    {
        // Medal 2, the value the LivingRoom2_A kitchen door leaves, goes to 3 at the computer.
        State.Medal = 2;
        Open("Basement_A");
        Click("Basement2_AIO");
        Assert.Equal("Basement2_A", SceneName);
        Click("ComputerIO", 1);
        Assert.True(Shown("[sotano_3]"));
        // After 3 s sotano_4 shows and the fans clip is no longer playing in any sound source.
        Run("wait 3");
        Assert.True(Shown("[sotano_4]"));
        var Fans = SoundManager.Instance.FindPlayingClipInSoundAudioSources(Field<UnityEngine.AudioClip>(Find<Basement2_A_Room>(), "FansAudioClip"));
        Assert.Null(Fans);
        Enter();
        Assert.Equal(3, State.Medal);
        Run("wait 0.2");
        Assert.True(Shown("[sotano_5]"));
    }

    [Fact]
    public void BasementA_FansLoopStartsOnceAcrossVisits()
    {
        Open("Basement_A");
        Assert.True(Shown("[sotano_1]"));
        Click("Basement2_AIO");
        Click("Basement_AIO");
        Assert.Equal("Basement_A", SceneName);
        // The room is entered twice (open, then back from Basement2_A), yet FansAudioClip is
        // printed once, so returning does not start the loop again.
        Assert.Equal(1, Count("FansAudioClip"));
    }

    [Fact]
    public void IslandComputerA_BarsStepBy125WithinTheirRangeAndSelectionWraps()
    {
        Open("Island_A");
        Click("ComputerRightIO");
        Assert.Equal("IslandComputer_A", SceneName);
        var Computer = Find<IslandComputer_A_Room>();
        Assert.Equal("x2.0", Field<Text>(Computer, "MultiplierValueText").text);
        Click("DownIO");
        Click("LeftIO"); // wraps to the last bar
        // After DownIO and the wrapping LeftIO, nine Up clicks would give 9 × 125 = 1125, so the
        // 1000 asserted shows the last bar stops at its top, where its image is full (fillAmount
        // 1); the left values stay zero.
        for (int i = 0; i < 9; i++)
            Click("UpIO");
        Assert.Equal(new ushort[] { 0, 0, 0, 0, 1000 }, State.IslandComputerRightValues);
        Assert.Equal(1f, Field<Image[]>(Computer, "ScreenBars")[4].fillAmount);
        Assert.All(State.IslandComputerLeftValues, V => Assert.Equal(0, V));
    }

    [Fact]
    public void IslandA_LastRightBarOpensThePortalToEntrance2A()
    {
        // Values fills the arrays in place before Open; the last right bar starts at 250.
        Values(State.IslandComputerLeftValues, 250, 250, 500, 500, 250);
        Values(State.IslandComputerRightValues, 375, 375, 750, 750, 250);
        Open("Island_A");
        Assert.False(Active(Find<Island_A_Room>(), "IslandPortalOnBGImage"));
        Click("ComputerRightIO");
        // LeftIO wraps to the last bar and one UpIO raises it from 250 to 375, and the portal
        // sound plays at once.
        Click("LeftIO");
        Click("UpIO");
        Assert.Contains(Lines, L => L.Contains("PortalAudioClip"));
        // Back in Island_A the portal image is now active.
        Click("IslandAIO");
        Assert.True(Active(Find<Island_A_Room>(), "IslandPortalOnBGImage"));
        Click("PortalIO", 1);
        Assert.True(Shown("[island_a_5]"));
        Answer(1);
        Run("wait 1.2");
        Assert.Equal("Entrance2_A", SceneName);
    }

    [Fact]
    public void Bedroom2A_AlarmClockRingsOnceTheTvIsOnAndIsRecorded()
    {
        // With NotADream 1 and TV 1 the clock rings; the theory below shows it silent with TV 0.
        State.NotADream = 1;
        State.TV = 1;
        Open("Bedroom2_A");
        Click("AlarmClockIO");
        Assert.True(Shown("[dorm2a_9]"));
        var Alarm = Field<UnityEngine.AudioClip>(Find<Bedroom2_A_Room>(), "AlarmClockAudioClip");
        // The alarm plays while dorm2a_9 is up and stops after the Return that records AlarmClock
        // 1.
        Assert.NotNull(SoundManager.Instance.FindPlayingClipInSoundAudioSources(Alarm));
        Enter();
        Assert.Equal(1, State.AlarmClock);
        Assert.Null(SoundManager.Instance.FindPlayingClipInSoundAudioSources(Alarm));
    }

    [Fact]
    public void BasementExteriorA_PlatformQuestionYesLeadsToTheMovingPlatform()
    {
        Open("BasementExterior_A");
        Click("MovingPlatformIO", 1);
        Assert.True(Shown("[basement_exterior_5]"));
        Answer(1);
        Run("wait 1.2");
        Assert.Equal("MovingPlatform", SceneName);
    }

    [Fact]
    public void LivingRoom2A_MedalOpensTheKitchenDoor()
    {
        // Medal 1 becomes 2 at the door and ExitToLivingRoom2A is set, which the Kitchen_A door
        // theory below reads to lead back here.
        State.Medal = 1;
        Open("LivingRoom2_A");
        Click("KitchenAIO");
        Assert.True(Shown("[puerta_a_m]"));
        Enter();
        Assert.Equal(2, State.Medal);
        Assert.True(State.ExitToLivingRoom2A);
        Run("wait 1.2");
        Assert.Equal("Kitchen_A", SceneName);
    }

    [Fact]
    public void EntranceA_ExitLeadsOutOnceTheCapsulesAreSeen()
    {
        State.CapsulesSeen = 1;
        Open("Entrance_A");
        Assert.False(Active(Find<Entrance_A_Room>(), "BranchesBGImage"));
        Run("click ExitAIO"); // Intro_A is an empty scene here: no waiting in it
        Assert.Equal("Intro_A", SceneName);
    }

    [Fact]
    public void ExitA_TwoTextsThenTheFinalChamber()
    {
        Open("Exit_A_Room");
        Assert.True(Shown("[salidaa_1]"));
        // Each text takes one Return; the scene change after the second needs the 1.2 s wait.
        Enter();
        Assert.True(Shown("[salidaa_2]"));
        Enter();
        Run("wait 1.2");
        Assert.Equal("FinalBasement", SceneName);
    }

    [Fact]
    public void FinalChamberA_QuestionFocusesOptionOneWhichGivesEnding2()
    {
        Open("FinalBasement");
        // 31 Returns pass the chamber's opening texts; after 0.3 s the question final_32 is up
        // with OptionsButtons[1] already selected, so Return picks option 1.
        Enter(31);
        Run("wait 0.3");
        Assert.True(Shown("[final_32]"));
        Assert.Equal("OptionsButtons[1]", EventSystem.current.currentSelectedGameObject.name);
        Enter(3); // the focused option, then final_33 and final_34
        Assert.True(Shown("[final_34]"));
        // final_38 belongs to the option 0 branch (see FinalChamberA_OptionZeroGivesEnding1), so
        // it must not appear here.
        Assert.False(Shown("[final_38]"));
        Enter(1);
        Run("wait 0.3");
        // The video's end shows in the output once its clip length has passed; two more Returns
        // reach final_37 and the rating scene with only Ending2 counted.
        Assert.Contains(Lines, L => L.StartsWith("[video] ended Ending2VideoClip"));
        Enter(2);
        Assert.True(Shown("[final_37]"));
        Assert.Equal(1, Game.GameData.Ending2);
        Assert.Equal(0, Game.GameData.Ending1);
        Assert.Equal("FINALCALIFICACION", SceneName);
    }

    [Fact]
    public void Street_TextsAndVideoGiveEnding3()
    {
        Open("Street_Room");
        // Five Returns then 0.3 s bring the Ending3 video to its end; finals_6 follows, and two
        // more Returns lead to the rating scene with Ending3 at 1.
        Enter(5);
        Run("wait 0.3");
        Assert.Contains(Lines, L => L.StartsWith("[video] ended Ending3VideoClip"));
        Assert.True(Shown("[finals_6]"));
        Enter(2);
        Assert.True(Shown("[finals_7]"));
        Assert.Equal(1, Game.GameData.Ending3);
        Assert.Equal("FINALCALIFICACION", SceneName);
    }

    [Fact]
    public void OldSchoolExterior_WaitFadeAndLastTextGiveEnding6()
    {
        Open("OldSchool");
        // The room opens on "..." and shows its first text only after 2.2 s.
        Assert.True(Shown("..."));
        Run("wait 2.2");
        Assert.True(Shown("[oldschool_exterior_1]"));
        Enter();
        Run("wait 1.2");
        Assert.True(Shown("[oldschool_exterior_2]"));
        // The game canvas is off while the last text is shown; its Return records Ending6.
        Assert.False(Game.GameCanvas.enabled);
        Enter();
        Assert.Equal(1, Game.GameData.Ending6);
        Assert.Equal("FINALCALIFICACION", SceneName);
    }

    [Fact]
    public void OldSchoolInterior_PlaqueThenTheDoorsLeadOutside()
    {
        Open("OldSchoolInterior_Room");
        Click("TextPlaqueIO");
        // The plaque opens its background image, and the Return past its text closes it again.
        Assert.True(Active(Find<OldSchoolInterior_Room>(), "TextPlaqueBGImage"));
        Assert.True(Shown("[oldschool_interior_2]"));
        Enter();
        Assert.False(Active(Find<OldSchoolInterior_Room>(), "TextPlaqueBGImage"));
        // The doors lead to OldSchool after the 1.2 s scene-change wait.
        Click("DoorsIO");
        Run("wait 1.2");
        Assert.Equal("OldSchool", SceneName);
    }

    // ============================== rules and branches

    [Theory]
    [InlineData(0, 5)] // the right code does not count yet with TV 0
    [InlineData(1, -4)] // a wrong code (04:36) with TV 1
    public void LivingRoomA_ClocksWithoutACountingCodeLeaveTheTvState(byte TV, int LastDigitUps)
    {
        State.TV = TV;
        Open("LivingRoom_A");
        // With TV 0 the clock hotspot needs two Returns before the digit window, with TV 1 one.
        Click("ClocksIO", TV == 0 ? 2 : 1);
        // LastDigitUps 5 gives 04:35, the right code; -4 takes the last digit from 0 down to 6,
        // giving 04:36 as the row says.
        Digits(-1, 2, 3, LastDigitUps);
        Assert.False(Shown("[salaa_7]"));
        // Backspace leaves the window without a counted code and brings salaa_8; TV is left as it
        // was.
        Run("key Backspace", "wait 0.3");
        Assert.True(Shown("[salaa_8]"));
        Enter();
        Assert.Equal(TV, State.TV);
    }

    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(1, 0, false)]
    public void LivingRoomA_SecondClockCodeCountsOnlyWithAlarmClockAndSpeaker(byte AlarmClock, byte Speaker, bool Counts)
    {
        // The second code counts only with TV 2 and both AlarmClock and Speaker at 1.
        State.TV = 2;
        State.AlarmClock = AlarmClock;
        State.Speaker = Speaker;
        Open("LivingRoom_A");
        Click("ClocksIO", 1);
        Digits(-1, 5, 4, 5); // 12:00 -> 07:45
        if (!Counts)
            Run("key Backspace", "wait 0.3");
        Assert.Equal(Counts, Shown("[salaa_10]"));
        Enter();
        // A counted code turns both clues from 1 to 2; otherwise they keep their values.
        Assert.Equal(Counts ? 2 : AlarmClock, State.AlarmClock);
        Assert.Equal(Counts ? 2 : Speaker, State.Speaker);
    }

    [Theory]
    [InlineData(0, 0, 0, 0, "salaa_5", 0, 0)]
    [InlineData(1, 1, 0, 0, "salaa_6", 2, 0)]
    [InlineData(2, 2, 0, 0, "salaa_15", 2, 0)]
    [InlineData(2, 2, 2, 0, "salaa_11", 2, 1)]
    [InlineData(2, 2, 2, 1, "salaa_13", 2, 1)]
    public void LivingRoomA_AltarFollowsTheStory(byte Organ, byte TV, byte Clocks, byte MasterKey, string Text, byte OrganAfter, byte MasterKeyAfter)
    {
        State.Organ = Organ;
        State.TV = TV;
        // Both clues get the same value, so a row's Clocks 2 means AlarmClock and Speaker are both
        // 2.
        State.Speaker = State.AlarmClock = Clocks;
        State.MasterKey = MasterKey;
        Open("LivingRoom_A");
        Click("AltarIO", 1);
        // E.g. Organ 1 with TV 1 gives salaa_6 and Organ becomes 2; Organ, TV and clues at 2 give
        // salaa_11 and the master key (MasterKey 1); with the key already held it gives salaa_13.
        Assert.True(Shown("[" + Text + "]"));
        Assert.Equal(OrganAfter, State.Organ);
        Assert.Equal(MasterKeyAfter, State.MasterKey);
        // The key's item window shows only when the key is given now, not when it was already
        // held.
        Assert.Equal(MasterKeyAfter == 1 && MasterKey == 0, Shown("[item_master_key]"));
    }

    [Fact]
    public void LivingRoomA_IdleMinuteEndsInEnding4AndADialogRestartsIt()
    {
        Open("LivingRoom_A");
        // After 50 s idle, the BigPipe dialog restarts the minute: 50 s later nothing has
        // happened, though over 100 s have passed since Open, and 11 s more bring sala2a_3.
        Run("wait 50");
        Click("BigPipeIO", 1);
        Run("wait 50");
        Assert.False(Shown("[sala2a_3]"));
        Run("wait 11");
        Assert.True(Shown("[sala2a_3]"));
        Enter();
        Run("wait 1.2");
        // The Return and 1.2 s lead to sala2a_4 with the game canvas off; its Return records
        // Ending4 and opens the rating scene.
        Assert.True(Shown("[sala2a_4]"));
        Assert.False(Game.GameCanvas.enabled);
        Enter();
        Assert.Equal(1, Game.GameData.Ending4);
        Assert.Equal("FINALCALIFICACION", SceneName);
    }

    [Fact]
    public void LivingRoom2A_IdleMinuteEndsInEnding4()
    {
        Open("LivingRoom2_A");
        // With no dialog, 61 s after Open are enough.
        Run("wait 61");
        Assert.True(Shown("[sala2a_3]"));
        Enter();
        Run("wait 1.2");
        Enter();
        Assert.Equal(1, Game.GameData.Ending4);
    }

    [Theory]
    [InlineData(0, 0, "sala2a_5", "LivingRoom2_A")]
    [InlineData(2, 0, null, "Kitchen_A")]
    [InlineData(2, 1, "sala2a_6", "LivingRoom2_A")]
    public void LivingRoom2A_KitchenDoorFollowsMedalAndDrawerSwitch(byte Medal, byte DrawerSwitch, string Text, string Scene)
    {
        State.Medal = Medal;
        State.DrawerSwitch = DrawerSwitch;
        Open("LivingRoom2_A");
        // No Return when no text is expected, since the door then leads straight on.
        Click("KitchenAIO", Text == null ? 0 : 1);
        Run("wait 1.2");
        Assert.Equal(Scene, SceneName);
        // A null Text skips the text check.
        Assert.True(Text == null || Shown("[" + Text + "]"));
        // Medal never changes in these rows; only Medal 1 turns into 2 at this door (see
        // LivingRoom2A_MedalOpensTheKitchenDoor).
        Assert.Equal(Medal, State.Medal);
    }

    [Theory]
    [InlineData(0, "puerta_c", 0, "LivingRoom2_A")]
    [InlineData(1, "puerta_a_r", 2, "Corridor_DA")]
    public void LivingRoom2A_NormalDimensionDoorNeedsTheMasterKey(byte MasterKey, string Text, byte MasterKeyAfter, string Scene)
    {
        State.MasterKey = MasterKey;
        Open("LivingRoom2_A");
        Click("NormalDimensionIO", 1);
        Run("wait 1.2");
        Assert.True(Shown("[" + Text + "]"));
        // With the key, MasterKey goes from 1 to 2 and the door leads to Corridor_DA; without it
        // puerta_c shows and the room stays.
        Assert.Equal(MasterKeyAfter, State.MasterKey);
        Assert.Equal(Scene, SceneName);
    }

    [Theory]
    [InlineData(1, 0, "banoa_2", 2)]
    [InlineData(0, 1, "banoa_9", 0)]
    [InlineData(2, 1, "banoa_3", 2)]
    public void BathroomA_GreasyPipeFillsOnlyTheEmptyTestTube(byte TestTube, byte Beaker, string Text, byte TestTubeAfter)
    {
        State.NotADream = 1;
        State.TestTube = TestTube;
        State.Beaker = Beaker;
        Open("Bathroom_A");
        Click("GreasyPipeIO", 1);
        Assert.True(Shown("[" + Text + "]"));
        Assert.Equal(TestTubeAfter, State.TestTube);
        // Only TestTube 1 fills: it becomes 2 and the filled tube item shows; 0 gives banoa_9 and
        // 2 gives banoa_3, both unchanged.
        Assert.Equal(TestTube == 1, Shown("[item_test_tube_filled]"));
    }

    [Fact]
    public void BathroomA_NotADreamTextsThenBedroom2A()
    {
        Open("Bathroom_A");
        // NotADream is not set here, so after 2.2 s the two omg_wtf texts play and the second
        // Return records it and moves to Bedroom2_A.
        Run("wait 2.2");
        Assert.True(Shown("[omg_wtf_1]"));
        Enter();
        Assert.True(Shown("[omg_wtf_2]"));
        Enter();
        Assert.Equal(1, State.NotADream);
        Assert.Equal("Bedroom2_A", SceneName);
    }

    [Fact]
    public void CorridorA_TestTubeThreeCrashEndsInTestTubeFour()
    {
        State.NotADream = 1;
        State.TestTube = 3;
        Open("Corridor_A");
        // The UI canvas group starts hidden (alpha 0) and is shown again with pasilloa_1 after 5
        // s; the Return then turns TestTube 3 into 4.
        Assert.Equal(0f, UIManager.Instance.UICanvasGroup.alpha);
        Run("wait 5");
        Assert.True(Shown("[pasilloa_1]"));
        Assert.Equal(1f, UIManager.Instance.UICanvasGroup.alpha);
        Enter();
        Assert.Equal(4, State.TestTube);
        Run("wait 0.2");
        Assert.True(Shown("[pasilloa_2]"));
        Click("LivingRoom2AIO");
        Assert.Equal("LivingRoom_A", SceneName);
    }

    [Fact]
    public void CorridorA_EmptySpeakerGivesTheTestTube()
    {
        State.NotADream = 1;
        Open("Corridor_A");
        // With TestTube unset, the speaker gives the test tube and records TestTube 1.
        Click("SpeakerIO", 1);
        Assert.True(Shown("[pasilloa_4]"));
        Assert.True(Shown("[item_test_tube]"));
        Assert.Equal(1, State.TestTube);
    }

    [Theory]
    [InlineData(0, "Corridor_A")]
    [InlineData(1, "Office_A")]
    public void CorridorA_OfficeDoorOpensWithTheDrawerSwitch(byte DrawerSwitch, string Scene)
    {
        State.NotADream = 1;
        State.DrawerSwitch = DrawerSwitch;
        Open("Corridor_A");
        Click("OfficeAIO");
        Run("wait 1.2");
        // puerta_c shows exactly when DrawerSwitch is 0, and then the room stays.
        Assert.Equal(DrawerSwitch == 0, Shown("[puerta_c]"));
        Assert.Equal(Scene, SceneName);
    }

    [Fact]
    public void CorridorA_NotADreamTextsThenIntroB()
    {
        Open("Corridor_A");
        // Without NotADream the corridor plays the same omg_wtf texts as Bathroom_A but then leads
        // to Intro_B.
        Run("wait 2.2");
        Enter(2);
        Assert.True(Shown("[omg_wtf_2]"));
        Assert.Equal(1, State.NotADream);
        Run("wait 1.2");
        Assert.Equal("Intro_B", SceneName);
    }

    [Theory]
    [InlineData(false, "Kitchen")]
    [InlineData(true, "LivingRoom2_A")]
    public void KitchenA_DoorLeadsBackWhereThePlayerCameFrom(bool ExitToLivingRoom2A, string Scene)
    {
        State.IslandSeen = 1;
        // ExitToLivingRoom2A is set by the LivingRoom2_A medal door; false leads to Kitchen, true
        // back to LivingRoom2_A.
        State.ExitToLivingRoom2A = ExitToLivingRoom2A;
        Open("Kitchen_A");
        Click("LivingRoom2AIO");
        Run("wait 1.2");
        Assert.Equal(Scene, SceneName);
    }

    [Theory]
    [InlineData(0, "entrada2a_4")]
    [InlineData(1, "entrada2a_8")]
    public void Entrance2A_BasementDoorAsksOnlyWithTheSinkSwitchAndNoStays(byte SinkSwitch, string Text)
    {
        State.SinkSwitch = SinkSwitch;
        Open("Entrance2_A");
        Click("BasementAIO", 1);
        Assert.True(Shown("[" + Text + "]"));
        // SinkSwitch 0 gives entrada2a_4 and no question; with the question, option 0 keeps the
        // room, and either way the metal door's image is closed afterwards.
        if (SinkSwitch == 1)
            Answer(0);
        Run("wait 1.2");
        Assert.Equal("Entrance2_A", SceneName);
        Assert.False(Active(Find<Entrance2_A_Room>(), "MetallicDoorBGImage"));
    }

    [Theory]
    [InlineData(1, 0, "entrada2a_7", 1)]
    [InlineData(1, 1, "entrada2a_6", 1)]
    public void Entrance2A_ResinGoesOnlyIntoABeakerWithoutIt(byte Beaker, byte Contents, string Text, byte ContentsAfter)
    {
        State.Beaker = Beaker;
        State.BeakerContents = Contents;
        Open("Entrance2_A");
        Click("ResinIO", 1);
        Assert.True(Shown("[" + Text + "]"));
        Assert.Equal(ContentsAfter, State.BeakerContents);
        // Contents 0 gets resin (1) with the resin item; Contents 1 already holds it, gives
        // entrada2a_6 and stays 1; the bathroom's 2 becomes 3 in the test above.
        Assert.Equal(Contents == 0 && ContentsAfter == 1, Shown("[item_beaker_resin]"));
    }

    [Theory]
    [InlineData(0, 0, "dorm2a_3")]
    [InlineData(1, 0, "dorm2a_4")]
    public void Bedroom2A_AlarmClockStaysSilentBeforeTheTv(byte NotADream, byte TV, string Text)
    {
        State.NotADream = NotADream;
        State.TV = TV;
        Open("Bedroom2_A");
        Click("AlarmClockIO", 1);
        Assert.True(Shown("[" + Text + "]"));
        // Neither row prints the alarm clip at all, and AlarmClock stays 0.
        Assert.Equal(0, Count("AlarmClockAudioClip"));
        Assert.Equal(0, State.AlarmClock);
    }

    [Fact]
    public void IslandA_PortalStaysClosedWithWrongValuesAndTheSymbolSaves()
    {
        Open("Island_A");
        // With the bar values left unset the portal gives island_a_3.
        Click("PortalIO", 1);
        Assert.True(Shown("[island_a_3]"));
        // Option 1 at the symbol saves: a FileGameData loaded anew then holds Island_A as the save
        // room.
        Click("SymbolIO", 1);
        Answer(1);
        Assert.True(Shown("[g_correcto]"));
        var Saved = new FileGameData();
        Saved.Load();
        Assert.Equal(Globals.Scenes.Island_A, Saved.GameState.SaveRoom);
    }

    [Fact]
    public void FinalChamberA_OptionZeroGivesEnding1()
    {
        Open("FinalBasement");
        Enter(31);
        Run("wait 0.3");
        Answer(0);
        // Option 0 then three Returns show final_38 and final_39; three more after 0.3 s reach
        // final_42 with only Ending1 counted.
        Enter(3);
        Assert.True(Shown("[final_38]"));
        Assert.True(Shown("[final_39]"));
        Run("wait 0.3");
        Enter(3);
        Assert.True(Shown("[final_42]"));
        Assert.Equal(1, Game.GameData.Ending1);
        Assert.Equal(0, Game.GameData.Ending2);

        // Ending 3 in the next start, from a room opened by name: the save file keeps both, and both times count.
        Restart();
        PlayEnding3();
        var Saved = new FileGameData();
        Saved.Load();
        // Both endings read 1 in the file, loaded through a new FileGameData.
        Assert.Equal(new byte[] { 1, 1 }, new[] { Saved.Ending1, Saved.Ending3 });
        // Each board must hold exactly one time, as Single throws otherwise, and it must be above
        // zero; the board name labels a failure.
        foreach (var Board in new[] { Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_1_TIME, Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_3_TIME })
            Assert.True(Find<PlatformLeaderboards>().GetTimes(Board).Single() > TimeSpan.Zero, Board.ToString());
    }
}
