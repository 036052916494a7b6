/*
 * Drives the main menu and its windows end to end through the GameTest host. Each test seeds a
 * save file or restarts, opens a scene and sends host commands through Run, then asserts on scene
 * names, window states, game state and captured lines. SaveGame writes the file and restarts, so
 * the next scene reads its values from disk rather than from memory. ToMainMenu and OpenExtras
 * build on SaveGame to reach a ready menu, and Active and MusicSource read inner fields for the
 * asserts. The order save, restart, open, wait matters: the menu's button visibility is checked
 * against what was loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus: title screens, main menu, new game, continue, exit window, settings, extras.</summary>
public class MenuTests : GameTest
{
    /// <summary>A save file holding a saved game (in Room, Medal 1) and ending 4 (each unless turned off), read after a restart.</summary>
    private void SaveGame(Globals.Scenes Room = Globals.Scenes.Intro, bool GameSaved = true, bool Ending = true)
    {
        // False keeps SaveRoom and Medal in the file but marks the slot as empty, which is what
        // the first theory case expects to hide Continue.
        State.IsThereGameState = GameSaved;
        State.SaveRoom = Room;
        State.Medal = 1;
        // Ending4 is stored as a byte, so the flag becomes 1 or 0; the Extras button's visibility
        // is asserted against it.
        Game.GameData.Ending4 = (byte)(Ending ? 1 : 0);
        // With two earlier playthroughs saved, a new game is expected to count as playthrough 3
        // (TotalPlaythroughs + 1).
        Game.GameData.TotalPlaythroughs = 2;
        // Asserted here so that a failed write stops the test at once instead of surfacing later
        // as a wrong menu.
        Assert.Equal(GameData.SaveResult.Success, Game.GameData.Save(true));
        // After the restart, every value above reaches the game only by loading the file.
        Restart();
    }

    /// <summary>The main menu with its buttons shown (after its two-second fade).</summary>
    private MainMenuButtonsManager ToMainMenu()
    {
        Open("MainMenu");
        // Three seconds outlast the two-second fade, so the buttons are active by the time they
        // are found.
        Run("wait 3");
        return Find<MainMenuButtonsManager>();
    }

    /// <summary>
    /// The named field may hold a GameObject or a Component; for a component, its gameObject is
    /// checked. activeInHierarchy also turns false when a parent is inactive. Any other value makes
    /// the cast throw.
    /// </summary>
    private static bool Active(object Owner, string Name)
    {
        object Value = Field<object>(Owner, Name);
        return (Value as GameObject ?? ((Component)Value).gameObject).activeInHierarchy;
    }

    /// <summary>
    /// Re-read through SoundManager.Instance on every use, so after Restart it reflects the current
    /// instance.
    /// </summary>
    private static AudioSource MusicSource { get { return Field<AudioSource>(SoundManager.Instance, "MusicAudioSource"); } }

    // ============================== jobs

    [Theory, InlineData(false, true), InlineData(true, false)]
    public void TitleScreensLeadToTheMainMenuWhichShowsContinueOnlyWithASaveAndExtrasOnlyWithAnEnding(bool Saved, bool Ending)
    {
        // The two cases pair a save without an ending with an ending without a save, so each
        // button is checked against its own flag.
        SaveGame(GameSaved: Saved, Ending: Ending);

        Open(null);
        // LoadNextScene skips the title screens, and the 3 s wait covers the menu's fade.
        Run("call TitleScreensManager.LoadNextScene", "wait 3");

        Assert.Equal("MainMenu", SceneName);
        MainMenuButtonsManager Buttons = Find<MainMenuButtonsManager>();
        Assert.True(Active(Buttons, "NewGameButton"));
        Assert.Equal(Saved, Active(Buttons, "LoadGameButton"));
        Assert.Equal(Ending, Active(Buttons, "ExtrasButton"));
    }

    [Fact]
    public void NewGamePlaysTheIntroTextsWithAFreshGameStateThenTheMainMenu()
    {
        SaveGame();
        ToMainMenu();
        // Medal 1 shows that the saved state was loaded before New Game resets it to 0.
        Assert.Equal(1, State.Medal);

        Run("call MainMenuManager.NewGameButtonClick", "wait 2.5");

        Assert.Equal("Intro", SceneName);
        Assert.Equal(0, State.Medal);
        Assert.False(State.IsThereGameState);
        // TotalPlaythroughs was saved as 2, so the new game must be playthrough 3.
        Assert.Equal(Game.GameData.TotalPlaythroughs + 1, State.CurrentPlaythrough);
        // Six intro texts: each one appears within 1.2 s and is dismissed with Return. The sixth
        // Return ends the intro.
        for (int i = 1; i <= 6; i++)
        {
            Run("wait 1.2");
            Assert.True(Shown("[intro_" + i + "]"), "intro_" + i);
            Run("key Return");
        }
        // Checked before the return to the menu, because leaving play stops the timer.
        Assert.True(State.GameTimer.Value > System.TimeSpan.Zero);
        Run("wait 0.5");
        Assert.Equal("MainMenu", SceneName);

        // Play is left: no in-game UI, the system cursor back, the game timer stopped.
        Assert.Null(Find<UIManager>());
        Assert.True(Cursor.visible);
        Assert.False(Field<bool>(State, "IsGameTimerRunning"));
    }

    [Fact]
    public void ContinueOpensTheSavedRoomWithTheSavedState()
    {
        // Office is saved rather than the default Intro, so Continue is seen to open the stored
        // room and not a fixed one.
        SaveGame(Globals.Scenes.Office);
        ToMainMenu();

        Run("call MainMenuManager.LoadGameButtonClick", "wait 2.5");

        Assert.Equal("Office", SceneName);
        Assert.IsType<Office_Room>(Game.CurrentRoom);
        Assert.Equal(1, State.Medal);
        Assert.True(State.IsThereGameState);
    }

    [Fact]
    public void ExitWindowCancelClosesItAndConfirmQuits()
    {
        MainMenuButtonsManager Buttons = ToMainMenu();
        ExitWindowManager Exit = Find<ExitWindowManager>();

        Run("call MainMenuManager.ExitGameButtonClick", "wait 0.2");
        Assert.Equal("Open", WindowState(Exit));
        Run("call ExitWindowManager.CancelButtonClick", "wait 0.2");
        Assert.Equal("Hidden", WindowState(Exit));
        // Cancel is expected to hand selection back to New Game.
        Assert.Same(Field<Button>(Buttons, "NewGameButton").gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.False(EngineHost.QuitRequested);

        // Confirm follows the opening call with no wait between them, and the quit request is
        // still raised.
        Run("call MainMenuManager.ExitGameButtonClick", "wait 0.2", "call ExitWindowManager.ConfirmButtonClick");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void SettingsAreCreatedWithDefaultsAppliedAtOnceAndSavedWhenTheWindowCloses()
    {
        string SettingsPath = Path.Combine(DataPath, "Settings.json");
        // The file must not exist yet, so opening the menu is what creates it with default values.
        Assert.False(File.Exists(SettingsPath));
        MainMenuButtonsManager Buttons = ToMainMenu();
        string Defaults = JsonUtility.ToJson(new GameSettingsData(), true);
        // Both sides are re-serialised through GameSettingsData, so differences in the file's
        // formatting do not affect the comparison.
        Assert.Equal(Defaults, JsonUtility.ToJson(JsonUtility.FromJson<GameSettingsData>(File.ReadAllText(SettingsPath)), true));

        Run("call MainMenuManager.SettingsButtonClick", "wait 0.2");
        // Down moves through the rows (in name order; music volume is the sixth), Left lowers it and stays on it.
        for (int Row = 1; Row < 6; Row++)
            Run("key DownArrow");
        // Two Lefts and one Right net one step down, which gives the asserted 9.
        Run("key LeftArrow", "key LeftArrow", "key RightArrow");
        int Volume = Game.GameSettings.Data.MusicVolume;
        Assert.Equal(9, Volume);
        Assert.Equal(SoundManager.Instance.MusicVolume, Volume);
        Assert.True(MusicSource.isPlaying);
        Assert.Equal(Volume / 10f, MusicSource.volume, 4);
        // The file still holds the defaults: changes apply to the music at once but are written
        // only when the window closes.
        Assert.Equal(Defaults, File.ReadAllText(SettingsPath));

        Run("key Escape", "wait 0.2");
        Assert.Equal("Hidden", WindowState(Find<SettingsWindow>()));
        Assert.Equal(Volume, JsonUtility.FromJson<GameSettingsData>(File.ReadAllText(SettingsPath)).MusicVolume);
        // Once settings close, the menu buttons' group takes input again.
        Assert.True(Field<CanvasGroup>(Buttons, "Group").interactable);

        // Applied again at the next start, from the title screens' music on.
        Restart();
        Open(null);
        Assert.True(MusicSource.isPlaying);
        // The saved 9 reaches the title screens' music as 0.9 on the source.
        Assert.Equal(Volume / 10f, MusicSource.volume, 4);
    }

    /// <summary>The main menu with an ending (Extras shown) and the extras window open on its menu.</summary>
    private ExtrasMainMenuWindow OpenExtras()
    {
        // SaveGame's defaults include Ending4 = 1, so the Extras button is shown.
        SaveGame();
        MainMenuButtonsManager Buttons = ToMainMenu();
        Assert.True(Active(Buttons, "ExtrasButton"));
        Run("call MainMenuManager.ExtrasButtonClick", "wait 0.2");
        ExtrasMainMenuWindow Menu = Find<ExtrasMainMenuWindow>();
        Assert.Equal("Open", WindowState(Menu));
        return Menu;
    }

    [Fact]
    public void ExtrasBackgroundsGalleryStepsThroughItsEntriesThenReturnsToTheExtrasMenu()
    {
        ExtrasMainMenuWindow Menu = OpenExtras();
        Run("call ExtrasMainMenuWindow.BackgroundButtonClick", "wait 0.2");

        ExtrasBackgroundWindow Gallery = Find<ExtrasBackgroundWindow>();
        // The entries are read as an untyped array because only their count and each entry's
        // BGSprite field are used.
        var Entries = Field<System.Array>(Gallery, "BackgroundTexts");
        Image Background = Field<Image>(Gallery, "BackgroundImage");
        Assert.False(Active(Menu, "NavigationGO"));
        // Entry 0 is not checked. The shown sprite must match entry 1 first, and Length - 1
        // Returns pass the last entry and close the gallery.
        for (int i = 1; i < Entries.Length; i++)
        {
            Assert.Same(Field<Sprite>(Entries.GetValue(i), "BGSprite"), Background.sprite);
            Run("key Return");
        }
        Run("wait 0.2");

        Assert.Equal("Hidden", WindowState(Gallery));
        Assert.Equal("Open", WindowState(Menu));
        Assert.True(Active(Menu, "NavigationGO"));
    }

    [Fact]
    public void ExtrasUnlockWhatTheEndingReachedInAnEarlierStartUnlocksAndShowItsTimeAndAchievement()
    {
        PlayEnding3();
        // The time is captured before Restart so it can be compared with the leaderboard text
        // afterwards.
        System.TimeSpan Time = State.GameTimer.Value;

        Restart();
        Open(null);
        // The route goes from the title screens straight to Extras; the button is there because
        // the ending was saved.
        Run("call TitleScreensManager.LoadNextScene", "wait 3", "call MainMenuManager.ExtrasButtonClick", "wait 0.2");
        ExtrasMainMenuWindow Menu = Find<ExtrasMainMenuWindow>();

        // Ending 3 unlocks the first entry of each player; the second is locked and pressing it does nothing.
        Run("call ExtrasMainMenuWindow.MusicPlayerButtonClick", "wait 0.2");
        ExtrasMusicPlayerWindow MusicWindow = Field<ExtrasMusicPlayerWindow>(Menu, "MusicPlayerWindow");
        var Music = Field<ExtrasMusicButton[]>(MusicWindow, "MusicButtons");
        Assert.Equal(new[] { Game.LocalizationManager.GetText("music_1"), "???" }, Music.Select(Entry => Field<Text>(Entry, "NameText").text));
        // Pressing the locked second entry leaves the menu music on the source.
        Run("call ExtrasMusicButton.PlayMusicButtonClick MusicButtons[1]");
        Assert.Same(Field<AudioClip>(MusicWindow, "MenuMusic"), MusicSource.clip);
        Run("call ExtrasMusicButton.PlayMusicButtonClick MusicButtons[0]");
        Assert.Same(Field<AudioClip>(Music[0], "Music"), MusicSource.clip);
        Run("key Escape", "wait 0.2");

        Run("call ExtrasMainMenuWindow.VideoPlayerButtonClick", "wait 0.2");
        var Videos = Field<ExtrasVideoButton[]>(Field<ExtrasVideoPlayerWindow>(Menu, "VideoPlayerWindow"), "VideoButtons");
        Assert.Equal(new[] { Game.LocalizationManager.GetText("video_1"), "???" }, Videos.Select(Entry => Field<Text>(Entry, "NameText").text));
        Run("call ExtrasVideoButton.PlayVideoButtonClick VideoButtons[1]", "wait 0.2");
        // The locked video starts nothing, while the unlocked one plays through to its end within
        // 0.2 s.
        Assert.DoesNotContain("[video] started Video", Lines);
        Run("call ExtrasVideoButton.PlayVideoButtonClick VideoButtons[0]", "wait 0.2");
        Assert.Contains("[video] ended Video", Lines);
        // Exactly two host lines reporting a non-interactable press are expected, and they are
        // removed from Lines.
        Assert.Equal(2, Lines.RemoveAll(Line => Line.StartsWith("[host]") && Line.EndsWith("not interactable, nothing happens")));
        Run("key Escape", "wait 0.2");

        Run("call ExtrasMainMenuWindow.LeaderboardsButtonClick", "wait 0.2");
        var Frames = Field<LeaderboardFrame[]>(Field<ExtrasLeaderboardsWindow>(Menu, "LeaderboardWindow"), "LeaderboardFrames");
        for (int i = 0; i < Frames.Length; i++)
        {
            // Only the ending 3 time board has an entry, with rank 1 and the captured time; every
            // other board shows N/A.
            bool Reached = i == (int)Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_3_TIME;
            Assert.Equal(Reached ? "1" : "N/A", Field<Text>(Frames[i], "RankingValueText").text);
            Assert.Equal(Reached ? Globals.GetFormattedTime(Time) : "N/A", Field<Text>(Frames[i], "TimeValueText").text);
        }
        Run("key Escape", "wait 0.2", "call ExtrasMainMenuWindow.AchievementsButtonClick");
        // Opening achievements logs the unlocked ones, and GotEnding3 is among them.
        Assert.Contains("[log] Achievements unlocked: GotEnding3", Lines);
    }
}
