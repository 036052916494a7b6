using Xunit;

/// <summary>
/// The normal house and the dark house: each room driven through its hotspots and keys as
/// the host does, then the rules these rooms rest on (locked doors, one-time items, the scare,
/// the water temperature, the dark-house noises).
/// </summary>
public class HouseRoomTests : GameTest
{
    // ---------------------------------------------------------------- helpers

    /// <summary>Clicks a hotspot and lets its state show its text.</summary>
    private void Click(string Hotspot)
    {
        Run("click " + Hotspot, "wait 0.2");
    }

    /// <summary>The interact key (Return) once, then a short wait.</summary>
    private void Next()
    {
        Run("key Return", "wait 0.2");
    }

    /// <summary>True when a clip named Clip started playing (an [audio] line).</summary>
    private bool Heard(string Clip)
    {
        // Matching on the end after ": " keeps a name that only contains Clip from counting.
        return Lines.Any(L => L.StartsWith("[audio]") && L.EndsWith(": " + Clip));
    }

    private static void SetFlag(string Name, byte Value)
    {
        // Name must be a public field. An unknown name fails on the null FieldInfo, and a field
        // that is not a byte fails the cast in Flag.
        typeof(GameState).GetField(Name).SetValue(State, Value);
    }

    private static byte Flag(string Name)
    {
        return (byte)typeof(GameState).GetField(Name).GetValue(State);
    }

    // ---------------------------------------------------------------- normal house

    [Fact]
    public void Bedroom1DrawersGivePliersAndTheDoorThenScares()
    {
        Open("Bedroom_1");
        Click("DrawersIO");
        Assert.True(Shown("[dorm1_3]"));
        Next();
        Assert.Equal(1, State.Pliers);
        Assert.True(Shown("[item_pliers]"));
        CloseItem();

        ClearLines();
        Click("CorridorDoorIO");
        // The scare sound plays while still in Bedroom_1. The move to the corridor and the scare
        // flag follow after the wait.
        Assert.True(Heard("JumpScareAudioClip"));
        Assert.Equal("Bedroom_1", SceneName);
        Run("wait 2.5");
        Assert.Equal(1, State.Bedroom1Scare);
        Assert.Equal("Corridor", SceneName);
    }

    [Fact]
    public void BathroomToiletTurnsTheSweaterIntoTheSmallKey()
    {
        State.Sweater = 1;
        Open("Bathroom");
        Click("WCIO");
        Assert.True(Shown("[bano_11]"));
        Next();
        Assert.Equal(2, State.Sweater);
        Assert.Equal(1, State.WaterValveKey);
        Assert.True(Shown("[item_small_key]"));
    }

    [Fact]
    public void EntranceGivesTheSweaterAndTheBedroom1Key()
    {
        Open("Entrance");
        Assert.True(Shown("[entrada_1]"));
        Click("OldSweaterIO");
        Assert.True(Shown("[entrada_4]"));
        Next();
        Assert.Equal(1, State.Sweater);
        Assert.True(Shown("[item_sweater]"));
        CloseItem();

        Click("VaseIO");
        Assert.True(Shown("[entrada_7]"));
        Next();
        Assert.Equal(1, State.Bedroom1Key);
        Assert.True(Shown("[item_key]"));
    }

    [Theory]
    [InlineData(0, "EnterDimensionVideoClip", "Dimension")]
    [InlineData(1, "EnterDimension2VideoClip", "Dimension2_C")]
    public void LivingRoomRemoteWithBothBatteriesPlaysTheTVVideo(byte AlternateVideo, string Clip, string Target)
    {
        State.Battery1 = 1;
        State.Battery2 = 1;
        State.AlternateTVVideo = AlternateVideo;
        Open("LivingRoom");
        Click("TVRemoteIO");
        Assert.True(Shown("[sala_7]"));
        Run("key Return", "wait 1");
        // Both batteries are used up. AlternateTVVideo picks the clip and the scene the video
        // leads to.
        Assert.Equal(2, State.Battery1);
        Assert.Equal(2, State.Battery2);
        Assert.Contains("[video] started " + Clip, Lines);
        Assert.Contains("[video] ended " + Clip, Lines);
        Assert.Equal(Target, SceneName);
    }

