using System;
using UnityEngine;

/// <summary>
/// Platform back end for Leaderboards: one time board per ending.
/// </summary>
public abstract class Leaderboards_Base : MonoBehaviour
{
    /// <summary>
    /// The value plus one is the ending number shown in the extras.
    /// </summary>
    public enum LeaderBoards
    {
        LEADERBOARD_ENDING_1_TIME,
        LEADERBOARD_ENDING_2_TIME,
        LEADERBOARD_ENDING_3_TIME,
        LEADERBOARD_ENDING_4_TIME,
        LEADERBOARD_ENDING_5_TIME,
        LEADERBOARD_ENDING_6_TIME
    }

    /// <summary>
    /// The player's entry on a board; a negative Ranking means there is none.
    /// </summary>
    public class ScoreInfo
    {
        public int Ranking;
        public TimeSpan Time;

        public ScoreInfo(int Ranking, TimeSpan Time)
        {
            this.Ranking = Ranking;
            this.Time = Time;
        }
    }

    public abstract void UploadTime(LeaderBoards Leaderboard, TimeSpan Time);
    public abstract void Show(LeaderBoards Leaderboard);
    /// <summary>
    /// Must always call FinishCallback, also when the board has no entry.
    /// </summary>
    public abstract void GetScoreInfo(LeaderBoards Leaderboard, Action<ScoreInfo> FinishCallback);
}
