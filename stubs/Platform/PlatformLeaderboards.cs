// Stand-in for the platform's leaderboards service (the store's leaderboards API): keeps the
// uploaded times of each board in a file, as the platform keeps them between starts, ranks them
// (lower is better) and prints them instead of showing the platform's overlay. There is one
// player, whose entry is their last uploaded time, ranked among the stored ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// The player's entry on each board: the last uploaded time.
    /// </summary>
    private readonly Dictionary<LeaderBoards, TimeSpan> Entries = new Dictionary<LeaderBoards, TimeSpan>();

    /// <summary>
    /// The records: one upload a line ("BOARD TICKS"), in upload order.
    /// </summary>
    private static string RecordsPath { get { return Path.Combine(Application.persistentDataPath, "Leaderboards.txt"); } }

    private void Awake()
    {
        if (!File.Exists(RecordsPath))
            return;

        foreach (string Line in File.ReadAllLines(RecordsPath))
        {
            string[] Parts = Line.Split(' ');
            this.Add((LeaderBoards)Enum.Parse(typeof(LeaderBoards), Parts[0]), TimeSpan.FromTicks(long.Parse(Parts[1])));
        }
    }

    /// <summary>
    /// The uploaded times of a board, lowest (best) first; empty when nothing was uploaded.
    /// </summary>
    public IReadOnlyList<TimeSpan> GetTimes(LeaderBoards Leaderboard)
    {
        List<TimeSpan> Times;
        return this.Boards.TryGetValue(Leaderboard, out Times) ? Times : new List<TimeSpan>();
    }

    /// <summary>
    /// The rank of Time among the board's times: one more than the lower times, so an equal time
    /// shares the rank.
    /// </summary>
    private int Rank(LeaderBoards Leaderboard, TimeSpan Time)
    {
        return this.GetTimes(Leaderboard).Count(Uploaded => Uploaded < Time) + 1;
    }

    /// <summary>
    /// Inserts Time after the lower times, so the list stays ranked, and makes it the player's entry.
    /// </summary>
    private void Add(LeaderBoards Leaderboard, TimeSpan Time)
    {
        List<TimeSpan> Times;
        if (!this.Boards.TryGetValue(Leaderboard, out Times))
        {
            Times = new List<TimeSpan>();
            this.Boards.Add(Leaderboard, Times);
        }

        Times.Insert(this.Rank(Leaderboard, Time) - 1, Time);
        this.Entries[Leaderboard] = Time;
    }

    public override void UploadTime(LeaderBoards Leaderboard, TimeSpan Time)
    {
        this.Add(Leaderboard, Time);
        File.AppendAllText(RecordsPath, Leaderboard + " " + Time.Ticks + "\n");

        IReadOnlyList<TimeSpan> Times = this.GetTimes(Leaderboard);
        Debug.Log(Leaderboard + ": uploaded " + Time + ", rank " + this.Rank(Leaderboard, Time) + " of " + Times.Count + ", best " + Times[0]);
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
    /// The player's entry with its rank among the stored times, or Ranking -1 when nothing was
    /// uploaded. Calls back at once.
    /// </summary>
    public override void GetScoreInfo(LeaderBoards Leaderboard, Action<ScoreInfo> FinishCallback)
    {
        TimeSpan Entry;
        FinishCallback(this.Entries.TryGetValue(Leaderboard, out Entry) ? new ScoreInfo(this.Rank(Leaderboard, Entry), Entry) : new ScoreInfo(-1, TimeSpan.Zero));
    }
}
