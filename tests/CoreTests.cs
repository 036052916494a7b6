using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadResult = GameData.LoadResult;

/// <summary>The save file, endings, game timer and localization, then the core rules they rest on.</summary>
public class CoreTests : GameTest
{
    private string SavePath { get { return Path.Combine(DataPath, "Game.sav"); } }

    /// <summary>Every public value of the game data and its game state, as text.</summary>
    private static string Snapshot()
    {
        // Only public instance fields are compared; properties and private fields are not.
        var Parts = new List<string>();
        foreach (object Owner in new object[] { Game.GameData, State })
            foreach (FieldInfo F in Owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object Value = F.GetValue(Owner);
                // An array's ToString gives only its type name, so the contents are joined
                // instead.
                if (Value is Array Items)
                    Value = string.Join(",", Items.Cast<object>());
                else if (Value is SecureTimeSpan Timer)
                    Value = Timer.Value.Ticks;
                Parts.Add(F.Name + "=" + Value);
            }
        return string.Join("; ", Parts);
    }

    /// <summary>Endings 2 and 6, three playthroughs and a game state whose every value differs from a new game's.</summary>
    private static void FillGameData()
    {
        Game.GameData.Ending2 = 1;
        Game.GameData.Ending6 = 1;
        Game.GameData.TotalPlaythroughs = 3;
        // Each byte field gets its own value 1, 2, 3 and so on, so two fields swapped in the file
        // show up in the snapshot. Next wraps to 0 after 255.
        byte Next = 1;
        foreach (FieldInfo F in typeof(GameState).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (F.FieldType == typeof(byte))
                F.SetValue(State, Next++);
        State.IsThereGameState = true;
        State.ExitToLivingRoom2A = true;
        State.SaveRoom = Globals.Scenes.Kitchen_A;
        State.CurrentTemperature = 55.5f;
        State.CorrectTemperature = 61.25f;
        for (int i = 0; i < State.IslandComputerLeftValues.Length; i++)
        {
            // For i = 2 the left value is 375 and the right is 750. The casts wrap for entries
            // past the ninth: i = 9 gives 1000 - 1125 = -125, stored as 65411.
            State.IslandComputerLeftValues[i] = (ushort)(125 * (i + 1));
            State.IslandComputerRightValues[i] = (ushort)(1000 - 125 * i);
        }
        // This differs from TotalPlaythroughs (3), so a save that mixes up the two fails the
        // comparison.
        State.CurrentPlaythrough = 4;
        // 12345678901 ticks is about 1234.57 s. The value is not whole seconds, so a timer stored
        // at coarser precision would not compare equal.
        State.GameTimer.Value = System.TimeSpan.FromTicks(12345678901);
    }

    // ============================== jobs

    [Fact]
    public void SaveFileKeepsEndingsPlaythroughsAndGameStateAcrossARestart()
    {
        FillGameData();
        string Saved = Snapshot();
        Assert.Equal(GameData.SaveResult.Success, Game.GameData.Save(true));

        Restart();
        // Without this check a Restart that kept the data in memory would let the final equality
        // pass even if Load did nothing.
        Assert.NotEqual(Saved, Snapshot());
        Assert.Equal(LoadResult.Success, Game.GameData.Load());
        Assert.Equal(Saved, Snapshot());
    }

    /// <summary>
    /// Each case changes one thing. It flips one bit at 0x30, flips one bit at 4, appends one zero
    /// byte, or removes the file. Only the first keeps length and version intact, so only the
    /// checksum catches it.
    /// </summary>
    [Theory]
    [InlineData("state byte", LoadResult.CRCMismatch)]
    [InlineData("version", LoadResult.Error)]
    [InlineData("size", LoadResult.Error)]
    [InlineData("missing", LoadResult.SaveNotFound)]
    public void ADamagedOrMissingSaveFileLoadsAsDefaultsWithItsResult(string Damage, LoadResult Expected)
    {
        FillGameData();
        Game.GameData.Save(true);
        byte[] Bytes = File.ReadAllBytes(SavePath);
        switch (Damage)
        {
            case "state byte": Bytes[0x30] ^= 0x40; break;
            case "version": Bytes[4] ^= 0x02; break;
            case "size": Bytes = Bytes.Concat(new byte[1]).ToArray(); break;
        }
        File.WriteAllBytes(SavePath, Bytes);
        // The file is saved first and then deleted, so the missing case starts from the same state
        // as the others.
        if (Damage == "missing")
            File.Delete(SavePath);

        Restart();
        // The defaults are taken right after the restart and then overwritten by FillGameData. The
        // equality after Load therefore shows the failed load reset every value itself.
        string Defaults = Snapshot();
        FillGameData();
        Assert.Equal(Expected, Game.GameData.Load());
        Assert.Equal(Defaults, Snapshot());

        // The defaults were written: the next start reads them.
        Restart();
        Assert.Equal(LoadResult.Success, Game.GameData.Load());
        Assert.Equal(Defaults, Snapshot());
    }

    [Fact]
    public void SavingWithoutTheGameStateKeepsTheStoredOne()
    {
        State.IsThereGameState = true;
        State.Medal = 1;
        Game.GameData.Save(true);
        Restart();
        Game.GameData.Load();

        State.Medal = 2;
        Game.GameData.Ending5 = 1;
        // Save(false) stores the endings but leaves the stored game state alone. After the restart
        // Medal is back to 1 and IsThereGameState is still true.
        Game.GameData.Save(false);

        Restart();
        Assert.Equal(LoadResult.Success, Game.GameData.Load());
        Assert.Equal(1, Game.GameData.Ending5);
        Assert.Equal(1, State.Medal);
        Assert.True(State.IsThereGameState);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void FinishGameRecordsTheEndingPlaythroughsAchievementsAndTimeAndSaves(bool AllOtherEndingsAndTenPlaythroughs)
    {
        if (AllOtherEndingsAndTenPlaythroughs)
        {
            Game.GameData.Ending1 = Game.GameData.Ending2 = Game.GameData.Ending4 = Game.GameData.Ending5 = Game.GameData.Ending6 = 1;
            State.CurrentPlaythrough = 10;
        }
        // The other endings are saved before the ending plays, so the restart can show they were
        // kept alongside ending 3.
        Game.GameData.Save(true);
        uint Playthrough = State.CurrentPlaythrough;

        PlayEnding3();

        Assert.Equal(1, Game.GameData.Ending3);
        // The total takes the number of the playthrough that just ended.
        Assert.Equal(Playthrough, Game.GameData.TotalPlaythroughs);
        IReadOnlyList<string> Unlocked = Find<PlatformAchievements>().Unlocked;
        Assert.Contains("GotEnding3", Unlocked);
        Assert.Equal(AllOtherEndingsAndTenPlaythroughs, Unlocked.Contains("GotAllEndings"));
        Assert.Equal(AllOtherEndingsAndTenPlaythroughs, Unlocked.Contains("FinishedGame10Times"));
        System.TimeSpan Time = State.GameTimer.Value;
        Assert.True(Time > System.TimeSpan.Zero);
        Assert.Equal(new[] { Time }, Find<PlatformLeaderboards>().GetTimes(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_3_TIME));
        // The timer stops at the ending: a further second does not change it.
        Run("wait 1");
        Assert.Equal(Time, State.GameTimer.Value);

        Restart();
        Assert.Equal(LoadResult.Success, Game.GameData.Load());
        Assert.Equal(1, Game.GameData.Ending3);
        Assert.Equal(AllOtherEndingsAndTenPlaythroughs ? 1 : 0, Game.GameData.Ending1);
        Assert.Equal(Playthrough, Game.GameData.TotalPlaythroughs);
    }

    [Fact]
    public void GameTimerCountsOnlyUnpausedPlay()
    {
        Open("Bedroom_1");
        Run("wait 1");
        System.TimeSpan Played = State.GameTimer.Value;
        Assert.InRange(Played.TotalSeconds, 0.9, 1.2);

        Run("key Escape");
        Assert.True(Game.CurrentRoom.IsPaused);
        Played = State.GameTimer.Value;
        Run("wait 2");
        Assert.Equal(Played, State.GameTimer.Value);

        Run("key Escape", "wait 0.5");
        Assert.False(Game.CurrentRoom.IsPaused);
        Run("wait 1");
        // 0.5 s plus 1 s of unpaused play is about 1.5 s.
        Assert.InRange((State.GameTimer.Value - Played).TotalSeconds, 1.0, 1.7);
    }

    [Fact]
    public void ATamperedGameTimerBlocksTheUpload()
    {
        PlayEnding3(() =>
        {
            Run("wait 0.5");
            // Writing the private field skips the Value setter, so IsTampered has to catch a
            // change it was never told about.
            typeof(SecureTimeSpan).GetField("_Value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(State.GameTimer, System.TimeSpan.FromSeconds(1));
        });

        Assert.True(State.GameTimer.IsTampered);
        Assert.Equal(1, Game.GameData.Ending3);
        // The tampered run still records the ending but uploads no time.
        Assert.Empty(Find<PlatformLeaderboards>().GetTimes(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_3_TIME));
    }

    [Fact]
    public void ALanguageChangeInTheSettingsRefreshesALocalizableText()
    {
        Open("MainMenu");
        var Label = new GameObject("Label");
        LocalizableText Localizable = Label.AddComponent<LocalizableText>();
        typeof(LocalizableText).GetField("TextID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Localizable, "intro_1");
        Run("wait 3");
        Text LabelText = Label.GetComponent<Text>();
        string Before = LabelText.text;
        Assert.Equal(Game.LocalizationManager.GetText("intro_1"), Before);

        Run("call MainMenuManager.SettingsButtonClick", "wait 0.2", "call SettingsLanguageFrame.Next");

        // The language must move away from the system one, or the refreshed text could equal the
        // old one.
        Assert.NotEqual(Game.GameSettings.Data.Language, LocalizationManager.GetSystemLanguage());
        Assert.NotEqual(Before, LabelText.text);
        Assert.Equal(Game.LocalizationManager.GetText("intro_1"), LabelText.text);
        Assert.True(Shown("Label: " + LabelText.text));
    }

    // ============================== rules

    [Theory]
    [InlineData("")]
    [InlineData("{\"Language\": 1,")]     // cut short
    public void AnEmptyOrBrokenSettingsFileIsReplacedWithDefaults(string Contents)
    {
        string SettingsPath = Path.Combine(DataPath, "Settings.json");
        File.WriteAllText(SettingsPath, Contents);

        Open("MainMenu");

        // Both an empty file and a file cut short fall back to a new GameSettingsData. The file is
        // rewritten with those defaults.
        string Defaults = JsonUtility.ToJson(new GameSettingsData(), true);
        Assert.Equal(Defaults, JsonUtility.ToJson(Game.GameSettings.Data, true));
        Assert.Equal(Defaults, File.ReadAllText(SettingsPath));
    }

    [Fact]
    public void TimersFireAfterTheirTimeNotWhileDisabledAndAreClearedByASceneLoad()
    {
        Open("Bedroom_1");
        TimingManager Timing = Game.TimingManager;
        int Calls = 0;

        // A 0.5 s timer has not fired at 0.45 s and has fired by 0.55 s.
        Timing.NewTimer(0.5f, () => Calls++);
        Run("wait 0.45");
        Assert.Equal(0, Calls);
        Run("wait 0.1");
        Assert.Equal(1, Calls);

        Timing.NewTimer(0.5f, () => Calls++);
        Timing.IsEnabled = false;
        Run("wait 1");
        // A full second while disabled, twice the timer's wait, and the timer still has not fired.
        Assert.Equal(1, Calls);
        Timing.IsEnabled = true;
        Run("wait 0.55");
        Assert.Equal(2, Calls);

        // A pending timer is dropped by the scene load and never fires in the new room.
        Timing.NewTimer(0.2f, () => Calls++);
        Open("Bathroom");
        Run("wait 1");
        Assert.Equal(2, Calls);
    }

    [Fact]
    public void SoundManagerKeepsTheSameMusicFadesItAndFindsALoopedSound()
    {
        SoundManager Sound = SoundManager.Instance;
        AudioSource Music = Field<AudioSource>(Sound, "MusicAudioSource");
        var Clip = new AudioClip { name = "Tune" };
        Sound.PlayMusic(Clip);
        Run("wait 0.5");
        Sound.PlayMusic(Clip);
        // Playing the clip that is already playing logs nothing, so there is only one Music line.
        Assert.Single(Lines, L => L == "[audio] Music: Tune");

        // The fade starts at full volume and reaches 0 after 1 s, so at 0.5 s it is near half.
        Sound.SetMusicFade(0f, 1f);
        Assert.Equal(1f, Music.volume);
        Run("wait 0.5");
        Assert.InRange(Music.volume, 0.4f, 0.6f);
        Run("wait 0.6");
        Assert.Equal(0f, Music.volume);

        var Loop = new AudioClip { name = "Fans" };
        AudioSource Looped = Sound.PlaySoundLooped(Loop, 0.8f, 0f);
        // A one-shot plays alongside, so the search has to pick the looped source among several.
        Sound.PlaySound(new AudioClip { name = "Knock" });
        Run("wait 1");
        Assert.Same(Looped, Sound.FindPlayingClipInSoundAudioSources(Loop));
        Sound.SoundVolume = 5;
        // At SoundVolume 5 the loop's own 0.8 comes out as 0.4.
        Assert.Equal(0.4f, Looped.volume, 4);
        Looped.Stop();
        // A stopped source is no longer found.
        Assert.Null(Sound.FindPlayingClipInSoundAudioSources(Loop));
    }

    [Fact]
    public void InputDeviceSwitchesAreReportedAndTheGamepadIsIgnoredWithXInputOff()
    {
        InputManager Manager = InputManager.Instance;
        var Changes = new List<InputManager.InputMethods>();
        Manager.OnInputMethodChange += Changes.Add;

        Run("key Return", "mouse 10 10", "wait 0.1", "key JoystickButton0");
        Assert.Equal(new[] { InputManager.InputMethods.Keyboard, InputManager.InputMethods.Mouse, InputManager.InputMethods.Gamepad }, Changes);

        Manager.EnableXInput = false;
        // This switches to the keyboard first, so a switch to the gamepad would show in Changes.
        Run("key Return");
        Changes.Clear();
        // The key is held down while exactly one frame runs. With XInput off it gives neither an
        // interaction nor a device change.
        UnityEngine.Input.SetKey(KeyCode.JoystickButton0, true);
        EngineHost.RunFrame();
        Assert.False(Manager.Interact);
        UnityEngine.Input.SetKey(KeyCode.JoystickButton0, false);
        Assert.Empty(Changes);
    }
}
