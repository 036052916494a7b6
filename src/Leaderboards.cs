using UnityEngine;

/// <summary>
/// Static front for leaderboards, backed by the Leaderboards_Base found in the scene. Without one,
/// uploads and Show do nothing and GetScoreInfo answers "no entry".
/// </summary>
public static class Leaderboards
{
    static Leaderboards_Base Instance = null;

    /// <summary>
    /// Whether the leaderboards service is available.
    /// </summary>
    public static bool Initialize()
    {
        if (Instance == null)
            Instance = Object.FindObjectOfType<Leaderboards_Base>();

        return Instance != null;
    }

    /// <summary>
    /// Uploads the time of a finished game.
    /// </summary>
    public static void UploadTime(Leaderboards_Base.LeaderBoards Leaderboard, System.TimeSpan Time)
    {
        if (!Initialize())
            return;

        Instance.UploadTime(Leaderboard, Time);
    }

    /// <summary>
    /// Shows the platform's screen for a board.
    /// </summary>
    public static void Show(Leaderboards_Base.LeaderBoards Leaderboard)
    {
        if (!Initialize())
            return;

        Instance.Show(Leaderboard);
    }

    /// <summary>
    /// Gets the player's entry on a board. FinishCallback is always called; Ranking is -1 when
    /// there is no service or no entry.
    /// </summary>
    public static void GetScoreInfo(Leaderboards_Base.LeaderBoards Leaderboard, System.Action<Leaderboards_Base.ScoreInfo> FinishCallback)
    {
        if (!Initialize())
        {
            FinishCallback(new Leaderboards_Base.ScoreInfo(-1, System.TimeSpan.Zero));
            return;
        }

        Instance.GetScoreInfo(Leaderboard, FinishCallback);
    }
}
