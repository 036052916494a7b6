using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game-wide services (save data, settings, texts, timers) and the current scene's room,
/// game canvas and collisions group. It is created on first use and survives scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only set by the Instance getter and Awake; a copy placed in a scene by hand is not expected.
    /// </summary>
    private static GameManager _Instance;
    private static bool _HasBeenDestroyed;
    private GameManager() { }

    public GameData GameData { get; private set; }
    /// <summary>
    /// The current game state, read from GameData every time because a new game replaces it.
    /// </summary>
    public GameState GameState { get { return GameData.GameState; } }
    public GameSettings GameSettings { get; private set; }
    public LocalizationManager LocalizationManager { get; private set; }
    public TimingManager TimingManager { get; private set; }

    /// <summary>
    /// Room, game canvas and collisions group of the loaded scene, found when the scene loads,
    /// before its Room starts; the canvas and group are null when the scene has none.
    /// </summary>
    public Room CurrentRoom { get; private set; }
    public Canvas GameCanvas { get; private set; }
    public GameObject CollisionsGroup { get; private set; }

    /// <summary>
    /// True once the manager has been destroyed (e.g. at quit), so callers in OnDestroy don't
    /// create a new one; false again when a new one is made.
    /// </summary>
    public static bool HasBeenDestroyed { get { return _HasBeenDestroyed; } }

    /// <summary>
    /// Lazily creates the manager on first access, on its own object kept across scene loads.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject ManagerObject = new GameObject("GameManager");
                DontDestroyOnLoad(ManagerObject);

                _Instance = ManagerObject.AddComponent<GameManager>();
            }

            return _Instance;
        }
    }

    //=========================================================================

    /// <summary>
    /// Creates the services and applies the saved settings. The instance is set first, so a service
    /// reaching GameManager.Instance meanwhile does not create a second manager.
    /// </summary>
    private void Awake()
    {
        _Instance = this;
        _HasBeenDestroyed = false;

        GameData = new FileGameData();
        GameSettings = new GameSettings();
        LocalizationManager = new LocalizationManager();
        TimingManager = new TimingManager();

        ApplySettings();

        SceneManager.sceneLoaded += SceneManager_sceneLoaded;

        // The scene that created the manager has already loaded.
        FindSceneObjects();
    }

    /// <summary>
    /// The game timer and the timers advance only while the timers are enabled (not paused).
    /// </summary>
    private void Update()
    {
        if (TimingManager.IsEnabled)
        {
            GameState.ProcessGameTimers(Time.deltaTime);
        }

        TimingManager.ProcessTimers();
    }

    private void OnDestroy()
    {
        _HasBeenDestroyed = true;

        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    //=========================================================================

    /// <summary>
    /// Pending timers belong to the scene that set them, and the new scene's objects replace the
    /// old ones.
    /// </summary>
    private void SceneManager_sceneLoaded(Scene LoadedScene, LoadSceneMode Mode)
    {
        TimingManager.ClearTimers();

        FindSceneObjects();
    }

    private void FindSceneObjects()
    {
        // A scene without a room (one whose room is in another part of the program) keeps the last
        // one: the UI that outlives it still asks whether it is paused.
        Room SceneRoom = FindObjectOfType<Room>();
        if (SceneRoom != null)
        {
            CurrentRoom = SceneRoom;
        }

        GameObject GameCanvasObject = GameObject.Find("GameCanvas");
        GameCanvas = (GameCanvasObject != null ? GameCanvasObject.GetComponent<Canvas>() : null);

        CollisionsGroup = GameObject.Find("Collisions");
    }

    /// <summary>
    /// Applies the saved settings: resolution and full screen, language and XInput (the sound
    /// manager takes the volumes when it starts).
    /// </summary>
    private void ApplySettings()
    {
        GameSettingsData Data = GameSettings.Data;

        SettingsFrameBase.ApplyResolution(Data);

        LocalizationManager.Language = Data.Language;

        InputManager.Instance.EnableXInput = Data.EnableXInput;
    }

    //=========================================================================

    /// <summary>
    /// Start of play (new or continued game): the game timer runs, the timers are enabled and the
    /// system cursor is hidden and confined to the window.
    /// </summary>
    public void EnterInGame()
    {
        GameState.StartGameTimers();
        TimingManager.IsEnabled = true;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
    }

    /// <summary>
    /// Leaves play for the main menu: stops the game timer, destroys the UI (the next game builds a
    /// new one), gives the system cursor back and loads the main menu, which reloads the saved data.
    /// </summary>
    /// <param name="IsPaused">True when leaving from the pause menu: its resume callback never runs
    /// on this path, so the timers are enabled again here.</param>
    public void ExitInGame(bool IsPaused)
    {
        GameState.StopGameTimers();

        if (IsPaused)
        {
            TimingManager.IsEnabled = true;
        }

        UIManager.Instance.DestroyUI();

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        Globals.LoadScene(Globals.Scenes.MainMenu);
    }
}