    [Fact]
    public void PhoneWrongNumberGivesTheBusyToneAndTheWrongNumberText()
    {
        // The note has been read, but a wrong number still only gets the busy tone.
        State.Note = 1;
        Open("PhoneBox_A");
        // Buttons 10 and 11 show as * and #. These seven presses make *#01212, and seven is the
        // length that places a call.
        foreach (int Button in new[] { 10, 11, 0, 1, 2, 1, 2 })
            Run("click ButtonsIO[" + Button + "]");
        Assert.True(Shown("[phone_2] *#01212"));
        Run("wait 1.5");
        Assert.True(Heard("BusySignalAudioClip"));
        Assert.True(Shown("[phone_4]"));
        Assert.False(Shown("[phone_5]"));
        Assert.False(Shown("[phone_3]"));

        ClearLines();
        // Each Next sends Return and waits 0.2 s.
        Next();
        // The number is cleared for the next call.
        Assert.Contains(Lines, L => L.StartsWith("[text]") && L.EndsWith("[phone_2] "));
        Assert.Equal(1, State.Note);
    }

    [Theory]
    [InlineData("Bedroom1DoorIO", "Bedroom1Key", "Bedroom_1")]
    [InlineData("OfficeDoorIO", "OfficeKey", "Office")]
    public void CorridorDoorOpensWithItsKey(string Door, string Key, string Target)
    {
        SetFlag(Key, 1);
        Open("Corridor");
        Click(Door);
        Assert.True(Shown("[puerta_a]"));
        Assert.True(Heard("DoorUnlockedAudioClip"));
        Run("key Return", "wait 1.5");
        // Across these tests a flag of 1 means held and 2 means used up.
        Assert.Equal(2, Flag(Key));
        Assert.Equal(Target, SceneName);
    }

    [Fact]
    public void KitchenOvenGivesTheOfficeKey()
    {
        Open("Kitchen");
        Click("OvenIO");
        Assert.True(Heard("OvenOpenAudioClip"));
        Assert.True(Shown("[cocina_4]"));
        Next();
        Assert.Equal(1, State.OfficeKey);
        Assert.True(Shown("[item_key]"));
        Assert.True(Heard("OvenCloseAudioClip"));
    }

    [Fact]
    public void LaundryHeaterSetsTheWaterTemperatureForTheNextEntry()
    {
        Open("Laundry");
        Click("WaterHeaterIO");
        Assert.True(Shown("[laundry_room_3]"));
        Run("key Return", "wait 0.5");
        // The keypad opens on the heater's setting (default 40) and one step up gives 50.
        Assert.True(Shown("NumberTexts[0]: 4"));
        Run("key UpArrow", "wait 0.3", "key Backspace", "wait 1");
        Assert.True(Shown("[laundry_room_4]"));
        Assert.Equal(50, State.SelectedTemperature);
        // The new setting is not applied yet; it applies on the next entry to the laundry.
        Assert.Equal(40f, State.CurrentTemperature);
        Next();

        Open("Laundry");
        Assert.Equal(50f, State.CurrentTemperature);
    }

    [Fact]
    public void Bedroom2DrawersOpenWithTheSmallKeyAndGiveABattery()
    {
        State.Bedroom2DrawersKey = 1;
        Open("Bedroom_2");
        Click("DrawersIO");
        Assert.True(Shown("[dorm2_8]"));
        Assert.True(Heard("DrawerOpeningAudioClip"));
        Next();
        Assert.Equal(2, State.Bedroom2DrawersKey);
        Assert.Equal(1, State.Battery1);
        Assert.True(Shown("[item_battery]"));
    }

