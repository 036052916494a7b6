/*
 * Plays rooms through the GameTest host and checks the room UI that all rooms share. Most tests
 * set game state first, open a room and wait for it to start. They then drive it with Run commands
 * (clicks, keys, mouse moves, typing, waits) and assert on shown texts, window states, game state
 * fields and captured lines. The helpers read the numeric window's digits, enter a code by
 * up-arrow clicks, hold a key across a check and count interaction texts. Several tests add their
 * waits together to land before or after a timer, a wait or a clip ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The room framework and its windows: hotspots, item pop-up and
/// inventory, numeric and text input, question and save windows, pause, scene transitions and videos;
/// then the rules they rest on.
/// </summary>
public class RoomFrameworkTests : GameTest
{
    /// <summary>
    /// Read through Instance on every use, because the in-game UI is destroyed on leaving play and
    /// rebuilt by the next game.
    /// </summary>
    private static UIManager UI { get { return UIManager.Instance; } }

    private static sbyte[] EnteredDigits()
    {
        // One sbyte per digit position, left to right, in the same order the asserts compare them.
        return Field<sbyte[]>(UI.NumericInputManager, "CurrentCode");
    }

    /// <summary>Enters Code into the open numeric window by clicking each digit's up arrow (digits start at 0).</summary>
    private void EnterCode(string Code)
    {
        // Each digit is reached by clicking its up arrow Code[i] times from 0. For example, "1956"
        // means 1, 9, 5 and 6 clicks on arrows 0 to 3. This only works while the window starts at
        // all zeros.
        for (int i = 0; i < Code.Length; i++)
            for (int Up = 0; Up < Code[i] - '0'; Up++)
                Run("click UpArrow[" + i + "]");
    }

    /// <summary>Runs Check while Key is held (the host's `hold` releases before the next command).</summary>
    private void WhileHeld(KeyCode Key, Action Check)
    {
        // The key is set directly on Input and held across a 0.2 s wait, so the game sees it down
        // during Check. The 0.1 s after release lets the release register before the next step.
        Input.SetKey(Key, true);
        Run("wait 0.2");
        Check();
        Input.SetKey(Key, false);
        Run("wait 0.1");
    }

    private int InteractionTexts()
    {
        // Every interaction text logs one line with this prefix, so the count is how many such
        // texts were shown.
        return Lines.Count(L => L.StartsWith("[text] InteractionTextContent"));
    }

    // ============================== jobs

    [Fact]
    public void HotspotRunsItsStateOnlyOnHoverAndInteractAndTextModesSwitchTheCollisions()
    {
        Open("Office");
        Run("wait 0.5");
        // The collisions are on while the room waits for input.
        Assert.True(Game.CollisionsGroup.activeSelf);

        // Hovering without interacting, and interacting over no hotspot, run nothing.
        Vector3 Pig = Field<InteractableObject>(Find<Office_Room>(), "PigIO").transform.position;
        // The mouse rests over the pig, then moves to 5,700, away from the hotspots, before
        // Return. Neither the hover nor the key may start a state.
        Run("mouse " + Pig.x + " " + Pig.y, "wait 0.5", "mouse 5 700", "wait 0.1", "key Return", "wait 0.2");
        Assert.Equal(0, InteractionTexts());

        // Only the pig's state runs (ten hotspots are checked in the same frame).
        Run("click PigIO");
        Assert.True(Shown("[despacho_9]"));
        Assert.Equal(1, InteractionTexts());
        // The interaction text turns the collisions off until Return dismisses it.
        Assert.False(Game.CollisionsGroup.activeSelf);

        Run("key Return", "wait 0.2");
        Assert.True(Game.CollisionsGroup.activeSelf);
    }

    [Fact]
    public void GetItemShowsThePopUpAndLocksTheRoomUntilInteractAfterItsWait()
    {
        Open("Bedroom_1");
        // The click and a Return lead to the pop-up. Pliers at 1 means the item is now carried.
        Run("wait 0.5", "click DrawersIO", "key Return", "wait 0.1");
        Assert.True(Shown("[item_pliers]"));
        Assert.Equal(1, State.Pliers);

        // Within the wait: interact keeps the pop-up, and the room's hotspots are locked.
        Run("key Return", "click DrawersIO", "wait 0.2");
        Assert.Equal("Open", WindowState(UI.GetItemManager));
        Assert.False(Shown("[dorm1_4]"));

        // The extra second takes the pop-up past its wait, so Return now closes it and the room
        // answers clicks again.
        Run("wait 1", "key Return", "wait 0.2");
        Assert.Equal("Hidden", WindowState(UI.GetItemManager));
        Run("click DrawersIO");
        Assert.True(Shown("[dorm1_4]"));
    }

    [Fact]
    public void InventoryHeldWithTabShowsTheItemsTheGameStateHolds()
    {
        State.Pliers = 1;
        State.MasterKey = 2;
        State.Battery1 = 2;     // placed in the remote: no longer carried
        Open("Office");
        Run("wait 0.5");

        InventoryManager Inventory = UI.InventoryManager;
        Image[] Images = Field<Image[]>(Inventory, "ItemImages");
        ItemsData Data = Field<ItemsData>(Inventory, "Data");
        WhileHeld(KeyCode.Tab, () =>
        {
            Assert.Equal(1f, Inventory.GetComponent<CanvasGroup>().alpha);
            Assert.Same(Data.GetItem(ItemsData.ItemIDs.Pliers).ItemSprite, Images[0].sprite);
            Assert.Same(Data.GetItem(ItemsData.ItemIDs.MasterKey).ItemSprite, Images[1].sprite);
            // Battery1 at 2 is not carried, so only two slots fill and the third image is
            // disabled.
            Assert.False(Images[2].enabled);
        });
        // Releasing Tab hides the inventory again.
        Assert.Equal(0f, Inventory.GetComponent<CanvasGroup>().alpha);

        // The pliers are used up: the next look shows what the state holds now.
        State.Pliers = 2;
        WhileHeld(KeyCode.Tab, () =>
        {
            // The master key moves up to the first slot. The slots are refilled from the state on
            // each look, not kept from the last one.
            Assert.Same(Data.GetItem(ItemsData.ItemIDs.MasterKey).ItemSprite, Images[0].sprite);
            Assert.False(Images[1].enabled);
        });
    }

    [Theory]
    [InlineData(1, "1956", true)]
    [InlineData(1, "1955", false)]
    [InlineData(0, "1956", false)]  // newspaper not read: its code does not count
    [InlineData(2, "1990", true)]   // the books' code: also switches the TV video
    public void JewelleryBoxCodeGivesTheBatteryOnlyWhenRightAndValid(byte Document, string Code, bool Opens)
    {
        // Per the inline data, Document decides which code counts: 1 for 1956, 2 for 1990, and
        // none for 0.
        State.Document = Document;
        Open("Office");
        // This first up-arrow click comes before the keypad opens; it is one of the two refused
        // clicks counted below.
        Run("wait 0.5", "click UpArrow[0]", "click JewelryBoxIO", "wait 0.5");
        EnterCode(Code);
        if (!Opens)
            Run("key Backspace");
        Run("wait 0.5", "click UpArrow[1]");
        // The closed keypad takes no clicks, before it opens (its code not set yet) and after it closes.
        Assert.Equal(Code[1] - '0', EnteredDigits()[1]);
        Assert.Equal(2, Lines.RemoveAll(L => L.StartsWith("[host] click UpArrow[") && L.EndsWith("its window takes no clicks, nothing happens")));

        Assert.Equal(Opens, Shown("[item_battery]"));
        Assert.Equal(!Opens, Shown("[despacho_4]"));
        // The wait takes the pop-up or text past its delay, and two Returns dismiss what is shown
        // before the state is checked.
        Run("wait 1", "key Return", "wait 0.2", "key Return", "wait 0.2");
        Assert.Equal(Opens ? 1 : 0, State.Battery2);
        // Only the 1990 case sets AlternateTVVideo.
        Assert.Equal(Code == "1990" ? 1 : 0, State.AlternateTVVideo);
    }

    [Theory]
    [InlineData("[DESPACHOA_7]", 1)]
    [InlineData("[despacho_7]", 0)]
    public void OfficeAComputerAcceptsItsPasswordLowerCasedAndSetsCapsulesSeen(string Typed, byte Seen)
    {
        Open("Office_A");
        // Only the first case's text is accepted. It is typed in upper case, so the answer is
        // compared in lower case.
        Run("wait 0.5", "click ComputerIO", "wait 0.5", "type " + Typed, "wait 0.2", "key Return", "wait 0.5");
        Assert.Equal(Seen == 1, Shown("[despachoa_8]"));
        Assert.Equal(Seen == 0, Shown("[despachoa_4]"));

        Run("key Return", "wait 0.3");
        // CapsulesSeen is checked after the answer text is dismissed.
        Assert.Equal(Seen, State.CapsulesSeen);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void SaveWindowYesSavesAtTheLocationNoCancels(int Option, bool Saves)
    {
        Open("Corridor");
        // Because it is set after the file was read, the file can only hold 1 if the save happens
        // now.
        State.Sweater = 1;     // changed in play, after the save file was read
        // By keys: Return takes the selected option, the first; Right selects the second.
        Run("wait 0.5", "click PictureSymbolIO", "key Return", "wait 0.5", Option == 1 ? "key RightArrow" : "wait 0", "key Return", "wait 0.5");

        // A fresh FileGameData reads the file, so the asserts see what is on disk and not the
        // in-memory state.
        var Saved = new FileGameData();
        Assert.Equal(GameData.LoadResult.Success, Saved.Load());
        Assert.Equal(Saves, Saved.GameState.IsThereGameState);
        Assert.Equal(Saves ? 1 : 0, Saved.GameState.Sweater);
        if (Saves)
            Assert.Equal(Globals.Scenes.Corridor, Saved.GameState.SaveRoom);
        Assert.Equal(Saves, Shown("[g_correcto]"));

        // Either way the room takes input again (the mouse is moved off the picture first).
        Run("mouse 5 700", "wait 0.1", "key Return", "wait 0.2", "click PictureIO");
        Assert.True(Shown("[pasillo_4]"));
    }

    [Fact]
    public void PauseKeyOpensThePauseFreezesTimersAndTheGameTimerAndResumes()
    {
        Open("OldSchool");      // its first state waits on a 2 s timer
        Run("wait 0.3", "key Escape");
        Room Room = Find<Room>();
        Assert.True(Room.IsPaused);
        // Captured once the pause is in effect; 3 s later the value must be unchanged.
        TimeSpan Frozen = State.GameTimer.Value;

        Run("wait 3");
        Assert.Equal(Frozen, State.GameTimer.Value);

        // 0.8 s of play after resuming: the 2 s timer has not ended.
        Run("key Escape", "wait 0.5");
        Assert.False(Room.IsPaused);
        Assert.True(State.GameTimer.Value > Frozen);
        Assert.False(Shown("[oldschool_exterior_1]"));
        // That makes 0.3 + 0.5 + 1.5 = 2.3 s of unpaused play, past the 2 s timer.
        Run("wait 1.5");
        Assert.True(Shown("[oldschool_exterior_1]"));
    }

    [Fact]
    public void PauseMenuExitGoesBackToTheMenuAndTheNextGamesTimersRun()
    {
        Open("OldSchool");
        UIManager InGameUI = UI;
        // Exit asks for confirmation, and confirming in the back-to-menu window leaves play.
        Run("wait 0.3", "key Escape", "wait 0.2", "call PauseManager.Exit", "wait 0.2", "call BackToMenuWindowManager.ConfirmButtonClick", "wait 0.2");
        Assert.Equal("MainMenu", SceneName);
        // Timing must be enabled again in the menu, or the next game's timers would not run.
        Assert.True(Game.TimingManager.IsEnabled);
        Assert.True(InGameUI == null);      // destroyed: the next game builds its own

        Run("call MainMenuManager.NewGameButtonClick", "wait 2.5");
        Assert.Equal("Intro", SceneName);
        Open("OldSchool");
        // 2.5 s passes the first state's 2 s timer. The game timer is also past 2 s, so neither
        // stayed frozen from the earlier pause.
        Run("wait 2.5");
        Assert.True(Shown("[oldschool_exterior_1]"));
        Assert.True(State.GameTimer.Value > TimeSpan.FromSeconds(2));
    }

    [Fact]
    public void DoorTransitionPlaysTheDoorSoundBlursFadesAndLoadsTheTarget()
    {
        Open("Corridor");
        // Half a second after the click, the door sound has played but the old scene is still
        // loaded, partway through the blur and the fade.
        Run("wait 0.5", "click Bedroom2DoorIO", "wait 0.5");
        Assert.Contains(Lines, L => L.StartsWith("[audio]") && L.EndsWith("DoorAudioClip"));
        Assert.Equal("Corridor", SceneName);
        Assert.True(Field<float>(Camera.main.GetComponent<RadialBlur>(), "Amount") > 0);
        Image Fade = UI.FadeManager.GetComponent<Image>();
        Assert.True(Fade.enabled && Fade.color.a > 0 && Fade.color.a < 1);

        // At 0.5 + 0.7 = 1.2 s after the click, the target scene is loaded.
        Run("wait 0.7");
        Assert.Equal("Bedroom_2", SceneName);
    }

    [Fact]
    public void AFadeStartedByAFadesCallbackRunsToItsEnd()
    {
        Open("Corridor");
        FadeManager Fader = UI.FadeManager;
        // The second fade is started from the first fade's callback. After 1.5 s both must have
        // run, leaving the image disabled and fully clear.
        Fader.SetFade(1f, () => Fader.SetFade(0f));
        Run("wait 1.5");
        Image Fade = Fader.GetComponent<Image>();
        Assert.False(Fade.enabled);
        Assert.Equal(0f, Fade.color.a);
    }

    [Fact]
    public void TransitionNoneLoadsAtOnce()
    {
        Open("LivingRoom_A");
        // There is no wait after the click: the target loads within the same command, with no door
        // sound.
        Run("wait 0.5", "click EntranceAIO");
        Assert.Equal("EntrancesA", SceneName);
        Assert.DoesNotContain(Lines, L => L.Contains("DoorAudioClip"));
    }

    [Fact]
    public void RoomVideoPlaysLocksTheRoomThenUnlocksAndCallsBack()
    {
        Open("Kitchen_A");
        // The clip's length is set to 2 s so that the test can see the video end.
        Field<UnityEngine.Video.VideoClip>(Find<Kitchen_A_Room>(), "SymbolVideoClip").length = 2;
        // Return, not a click, starts the video in this room.
        Run("wait 0.5", "key Return", "wait 0.3");
        Assert.Contains("[video] started SymbolVideoClip", Lines);
        // The UI is hidden while the video plays.
        Assert.Equal(0f, UI.UICanvasGroup.alpha);

        Room Room = Find<Room>();
        Run("wait 0.5");
        // Mid-video, room interaction is locked and IslandSeen is still 0; both change when the
        // video ends.
        Assert.True(Field<bool>(Room, "LockRoomInteraction"));
        Assert.Equal(0, State.IslandSeen);

        // 0.3 + 0.5 + 1.5 = 2.3 s, which passes the 2 s clip.
        Run("wait 1.5");
        Assert.Contains("[video] ended SymbolVideoClip", Lines);
        Assert.False(Field<bool>(Room, "LockRoomInteraction"));
        // The end callback sets IslandSeen, and the UI comes back at full alpha.
        Assert.Equal(1, State.IslandSeen);
        Assert.Equal(1f, UI.UICanvasGroup.alpha);
        Run("click WallIO");
        Assert.True(Shown("[cocinaa_3]"));
    }

    // ============================== rules

    [Fact]
    public void CursorFollowsTheRoomsModeAndTheInputDevice()
    {
        State.Document = 1;
        Open("Office");
        Run("wait 0.5");
        GameObject Cursor = UI.Cursor.gameObject;
        Assert.True(Cursor.activeSelf);                 // description: Enabled

        Run("click PigIO");
        Assert.False(Cursor.activeSelf);                // interaction text: Disabled
        Run("key Return", "wait 0.2");
        Assert.True(Cursor.activeSelf);

        // The jewellery box's keypad: EnabledOnlyWhenUsingMouse.
        Run("click JewelryBoxIO", "wait 0.3");
        Assert.Equal(CursorBehaviour.CursorModes.EnabledOnlyWhenUsingMouse, UI.Cursor.CurrentCursorMode);
        Assert.True(Cursor.activeSelf);
        // A key press hides the cursor in this mode, and moving the mouse shows it again.
        Run("key LeftShift");
        Assert.False(Cursor.activeSelf);
        Run("mouse 300 300", "wait 0.1");
        Assert.True(Cursor.activeSelf);
    }

    [Fact]
    public void TextBoxForcedHiddenIgnoresTheHideInputUntilReleased()
    {
        Open("Office_A");
        Run("wait 0.5");
        CanvasGroup Box = UI.TextBoxManager.GetComponent<CanvasGroup>();
        // Holding H hides the text box, and releasing it brings the box back.
        WhileHeld(KeyCode.H, () => Assert.Equal(0f, Box.alpha));
        Assert.Equal(1f, Box.alpha);

        // The computer's text input forces the box hidden; releasing H must not bring it back.
        Run("click ComputerIO", "wait 0.3");
        WhileHeld(KeyCode.H, () => Assert.Equal(0f, Box.alpha));
        // The text input keeps the box forced hidden after H is released.
        Assert.Equal(0f, Box.alpha);

        Run("type x", "key Return", "wait 0.3");
        // Submitting the text input lifts the forced hide.
        Assert.Equal(1f, Box.alpha);
    }

    [Fact]
    public void InventoryIsForcedHiddenUnderThePopUpAndShowsAgainAfter()
    {
        Open("Bedroom_1");
        Run("wait 0.5", "click DrawersIO", "key Return", "wait 0.2");
        CanvasGroup Inventory = UI.InventoryManager.GetComponent<CanvasGroup>();
        // Under the pop-up, holding Tab does not show the inventory.
        WhileHeld(KeyCode.Tab, () => Assert.Equal(0f, Inventory.alpha));

        Run("wait 1", "key Return", "wait 0.3");
        WhileHeld(KeyCode.Tab, () => Assert.Equal(1f, Inventory.alpha));
    }

    [Fact]
    public void WindowRefusesToShowUnlessHiddenAndToHideUnlessOpen()
    {
        Open("Office");
        Run("wait 0.5");

        // Show while opening is refused: the first item and callback stay.
        int First = 0, Second = 0;
        UI.GetItemManager.Show(ItemsData.ItemIDs.Battery, () => First++);
        // Both calls land in the same frame, so the second Show arrives while the first window is
        // still opening. Only the battery shows, and only the first callback runs once Return
        // closes it.
        UI.GetItemManager.Show(ItemsData.ItemIDs.Pliers, () => Second++);
        Run("wait 1.2", "key Return", "wait 0.2");
        Assert.True(Shown("[item_battery]"));
        Assert.False(Shown("[item_pliers]"));
        Assert.Equal((1, 0), (First, Second));

        // Hide while opening is refused: the pause menu stays and the room stays paused.
        Room Room = Find<Room>();
        Room.Pause();
        // GoBack comes straight after Pause, while the pause window is still opening, so the hide
        // is refused.
        UI.PauseManager.GoBack();
        Run("wait 0.3");
        Assert.True(Room.IsPaused);
        Assert.Equal("Open", WindowState(UI.PauseManager));
    }

    [Fact]
    public void ItemPopUpWaitIsFrozenWhilePaused()
    {
        Open("Bedroom_1");
        // The pause lasts 2 s within the pop-up's wait, yet the wait is frozen, so the Return
        // after resuming still falls inside it.
        Run("wait 0.5", "click DrawersIO", "key Return", "key Escape", "wait 2", "key Escape", "wait 0.2", "key Return", "wait 0.2");
        Assert.Equal("Open", WindowState(UI.GetItemManager));

        // One more second of unpaused time ends the wait.
        Run("wait 1", "key Return", "wait 0.2");
        Assert.Equal("Hidden", WindowState(UI.GetItemManager));
    }

    [Fact]
    public void UnrestrictedDigitsAndSelectionWrapAndCancelGivesNoMatch()
    {
        State.Document = 1;
        Open("Office");
        Run("wait 0.5", "click JewelryBoxIO", "wait 0.5");
        // Left from the first digit selects the last; 0 - 1 = 9, 9 + 1 = 0; right from the last selects the first.
        Run("key LeftArrow", "key DownArrow");
        Assert.Equal(new sbyte[] { 0, 0, 0, 9 }, EnteredDigits());
        Run("key UpArrow", "key RightArrow", "key DownArrow");
        Assert.Equal(new sbyte[] { 9, 0, 0, 0 }, EnteredDigits());

        // Backspace cancels: the keypad closes with the no-match text.
        Run("key Backspace", "wait 0.3");
        Assert.True(Shown("[despacho_4]"));
        Assert.Equal("Hidden", WindowState(UI.NumericInputManager));
    }

    [Fact]
    public void TimeModeKeepsHoursOneToTwelveAndMinutesBelowSixty()
    {
        State.TV = 1;
        Open("LivingRoom_A");
        Run("wait 0.5", "click ClocksIO", "key Return", "wait 0.5");
        // The clock opens at 12:00.
        Assert.Equal(new sbyte[] { 1, 2, 0, 0 }, EnteredDigits());

        Run("key RightArrow", "key UpArrow");               // 13 -> 10
        Assert.Equal(new sbyte[] { 1, 0, 0, 0 }, EnteredDigits());
        Run("key DownArrow", "key LeftArrow", "key UpArrow"); // 12; tens 1 -> 0: 02
        Assert.Equal(new sbyte[] { 0, 2, 0, 0 }, EnteredDigits());
        Run("key RightArrow", "key DownArrow", "key DownArrow"); // 01 -> 09 (no 00)
        Assert.Equal(new sbyte[] { 0, 9, 0, 0 }, EnteredDigits());
        Run("key LeftArrow", "key DownArrow");              // tens 0 - 1 = 1 turns 19 into 12
        Assert.Equal(new sbyte[] { 1, 2, 0, 0 }, EnteredDigits());
        Run("key RightArrow", "key RightArrow", "key DownArrow", "key RightArrow", "key DownArrow");   // 00 - 1 in each minute digit: 59
        Assert.Equal(new sbyte[] { 1, 2, 5, 9 }, EnteredDigits());
    }

    [Fact]
    public void TemperatureModeKeepsTwentyToEighty()
    {
        State.SelectedTemperature = 25;
        Open("Laundry");
        Run("wait 0.5", "click WaterHeaterIO", "key Return", "wait 0.5");
        // The stored 25 opens with its tens digit selected.
        Run("key DownArrow");                               // 2 - 1 wraps to 8 and the units go to 0
        Assert.Equal(new sbyte[] { 8, 0 }, EnteredDigits());
        Run("key RightArrow", "key UpArrow");               // no 81
        Assert.Equal(new sbyte[] { 8, 0 }, EnteredDigits());
        Run("key LeftArrow", "key UpArrow", "key RightArrow", "key DownArrow");   // 8 + 1 wraps to 2; 0 - 1 = 9
        Assert.Equal(new sbyte[] { 2, 9 }, EnteredDigits());

        Run("key Backspace", "wait 0.3");
        // In this mode, Backspace applies the value, so 29 is written to SelectedTemperature.
        Assert.Equal(29, State.SelectedTemperature);
    }

    [Theory]
    [InlineData("video")]
    [InlineData("transition")]
    [InlineData("question")]
    public void PauseIsRefusedWhileCanPauseIsOff(string During)
    {
        // Each case leaves the room where pausing is switched off: a video playing, a door
        // transition under way, or the save question open.
        switch (During)
        {
            case "video":
                Open("Kitchen_A");
                Field<UnityEngine.Video.VideoClip>(Find<Kitchen_A_Room>(), "SymbolVideoClip").length = 2;
                Run("wait 0.5", "key Return", "wait 0.2");
                break;
            case "transition":
                Open("Corridor");
                Run("wait 0.5", "click Bedroom2DoorIO");
                break;
            case "question":
                Open("Corridor");
                Run("wait 0.5", "click PictureSymbolIO", "key Return", "wait 0.5");
                break;
        }
        Room Room = Find<Room>();
        // Both the Escape key and a direct Pause call must be refused.
        Run("key Escape");
        Room.Pause();
        Run("wait 0.3");
        Assert.False(Room.IsPaused);
        Assert.Equal("Hidden", WindowState(UI.PauseManager));
    }
}
