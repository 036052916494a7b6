// Stand-in for the platform's leaderboards service (the store's leaderboards API): keeps the
// uploaded times of each board in memory, ranks them (lower is better) and prints them instead of
// showing the platform's overlay. There is one player, whose entry is their best time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leaderboards back end found by Leaderboards.Initialize().
/// </summary>
public class PlatformLeaderboards : Leaderboards_Base
{
    /// <summary>
    /// Uploaded times of each board, lowest first.
    /// </summary>
    private readonly Dictionary<LeaderBoards, List<TimeSpan>> Boards = new Dictionary<LeaderBoards, List<TimeSpan>>();

    /// <summary>
    /// The uploaded times of a board, lowest (best) first; empty when nothing was uploaded.
    /// </summary>
    public IReadOnlyList<TimeSpan> GetTimes(LeaderBoards Leaderboard)
    {
        List<TimeSpan> Times;
        return this.Boards.TryGetValue(Leaderboard, out Times) ? Times : new List<TimeSpan>();
    }

    public override void UploadTime(LeaderBoards Leaderboard, TimeSpan Time)
    {
        List<TimeSpan> Times;
        if (!this.Boards.TryGetValue(Leaderboard, out Times))
        {
            Times = new List<TimeSpan>();
            this.Boards.Add(Leaderboard, Times);
        }

        // Inserted after the lower times, so the list stays ranked and an equal time shares the rank.
        int Index = Times.FindLastIndex(Uploaded => Uploaded < Time) + 1;
        Times.Insert(Index, Time);

        Debug.Log(Leaderboard + ": uploaded " + Time + ", rank " + (Index + 1) + " of " + Times.Count + ", best " + Times[0]);
    }

    public override void Show(LeaderBoards Leaderboard)
    {
        IReadOnlyList<TimeSpan> Times = this.GetTimes(Leaderboard);
        string[] Lines = new string[Times.Count];
        for (int i = 0; i < Times.Count; i++)
            Lines[i] = (i + 1) + ". " + Times[i];

        Debug.Log(Leaderboard + ": " + (Times.Count == 0 ? "no times" : string.Join(", ", Lines)));
    }

    /// <summary>
    /// The player's entry is their best time, so it heads the board: Ranking 1, or -1 when nothing
    /// was uploaded. Calls back at once.
    /// </summary>
    public override void GetScoreInfo(LeaderBoards Leaderboard, Action<ScoreInfo> FinishCallback)
    {
        IReadOnlyList<TimeSpan> Times = this.GetTimes(Leaderboard);
        FinishCallback(Times.Count == 0 ? new ScoreInfo(-1, TimeSpan.Zero) : new ScoreInfo(1, Times[0]));
    }
}
