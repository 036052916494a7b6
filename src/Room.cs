/*
 * Base behaviour for a room scene. Start resets the UI, enables pausing, pushes this room's reverb
 * size to the sound manager and calls EnterRoom. Each frame, Update runs the overridable
 * ProcessRoomStates unless a scene load is pending, the game is paused or a pop-up holds
 * LockRoomInteraction. The pop-up helpers set that lock, and usually clear CanPause, hide the
 * inventory, and undo each of these in the completion callback they pass to the UI managers. Scene
 * loads can play a sound, a radial blur and a fade first; FinishGame records an ending, saves and
 * moves to the final scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public class Room : MonoBehaviour
{
    [SerializeField, Header("Generic Room Properties")]
    private Cubemap _EnvironmentMap;
    public Cubemap EnvironmentMap
    {
        get { return _EnvironmentMap; }
    }

    [SerializeField]
    private AudioClip DoorAudioClip;
    [SerializeField]
    private AudioClip AlternateTransitionAudioClip;
    /// <summary>
    /// Set while a video or any pop-up is open; while true, Update still polls pause input but
    /// skips ProcessRoomStates.
    /// </summary>
    private bool LockRoomInteraction;

    /// <summary>
    /// Both are left to derived rooms: EnterRoom resets SubState to 0, and nothing here sets
    /// timeToExecute.
    /// </summary>
    protected double timeToExecute;
    protected int SubState;

    /// <summary>
    /// Copied to SoundManager.ReverbRoomSize in Start, so each room applies its own reverb when it
    /// loads.
    /// </summary>
    [SerializeField, Range(-10000, 0)]
    private float ReverbRoomSize = -3000;

    /// <summary>
    /// Set by SetTransition and never cleared here, so Update does nothing from then until the
    /// scene changes.
    /// </summary>
    private bool WaitingToLoadScene;

    #region Rooms
    private void Start()
    {
        // UI reset and pause setup run before EnterRoom, so a derived room's entry code sees a
        // fresh UI and CanPause already true, and may turn it off again.
        InitializeUI();
        InitializePause();
        SoundManager.Instance.ReverbRoomSize = ReverbRoomSize;

        EnterRoom();
    }

    private void OnDestroy()
    {
        // ExitRoom runs when this room object is destroyed, for example when the scene is
        // replaced, which gives derived rooms a cleanup hook.
        ExitRoom();
    }

    private void Update()
    {
        if (WaitingToLoadScene == true)
        {
            return;
        }

        if (_IsPaused == true)
        {
            return;
        }

        // Pause input is only polled while not paused; resuming happens through the PauseManager
        // callback, not here.
        ProcessPause();

        // Checked again because ProcessPause may have paused the game on this very frame, in which
        // case the room logic is skipped.
        if (_IsPaused == true)
        {
            return;
        }

        // The lock is checked after pause handling, so pop-ups that leave CanPause true, such as
        // the item or numeric window, can still be paused.
        if (LockRoomInteraction == true)
        {
            return;
        }

        ProcessRoomStates();
    }

    protected virtual void EnterRoom()
    {
        // Overrides that call the base method start their state machine at SubState 0 on every
        // room entry.
        SubState = 0;
    }

    protected virtual void ProcessRoomStates()
    { }

    protected virtual void ExitRoom()
    { }
    #endregion

    #region UI
    private void InitializeUI()
    {
        UIManager.Instance.ResetUI();
    }

    protected bool Interact()
    {
        return InputManager.Instance.Interact;
    }

    protected bool CheckInteraction(InteractableObject Object)
    {
        return UIManager.Instance.Cursor.CheckInteraction(Object);
    }

    protected string GetText(string TextID)
    {
        return GameManager.Instance.LocalizationManager.GetText(TextID);
    }

    /// <summary>
    /// The description methods enable the custom cursor and activate CollisionsGroup, while the
    /// interaction-text methods deactivate it, so the group is active only after a description has
    /// been set.
    /// </summary>
    protected void SetDescriptionText(string Text)
    {
        UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Enabled);

        UIManager.Instance.TextBoxManager.SetDescriptionText(Text);

        GameManager.Instance.CollisionsGroup.SetActive(true);
    }

    protected void SetLocalizedDescriptionText(string TextID)
    {
        UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Enabled);

        UIManager.Instance.TextBoxManager.SetLocalizedDescriptionText(TextID);

        GameManager.Instance.CollisionsGroup.SetActive(true);
    }

    /// <summary>
    /// Defaults to a disabled cursor with the input button shown.
    /// </summary>
    protected void SetInteractionText(string Text)
    {
        SetInteractionText(Text, CursorBehaviour.CursorModes.Disabled, true);
    }

    protected void SetInteractionText(string Text, CursorBehaviour.CursorModes CursorMode)
    {
        SetInteractionText(Text, CursorMode, true);
    }

    protected void SetInteractionText(string Text, CursorBehaviour.CursorModes CursorMode, bool ShowInputButton)
    {
        UIManager.Instance.Cursor.SetCursorMode(CursorMode);

        UIManager.Instance.TextBoxManager.SetInteractionText(Text, ShowInputButton);

        GameManager.Instance.CollisionsGroup.SetActive(false);
    }

    protected void SetLocalizedInteractionText(string TextID)
    {
        SetLocalizedInteractionText(TextID, CursorBehaviour.CursorModes.Disabled, true);
    }

    protected void SetLocalizedInteractionText(string TextID, CursorBehaviour.CursorModes CursorMode)
    {
        SetLocalizedInteractionText(TextID, CursorMode, true);
    }

    protected void SetLocalizedInteractionText(string TextID, CursorBehaviour.CursorModes CursorMode, bool ShowInputButton)
    {
        UIManager.Instance.Cursor.SetCursorMode(CursorMode);

        UIManager.Instance.TextBoxManager.SetLocalizedInteractionText(TextID, ShowInputButton);

        GameManager.Instance.CollisionsGroup.SetActive(false);
    }

    protected void ForceHideTextBox(bool Value)
    {
        UIManager.Instance.TextBoxManager.ForceHide(Value);
    }

    protected void SetInteractionTextColor(Color TextColor)
    {
        UIManager.Instance.TextBoxManager.SetInteractionTextColor(TextColor);
    }

    /// <summary>
    /// Toggles the image's GameObject, so passing false hides the image and all of its children.
    /// </summary>
    protected void ShowImage(Image Image, bool Value = true)
    {
        Image.gameObject.SetActive(Value);
    }
    #endregion

    #region Video
    /// <summary>
    /// Locks room logic and pausing, hides the UI through the canvas alpha and disables the cursor;
    /// the cursor mode in use beforehand is captured so the finish callback can restore it.
    /// </summary>
    public void PlayVideo(VideoClip VideoClipToPlay, bool StopOnFinish, bool EnableUIAfterFinish, System.Action OnFinishCallback)
    {
        LockRoomInteraction = true;
        CanPause = false;

        UIManager.Instance.UICanvasGroup.alpha = 0;
        CursorBehaviour.CursorModes CursorMode = UIManager.Instance.Cursor.CurrentCursorMode;
        UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Disabled);

        VideoPlayerManager.Instance.PlayVideo(VideoClipToPlay, StopOnFinish, () =>
        {
            LockRoomInteraction = false;
            CanPause = true;

            // When EnableUIAfterFinish is false, the UI stays at alpha 0 and the cursor stays
            // disabled for the caller to restore, for example in OnFinishCallback; the lock and
            // pausing are released either way.
            if (EnableUIAfterFinish == true)
            {
                UIManager.Instance.UICanvasGroup.alpha = 1;
                UIManager.Instance.Cursor.SetCursorMode(CursorMode);
            }


            if (OnFinishCallback != null)
            {
                OnFinishCallback();
            }
        });
    }
    #endregion

    #region PopUps
    /// <summary>
    /// Shows the item pop-up with the inventory hidden; CanPause is left unchanged, so the game can
    /// still be paused over it.
    /// </summary>
    protected void GetItem(ItemsData.ItemIDs ItemID)
    {
        LockRoomInteraction = true;
        UIManager.Instance.InventoryManager.ForceHide(true);

        UIManager.Instance.GetItemManager.Show(ItemID, () =>
        {
            LockRoomInteraction = false;
            UIManager.Instance.InventoryManager.ForceHide(false);
        });
    }

    protected void ShowInventoryHelp()
    {
        LockRoomInteraction = true;
        UIManager.Instance.InventoryManager.ForceHide(true);

        UIManager.Instance.InventoryHelpManager.Show(() =>
        {
            LockRoomInteraction = false;
            UIManager.Instance.InventoryManager.ForceHide(false);
        });
    }

    /// <summary>
    /// Codes, length and default code are passed straight to the numeric window; the callback is
    /// optional and gets the index of the matching code (-1 for none) plus the entered code.
    /// </summary>
    protected void ShowNumericInput(NumericInputManager.InputModes InputMode, NumericInputManager.CodeInfo[] Codes, int CodeLength, sbyte[] DefaultCode, NumericInputManager.ExitWindowDelegate ExitWindowCallback)
    {
        LockRoomInteraction = true;
        UIManager.Instance.InventoryManager.ForceHide(true);

        // The lock and the hidden inventory are released before the caller's callback runs, so
        // that callback can open another pop-up, which will set them again.
        UIManager.Instance.NumericInputManager.Show(InputMode, Codes, CodeLength, DefaultCode, (CorrectCodeIndex, EnteredCode) =>
        {
            LockRoomInteraction = false;
            UIManager.Instance.InventoryManager.ForceHide(false);

            if (ExitWindowCallback != null)
            {
                ExitWindowCallback(CorrectCodeIndex, EnteredCode);
            }
        });
    }

    /// <summary>
    /// Unlike GetItem and ShowNumericInput, this window also blocks pausing until it closes.
    /// </summary>
    protected void ShowTextInput(string Description, string Placeholder, System.Action<string> ExitWindowCallback)
    {
        LockRoomInteraction = true;
        CanPause = false;
        UIManager.Instance.InventoryManager.ForceHide(true);

        UIManager.Instance.TextInputManager.Show(Description, Placeholder, (Result) =>
        {
            LockRoomInteraction = false;
            CanPause = true;
            UIManager.Instance.InventoryManager.ForceHide(false);

            if (ExitWindowCallback != null)
            {
                ExitWindowCallback(Result);
            }
        });
    }

    public enum SaveResults
    {
        SaveSuccess,
        SaveError,
        SaveCanceled,
    }
    /// <summary>
    /// Asks a two-option question where index 0 is GetText("no") and index 1 is GetText("yes"); 0
    /// is passed in the position that ShowQuestionWindow uses for the input delay.
    /// </summary>
    protected void ShowSaveWindow(Globals.Scenes Location, System.Action<SaveResults> ExitWindowCallback)
    {
        LockRoomInteraction = true;
        CanPause = false;
        UIManager.Instance.InventoryManager.ForceHide(true);

        UIManager.Instance.QuestionWindowManager.Show(GetText("guardar"), new string[] { GetText("no"), GetText("yes") }, 0, (SelectedOptionIndex) =>
        {
            LockRoomInteraction = false;
            CanPause = true;
            UIManager.Instance.InventoryManager.ForceHide(false);

            switch (SelectedOptionIndex)
            {
                // Index 0 reports a cancel without saving; an index other than 0 or 1 matches no
                // case, so the callback is not invoked.
                case 0:
                    if (ExitWindowCallback != null)
                    {
                        ExitWindowCallback(SaveResults.SaveCanceled);
                    }
                    break;
                case 1:
                    // Marks a saved game as present and records Location as the room to resume in
                    // before saving, so both are part of what is stored. A Success result maps to
                    // SaveSuccess and any other result to SaveError.
                    GameManager.Instance.GameState.IsThereGameState = true;
                    GameManager.Instance.GameState.SaveRoom = Location;
                    GameData.SaveResult SavingResult = GameManager.Instance.GameData.Save(true);

                    if (ExitWindowCallback != null)
                    {
                        ExitWindowCallback((SavingResult == GameData.SaveResult.Success ? SaveResults.SaveSuccess : SaveResults.SaveError));
                    }
                    break;
            }
        });
    }

    /// <summary>
    /// Named callers leave out the input delay (none) and may focus another option than the default.
    /// </summary>
    protected void ShowQuestionWindow(string QuestionString, string[] OptionsStrings, float InputDelay = 0f, System.Action<int> onOptionSelected = null, int defaultFocusedOption = -1)
    {
        LockRoomInteraction = true;
        CanPause = false;
        UIManager.Instance.InventoryManager.ForceHide(true);

        UIManager.Instance.QuestionWindowManager.Show(QuestionString, OptionsStrings, InputDelay, (SelectedOptionIndex) =>
        {
            LockRoomInteraction = false;
            CanPause = true;
            UIManager.Instance.InventoryManager.ForceHide(false);

            if (onOptionSelected != null)
            {
                onOptionSelected(SelectedOptionIndex);
            }
        }, defaultFocusedOption);
    }
    #endregion

    #region Load Scene
    protected enum TransitionType
    {
        None,
        Door,
        DoorLight,
        AlternateTransition
    }

    /// <summary>
    /// Without an explicit centre, the blur is centred on the cursor's viewport position at the
    /// moment of the call.
    /// </summary>
    protected void LoadScene(Globals.Scenes Scene, TransitionType Transition)
    {
        LoadScene(Scene, Transition, UIManager.Instance.Cursor.ViewportCursorPosition);
    }

    protected void LoadScene(Globals.Scenes Scene, TransitionType Transition, Vector2 BlurCenter)
    {
        switch (Transition)
        {
            // None loads immediately with no sound, blur or fade, and ignores BlurCenter.
            case TransitionType.None:
                Globals.LoadScene(Scene);
                break;
            case TransitionType.Door:
                // Door and AlternateTransition fade to black and DoorLight fades to white; both
                // door types share DoorAudioClip.
                SetTransition(DoorAudioClip, BlurCenter, Color.black, Scene);
                break;
            case TransitionType.DoorLight:
                SetTransition(DoorAudioClip, BlurCenter, Color.white, Scene);
                break;
            case TransitionType.AlternateTransition:
                SetTransition(AlternateTransitionAudioClip, BlurCenter, Color.black, Scene);
                break;
        }
    }

    /// <summary>
    /// Pausing is disabled and WaitingToLoadScene is set first, so Update stays idle during the
    /// fade; the scene loads only in the fade's completion callback. A null clip simply skips the
    /// sound.
    /// </summary>
    private void SetTransition(AudioClip Clip, Vector2 BlurCenter, Color FadeColor, Globals.Scenes Scene)
    {
        CanPause = false;
        WaitingToLoadScene = true;
        UIManager.Instance.InventoryManager.ForceHide(true);

        if (Clip != null)
        {
            SoundManager.Instance.PlaySound(Clip);
        }

        // Camera.main must carry a RadialBlur component, because GetComponent returns null when it
        // is missing.
        Camera.main.GetComponent<RadialBlur>().SetRadialBlurTransition(BlurCenter, 0.5f, 1);
        UIManager.Instance.FadeManager.SetFade(1, FadeColor, 1, () =>
        {
            Globals.LoadScene(Scene);
        });
    }
    #endregion

    #region Pause
    public bool IsPaused
    {
        get { return _IsPaused; }
    }

    private bool _IsPaused;
    /// <summary>
    /// The cursor mode in use before pausing, restored by the resume callback.
    /// </summary>
    private CursorBehaviour.CursorModes PreviousCursorMode;

    private void InitializePause()
    {
        CanPause = true;
        _IsPaused = false;
    }

    private void ProcessPause()
    {
        if (InputManager.Instance.Pause == true)
        {
            Pause();
        }
    }

    /// <summary>
    /// Cleared by PlayVideo, the text, save and question windows, and scene transitions; while it
    /// is false, Pause returns without effect.
    /// </summary>
    protected bool CanPause;
    public void Pause()
    {
        if (CanPause == false)
        {
            return;
        }

        _IsPaused = true;

        PreviousCursorMode = UIManager.Instance.Cursor.CurrentCursorMode;
        UIManager.Instance.Cursor.SetCursorMode(CursorBehaviour.CursorModes.Disabled);
        // Kept too, so resuming leaves the inventory hidden while a pop-up is still open.
        bool WasInventoryForcedHidden = UIManager.Instance.InventoryManager.ForcedHidden;
        UIManager.Instance.InventoryManager.ForceHide(true);

        // Game timing is suspended and the system cursor is shown and unlocked for the pause menu;
        // the resume callback reverses each of these steps and confines the system cursor again.
        GameManager.Instance.TimingManager.IsEnabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        UIManager.Instance.PauseManager.Show(() =>
        {
            UIManager.Instance.Cursor.SetCursorMode(PreviousCursorMode);
            UIManager.Instance.InventoryManager.ForceHide(WasInventoryForcedHidden);

            GameManager.Instance.TimingManager.IsEnabled = true;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Confined;

            _IsPaused = false;
        });
    }
    #endregion

    #region Game Finish
    protected enum Endings
    {
        Ending1,
        Ending2,
        Ending3,
        Ending4,
        Ending5,
        Ending6
    }

    /// <summary>
    /// Stops the game timers first so the time read below is final. Each case then flags its ending
    /// in GameData, grants the matching achievement, and uploads the timer value to that ending's
    /// leaderboard unless the timer reports tampering.
    /// </summary>
    protected void FinishGame(Endings Ending)
    {
        GameManager.Instance.GameState.StopGameTimers();

        switch (Ending)
        {
            case Endings.Ending1:
                GameManager.Instance.GameData.Ending1 = 1;
                Achievements.GotEnding1();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_1_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
            case Endings.Ending2:
                GameManager.Instance.GameData.Ending2 = 1;
                Achievements.GotEnding2();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_2_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
            case Endings.Ending3:
                GameManager.Instance.GameData.Ending3 = 1;
                Achievements.GotEnding3();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_3_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
            case Endings.Ending4:
                GameManager.Instance.GameData.Ending4 = 1;
                Achievements.GotEnding4();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_4_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
            case Endings.Ending5:
                GameManager.Instance.GameData.Ending5 = 1;
                Achievements.GotEnding5();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_5_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
            case Endings.Ending6:
                GameManager.Instance.GameData.Ending6 = 1;
                Achievements.GotEnding6();

                if (GameManager.Instance.GameState.GameTimer.IsTampered == false)
                {
                    Leaderboards.UploadTime(Leaderboards_Base.LeaderBoards.LEADERBOARD_ENDING_6_TIME, GameManager.Instance.GameState.GameTimer.Value);
                }
                break;
        }

        // Stores the current playthrough number as the total; for example, finishing the third run
        // stores 3.
        GameManager.Instance.GameData.TotalPlaythroughs = GameManager.Instance.GameState.CurrentPlaythrough;

        GameManager.Instance.GameData.Save(false);
        // The ending flag has already been set above, so the all-endings check counts the ending
        // just reached.
        if (GameManager.Instance.GameData.AreAllEndingsCompleted == true)
        {
            Achievements.GotAllEndings();
        }

        // Granted once the recorded total reaches 10 or more.
        if (GameManager.Instance.GameData.TotalPlaythroughs >= 10)
        {
            Achievements.FinishedGame10Times();
        }

        // The None transition loads the scene immediately, so no fade or blur runs after the UI
        // has been destroyed.
        UIManager.Instance.DestroyUI();
        LoadScene(Globals.Scenes.FINALCALIFICACION, TransitionType.None);
    }
    #endregion
}