    [Theory]
    [InlineData(4, "[despacho_16]", 1)]
    [InlineData(6, "[despacho_15]", 0)]
    public void OfficeCentralDrawerSecretOnlyInTheFirstFiveMinutes(int Minutes, string Text, byte DrawerSwitch)
    {
        State.MasterKey = 1;
        // Four minutes is inside the first five minutes and six is past them.
        State.GameTimer.Value = System.TimeSpan.FromMinutes(Minutes);
        Open("Office_D");
        Click("CentralDrawerIO");
        Assert.True(Shown(Text));
        Assert.Equal(DrawerSwitch, State.DrawerSwitch);
        Next();

        // Once switched, the drawer only says so.
        ClearLines();
        Click("CentralDrawerIO");
        Assert.Equal(DrawerSwitch == 1, Shown("[despacho_17]"));
    }

    [Fact]
    public void LivingRoom2PipesNeedTheValveKeyAndThePliers()
    {
        State.WaterValveKey = 1;
        State.Pliers = 1;
        Open("LivingRoom2");
        Click("PipesIO");
        Assert.True(Shown("[sala2_13]"));
        // The valve key is used as soon as the pipes are clicked. The pliers are only used after
        // the screech.
        Assert.Equal(2, State.WaterValveKey);
        Run("key Return", "wait 0.5");
        Assert.True(Heard("ScreechAudioClip"));
        Assert.True(Shown("[sala2_11]"));
        Next();
        Assert.Equal(2, State.Pliers);

        // The bathroom sink now gives the lockpick.
        Open("Bathroom");
        Click("SinkIO");
        Assert.True(Shown("[bano_14]"));
        Next();
        Assert.Equal(1, State.Lockpick);
        Assert.True(Shown("[item_lockpick]"));
    }

    // ---------------------------------------------------------------- dark house

    [Fact]
    public void EntranceDDoorTriedTenTimesEndsTheGameWithEnding5()
    {
        State.MasterKey = 1;
        Open("EntrancesB");
        // Nine clicks show texts 2 to 10. The tenth click, further down, shows 11 and ends the
        // game.
        for (int Try = 2; Try <= 10; Try++)
        {
            Click("ExitDoorIO");
            Assert.True(Shown("[entrada_d_" + Try + "]"));
            Next();
        }
        Assert.Equal("EntrancesB", SceneName);
        // From the ninth try on, the noises stop.
        ClearLines();
        Run("wait 20");
        Assert.DoesNotContain(Lines, L => L.StartsWith("[audio]") && L.Contains("Noise"));
        // This is the tenth click: the hit, the last text and the canvas turned off.
        Click("ExitDoorIO");
        Assert.True(Heard("HitAudioClip"));
        Assert.True(Shown("[entrada_d_11]"));
        Assert.False(Game.GameCanvas.enabled);
        Next();
        Run("wait 0.5");
        Assert.Equal(1, Game.GameData.Ending5);
        Assert.Equal("FINALCALIFICACION", SceneName);
    }

    [Theory]
    [InlineData("LivingRoom_D", 1f)]
    [InlineData("Corridor_D", -0.75f)]     // backwards
    [InlineData("LivingRoom2_D", 0.8f)]
    [InlineData("EntrancesB", 0.9f)]
    public void DarkHouseNoisesPlayAfterTheirRandomWaitAtTheirRoomsPitch(string Scene, float Pitch)
    {
        State.MasterKey = 1;
        Open(Scene);
        var Noises = new[] { Field<UnityEngine.AudioClip>(Find<Room>(), "Noise1AudioClip"), Field<UnityEngine.AudioClip>(Find<Room>(), "Noise2AudioClip") };
        foreach (UnityEngine.AudioClip Noise in Noises)
            Noise.length = 30;      // still playing when looked at
        // This runs 19 s in all. By then both noises have started, and their 30 s length keeps
        // both sources playing when looked at.
        Run("wait 5");
        // The shortest wait is 6 s.
        Assert.DoesNotContain(Lines, L => L.StartsWith("[audio]") && L.Contains("Noise"));
        Run("wait 14");
        foreach (UnityEngine.AudioClip Noise in Noises)
        {
            UnityEngine.AudioSource Source = SoundManager.Instance.FindPlayingClipInSoundAudioSources(Noise);
            Assert.Equal(Pitch, Source.pitch);
            Assert.Equal(1f, Source.volume);
        }
    }

