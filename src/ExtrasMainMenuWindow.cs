/*
 * Hub of the extras screen. Each sub-window button turns off the parent ExtrasWindow's cancel
 * handling, hides this menu and opens the sub-window, whose exit callback reopens this menu. Input
 * is turned back on in OnOpen, so cancel closes the whole extras screen only while this menu is
 * showing. The achievements button opens an external view and leaves the menu as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtrasMainMenuWindow : ExtrasWindowBase
{
    [Header("Extras Main Menu Properties")]
    [SerializeField]
    private GameObject NavigationGO;
    [SerializeField]
    private ExtrasWindow ExtrasWindow = null;
    [SerializeField]
    private ExtrasBackgroundWindow BackgroundWindow = null;
    [SerializeField]
    private ExtrasLeaderboardsWindow LeaderboardWindow = null;
    [SerializeField]
    private ExtrasMusicPlayerWindow MusicPlayerWindow = null;
    [SerializeField]
    private ExtrasVideoPlayerWindow VideoPlayerWindow = null;

    [Space]
    [SerializeField]
    private GameObject LeaderboardsButtonGO = null;
    [SerializeField]
    private GameObject AchievementsButtonGO = null;
    
    protected override void Awake()
    {
        // Leaderboards and achievements buttons are shown only when their platform back end is there.
        this.LeaderboardsButtonGO.SetActive(Leaderboards.Initialize());
        this.AchievementsButtonGO.SetActive(Achievements.Initialize());

        base.Awake();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Runs both on the first show and when a sub-window's callback calls Show(null), so every
        // return to the menu re-enables the parent's cancel handling.
        this.ExtrasWindow.EnableInput(true);
    }

    //**************************************************
    // Button Events
    //**************************************************
    public void HideWindow()
    {
        this.Hide();
    }

    /////////////////////// Background ////////////////////
    public void BackgroundButtonClick()
    {
        this.ExtrasWindow.EnableInput(false);
        this.Hide();
        // Only the background viewer also hides the navigation object, which is reactivated in the
        // exit callback before the menu reopens.
        this.NavigationGO.SetActive(false);

        this.BackgroundWindow.Show(() =>
        {
            this.NavigationGO.SetActive(true);
            // Show(null) replaces this menu's stored exit callback with none, so a later hide of
            // the menu runs no callback.
            this.Show(null);
        });
    }

    /////////////////////// Leaderboards ////////////////////
    public void LeaderboardsButtonClick()
    {
        this.ExtrasWindow.EnableInput(false);
        this.Hide();

        this.LeaderboardWindow.Show(() =>
        {
            this.Show(null);
        });
    }

    /////////////////////// Achievements ////////////////////
    public void AchievementsButtonClick()
    {
        Achievements.Show();
    }

    /////////////////////// Music Player ////////////////////
    public void MusicPlayerButtonClick()
    {
        this.ExtrasWindow.EnableInput(false);
        this.Hide();

        this.MusicPlayerWindow.Show(() =>
        {
            this.Show(null);
        });
    }

    /////////////////////// Video Player ////////////////////
    public void VideoPlayerButtonClick()
    {
        this.ExtrasWindow.EnableInput(false);
        this.Hide();

        this.VideoPlayerWindow.Show(() =>
        {
            this.Show(null);
        });
    }
}
