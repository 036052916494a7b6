/*
 * Runs the main menu. Start loads game data and switches to the alternate background and effects
 * texture once a main ending is completed. It then starts the menu music and fades in from black
 * before showing the buttons. New Game and Load Game hide the buttons and fade music and screen
 * with a radial blur and a white flash, then enter the game when the fade finishes. Settings and
 * Extras create their windows on first use and show the buttons again when closed.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class MainMenuManager: MonoBehaviour
{
    [SerializeField]
    private MainMenuBGAnimator MainMenuBGAnimator;

    [SerializeField]
    private RawImage BackgroundRawImage;
    [Space, SerializeField]
    private Text VersionText;

    [SerializeField]
    private MainMenuButtonsManager ButtonsManager;

    [SerializeField]
    private ExitWindowManager ExitWindow;

    [SerializeField]
    private FadeManager Fade, Flash;

    [Space, SerializeField]
    private GameObject SettingsCanvasPrefab, ExtrasCanvasPrefab;

    [Space, SerializeField]
    private Texture2D AlternateBGTexture;
    [SerializeField]
    private Texture2D AlternateEffectsColorTexture;

    [Space, SerializeField]
    private AudioClip MenuMusic, FlashAudioClip;

    private SettingsWindow SettingsWindow;
    private ExtrasWindow ExtrasWindow;


    void Start()
    {
        // Data is loaded before the ending flags are read here and before ButtonsManager.Show
        // reads them.
        GameManager.Instance.GameData.Load();

        if (GameManager.Instance.GameData.IsAnyOfMainEndingsCompleted)
        {
            BackgroundRawImage.texture = AlternateBGTexture;

            MainMenuBGAnimator.SetEffectsColorTexture(AlternateEffectsColorTexture);
        }

        SoundManager.Instance.PlayMusic(MenuMusic);
        SoundManager.Instance.SetMusicAttenuation(1f);

        SetVersionText();

        // The zero-length fade snaps the screen to black; the second fades it clear over 2 and
        // then shows the buttons.
        Fade.SetFade(1f, Color.black, 0f);
        Fade.SetFade(0f, Color.black, 2f, () =>
        {
            ButtonsManager.Show();
        });
    }

    #region UI Events
    public void NewGameButtonClick()
    {
        // Hiding the buttons first keeps the player from clicking again during the transition.
        ButtonsManager.HideButtons();

        SoundManager.Instance.SetMusicFade(0f, 2f);

        Camera.main.GetComponent<RadialBlur>().SetRadialBlurTransition(new Vector2(0.5f, 0.5f), 0.5f, 2f);

        // NewGame runs only once the screen is fully black.
        Fade.SetFade(1f, Color.black, 2f, () =>
        {
            NewGame();
        });

        // Flash
        Flash.SetFade(0.4f, Color.white, 0f);
        // Flash: the first call jumps to 0.4 white, and this one fades it out over 0.3.
        Flash.SetFade(0f, Color.white, 0.3f);

        SoundManager.Instance.PlaySound(FlashAudioClip);
    }

    public void LoadGameButtonClick()
    {
        ButtonsManager.HideButtons();

        SoundManager.Instance.SetMusicFade(0f, 2f);

        Camera.main.GetComponent<RadialBlur>().SetRadialBlurTransition(new Vector2(0.5f, 0.5f), 0.5f, 2f);

        Fade.SetFade(1f, Color.black, 2f, () =>
        {
            LoadGame();
        });

        // Flash
        Flash.SetFade(0.4f, Color.white, 0f);
        Flash.SetFade(0f, Color.white, 0.3f);

        SoundManager.Instance.PlaySound(FlashAudioClip);
    }

    public void SettingsButtonClick()
    {
        ButtonsManager.HideButtons();

        if (SettingsWindow == null)
        {
            GameObject SettingsCanvas = Instantiate(SettingsCanvasPrefab);
            // The window component sits two levels down the instantiated canvas, at the first
            // child of the first child. It is created once and reused.
            SettingsWindow = SettingsCanvas.transform.GetChild(0).GetChild(0).GetComponent<SettingsWindow>();
        }

        // Closing calls Show again, which rechecks which buttons to hide.
        SettingsWindow.Show(() =>
        {
            ButtonsManager.Show();
        });
    }

    public void ExtrasButtonClick()
    {
        ButtonsManager.HideButtons();

        if (ExtrasWindow == null)
        {
            GameObject ExtrasCanvas = Instantiate(ExtrasCanvasPrefab);
            ExtrasWindow = ExtrasCanvas.transform.GetChild(0).GetChild(0).GetComponent<ExtrasWindow>();
        }

        ExtrasWindow.Show(() =>
        {
            ButtonsManager.Show();
        });
    }

    public void ExitGameButtonClick()
    {
        // The button is captured before the selection is cleared, so closing the exit window can
        // restore focus to it.
        var LastSelectedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

        EventSystem.current.SetSelectedGameObject(null);

        ExitWindow.Show(() =>
        {
            LastSelectedButton.Select();
        });
    }
    #endregion

    private void NewGame()
    {
        SoundManager.Instance.StopMusic();

        // StopMusic ends playback, and attenuation is restored to 1 for the rooms that follow.
        SoundManager.Instance.SetMusicAttenuation(1f);

        // The game state is reset before entering the game, so Intro starts fresh.
        GameManager.Instance.GameData.ResetGameState();

        GameManager.Instance.EnterInGame();

        Globals.LoadScene(Globals.Scenes.Intro);
    }

    private void LoadGame()
    {
        SoundManager.Instance.StopMusic();

        SoundManager.Instance.SetMusicAttenuation(1f);

        GameManager.Instance.EnterInGame();

        // Loading resumes at the room stored in SaveRoom.
        Globals.LoadScene(GameManager.Instance.GameState.SaveRoom);
    }

    private void SetVersionText()
    {
        // Fills in the product name, the version after "v" and the company name.
        VersionText.text = string.Format("{0} v{1}  -  © 2018 {2}. All rights reserved.", Application.productName, Application.version, Application.companyName);
    }
}