    [Fact]
    public void LivingRoom2DDrawersGiveTheFirstMedalPieceThenTheMedal()
    {
        State.MasterKey = 1;
        Open("LivingRoom2_D");
        Click("DrawersIO");
        Assert.True(Shown("[sala2_d_2]"));
        Next();
        Assert.Equal(1, State.MedalPiece1);
        Assert.True(Shown("[item_medal_piece_1]"));
        CloseItem();
        Click("DrawersIO");
        Assert.True(Shown("[sala2_d_3]"));
        Next();

        // With the other piece and the adhesive in the beaker, the drawer makes the medal.
        State.MedalPiece1 = 0;
        State.MedalPiece2 = 1;
        State.Beaker = 1;
        // Seven is the beaker value the sink gives at the right temperature.
        State.BeakerContents = 7;
        Click("DrawersIO");
        Assert.True(Shown("[dorm2_16]"));
        Next();
        Assert.Equal(1, State.Medal);
        Assert.Equal(2, State.MedalPiece1);
        Assert.Equal(2, State.MedalPiece2);
        Assert.Equal(0, State.BeakerContents);
        Assert.Equal(2, State.Beaker);

        CloseItem();
        Click("LivingRoomIO");
        Assert.Equal("LivingRoom_D", SceneName);
    }

    [Fact]
    public void CorridorDKeepsBedroom1LockedAndLeadsToTheDarkOffice()
    {
        State.MasterKey = 1;
        // A key already used on the normal corridor still leaves the dark bedroom door shut.
        State.Bedroom1Key = 2;
        Open("Corridor_D");
        Assert.True(Shown("[pasillo_d_1]"));
        Click("Bedroom1DoorIO");
        Assert.True(Shown("[puerta_c]"));
        Assert.True(Heard("DoorClosedAudioClip"));
        Next();
        Assert.Equal("Corridor_D", SceneName);

        Click("OfficeDoorIO");
        Run("wait 1.5");
        Assert.Equal("Office_D", SceneName);
    }

    // ---------------------------------------------------------------- rules the rooms rest on

    [Theory]
    [InlineData("Corridor", "Bedroom1DoorIO", "[pasillo_6]")]
    [InlineData("Corridor", "OfficeDoorIO", "[puerta_c]")]
    [InlineData("LivingRoom2", "KitchenIO", "[puerta_c]")]
    [InlineData("Bedroom_2", "BathroomIO", "[dorm2_12]")]
    [InlineData("LivingRoom", "EntranceIO", "[sala_14]")]
    [InlineData("LivingRoom2", "AlternateDimensionIO", "[sala2_2]")]
    public void ALockedDoorWithoutItsKeyStays(string Scene, string Door, string Text)
    {
        Open(Scene);
        Click(Door);
        Assert.True(Shown(Text));
        Run("key Return", "wait 1.5");
        Assert.Equal(Scene, SceneName);
        // Back in the room's default state, where the hotspots answer again.
        Assert.Equal("None", Field<object>(Game.CurrentRoom, "RoomState").ToString());
    }

    [Theory]
    [InlineData("Bedroom_1", "DrawersIO", "Pliers", 1, "[dorm1_4]")]
    [InlineData("Bathroom", "WCIO", "Sweater", 2, "[bano_12]")]
    [InlineData("Entrance", "VaseIO", "Bedroom1Key", 1, "[entrada_8]")]
    [InlineData("Kitchen", "OvenIO", "OfficeKey", 1, "[cocina_5]")]
    [InlineData("Bedroom_2", "DrawersIO", "Battery1", 1, "[dorm2_9]")]
    [InlineData("Bathroom", "SinkIO", "Lockpick", 1, "[bano_15]")]
    public void AnItemTakenOnceCannotBeTakenAgain(string Scene, string Hotspot, string Flag, byte Taken, string Text)
    {
        SetFlag(Flag, Taken);
        // The sink only reaches the lockpick once the pliers are used up.
        if (Hotspot == "SinkIO")
            State.Pliers = 2;
        Open(Scene);
        Click(Hotspot);
        Assert.True(Shown(Text));
        Next();
        Run("wait 1.5");
        Assert.False(Heard("GetItemAudioClip"));
        Assert.DoesNotContain(Lines, L => L.Contains("[item_"));
        // The class name is needed here because the Flag parameter hides the Flag method.
        Assert.Equal(Taken, HouseRoomTests.Flag(Flag));
    }

    [Fact]
    public void EntranceSweaterHotspotIsGoneOnceTaken()
    {
        State.Sweater = 1;
        Open("Entrance");
        Click("OldSweaterIO");
        Assert.False(Shown("[entrada_4]"));
        Assert.Equal(1, State.Sweater);
    }

    [Theory]
    [InlineData(2, 0)]      // pliers used up
    [InlineData(1, 2)]      // the scare has already run
    public void Bedroom1ScaresOnlyWhileThePliersAreNew(byte Pliers, byte Scare)
    {
        State.Pliers = Pliers;
        State.Bedroom1Scare = Scare;
        Open("Bedroom_1");
        Click("CorridorDoorIO");
        Run("wait 1.5");
        Assert.False(Heard("JumpScareAudioClip"));
        Assert.Equal(Scare, State.Bedroom1Scare);
        Assert.Equal("Corridor", SceneName);
    }

    [Fact]
    public void CorridorAfterTheScareHearsTheDoorThenBedroom1StaysShut()
    {
        State.Bedroom1Scare = 1;
        State.Bedroom1Key = 2;
        Open("Corridor");
        Assert.True(Heard("FirstDimensionBAudioClip"));
        Assert.True(Shown("[pasillo_1]"));
        Run("key Return", "wait 2");
        Assert.True(Heard("DoorHitsAudioClip"));
        Assert.True(Shown("[pasillo_2]"));
        Next();
        Assert.Equal(2, State.Bedroom1Scare);

        Click("Bedroom1DoorIO");
        Assert.True(Shown("[puerta_c]"));
        Run("key Return", "wait 1.5");
        Assert.Equal("Corridor", SceneName);
    }

    [Fact]
    public void LivingRoomKeyShowsOnlyAfterTheClockAndLeadsToTheInventoryHelp()
    {
        Open("LivingRoom");
        Click("KeyIO");
        Assert.False(Shown("[sala_4]"));
        Click("ClockIO");
        Assert.True(Shown("[sala_2]"));
        Assert.Equal(1, State.ClockExamined);
        Next();
        Click("KeyIO");
        Assert.True(Shown("[sala_4]"));
        Next();
        Assert.Equal(1, State.Bedroom2DrawersKey);
        Assert.True(Shown("[item_small_key]"));
        CloseItem();
        // No level yet: the inventory help follows the pop-up.
        Assert.Equal("Open", WindowState(Find<InventoryHelpManager>()));
        CloseItem();

        // Taken: the hotspot is gone and the clock says so.
        Assert.False(Field<InteractableObject>(Game.CurrentRoom, "KeyIO").GetComponent<UnityEngine.Collider2D>().enabled);
        Click("ClockIO");
        Assert.True(Shown("[sala_3]"));
    }

    [Fact]
    public void TheFirstDimensionMusicGoesOnBetweenRoomsAndTurnsDarkerAfterTheScare()
    {
        Open("Corridor");
        Click("Bedroom2DoorIO");
        Run("wait 1.5");
        Assert.Equal("Bedroom_2", SceneName);
        // Moving between first dimension rooms does not start the music again.
        Assert.Single(Lines, L => L.StartsWith("[audio] Music"));

        State.Bedroom1Scare = 2;
        Click("CorridorDoorIO");
        Run("wait 1.5");
        Assert.Equal("Corridor", SceneName);
        Assert.Equal("[audio] Music: FirstDimensionBAudioClip", Lines.Last(L => L.StartsWith("[audio] Music")));
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(0, 1)]
    public void LivingRoomRemoteWithOneBatteryPlacesItWithoutTheVideo(byte Battery1, byte Battery2)
    {
        State.Battery1 = Battery1;
        State.Battery2 = Battery2;
        Open("LivingRoom");
        Click("TVRemoteIO");
        Assert.True(Shown("[sala_6]"));
        Run("key Return", "wait 1");
        // Only the battery held goes into the remote, becoming 2; the missing one stays 0.
        Assert.Equal(Battery1 == 1 ? 2 : 0, State.Battery1);
        Assert.Equal(Battery2 == 1 ? 2 : 0, State.Battery2);
        Assert.DoesNotContain(Lines, L => L.StartsWith("[video]"));
        Assert.Equal("LivingRoom", SceneName);
    }

    [Fact]
    public void PhoneCallsOnlyOnTheSeventhDigitAndHangsUpToTheRightLivingRoom()
    {
        State.MasterKey = 1;
        Open("TelephoneExterior");
        // Six digits place no call, so there is no busy tone.
        for (int i = 0; i < 6; i++)
            Run("click ButtonsIO[3]");
        Run("wait 2");
        Assert.False(Heard("BusySignalAudioClip"));
        Click("LivingRoomIO");
        Assert.Equal("LivingRoom_D", SceneName);
    }

    [Theory]
    [InlineData(40, "[bano_17]")]
    [InlineData(70, "[bano_18]")]
    [InlineData(20, "[bano_16]")]
    public void BathroomWaterFollowsTheHeaterSetAtTheLastLaundryEntry(byte Heater, string Text)
    {
        State.Pliers = 2;
        State.Lockpick = 1;
        State.SelectedTemperature = Heater;
        Open("Bathroom");
        Click("SinkIO");
        // Not through the laundry yet: the water keeps its old temperature.
        Assert.Equal(Heater == 40, Shown(Text));
        Next();

        // The heater setting only takes effect on entering the laundry, so the room is opened
        // before the bathroom again.
        Open("Laundry");
        Open("Bathroom");
        ClearLines();
        Click("SinkIO");
        Assert.True(Shown("[bano_15] " + Text));
        Assert.True(Heard("TapWaterAudioClip"));
    }

    [Fact]
    public void BathroomSinkMakesTheAdhesiveOnlyAtTheRightTemperature()
    {
        State.MasterKey = 1;
        State.Beaker = 1;
        // The first pass relies on 60 not being the correct temperature. BeakerContents stays 3 on
        // a miss and becomes 7 with the adhesive.
        State.BeakerContents = 3;
        State.SelectedTemperature = 60;
        Open("Laundry");
        Open("Bathroom");
        Click("SinkIO");
        Next();
        Assert.True(Shown("[bano_20]"));
        Next();
        Assert.Equal(3, State.BeakerContents);

        // The float is cast to byte, so a fractional correct temperature is cut down, for example
        // 61.25 to 61.
        State.SelectedTemperature = (byte)State.CorrectTemperature;
        Open("Laundry");
        Open("Bathroom");
        Click("SinkIO");
        Next();
        Assert.True(Shown("[bano_19]"));
        Next();
        Assert.Equal(7, State.BeakerContents);
        Assert.True(Shown("[item_beaker_adhesive]"));
    }

    [Fact]
    public void DarkHouseNoisesWaitWhilePaused()
    {
        State.MasterKey = 1;
        Open("LivingRoom_D");
        // Thirty seconds paused is longer than the 19 s in which the noises start when unpaused.
        Run("key Escape", "wait 30");
        Assert.True(Find<Room>().IsPaused);
        Assert.False(Heard("Noise1AudioClip"));
        Assert.False(Heard("Noise2AudioClip"));
    }
}
