// Stand-in for the platform's achievements service (the store's achievements API): keeps the
// unlocked achievements in a file, as the platform keeps them between starts, and prints them
// instead of showing the platform's overlay.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Achievements back end found by Achievements.Initialize(). Each achievement is named after its
/// method and unlocks once.
/// </summary>
public class PlatformAchievements : Achievements_Base
{
    private readonly List<string> _Unlocked = new List<string>();

    /// <summary>
    /// Unlocked achievements, in unlock order.
    /// </summary>
    public IReadOnlyList<string> Unlocked { get { return this._Unlocked; } }

    /// <summary>
    /// The records: one unlocked achievement a line.
    /// </summary>
    private static string RecordsPath { get { return Path.Combine(Application.persistentDataPath, "Achievements.txt"); } }

    private void Awake()
    {
        if (File.Exists(RecordsPath))
            this._Unlocked.AddRange(File.ReadAllLines(RecordsPath));
    }

    public override void Show()
    {
        Debug.Log("Achievements unlocked: " + (this._Unlocked.Count == 0 ? "none" : string.Join(", ", this._Unlocked)));
    }

    public override void ResetStats()
    {
        this._Unlocked.Clear();
        File.WriteAllLines(RecordsPath, this._Unlocked);
        Debug.Log("Achievements reset");
    }

    public override void CalledThePolice() { this.Unlock("CalledThePolice"); }
    public override void GotEnding1() { this.Unlock("GotEnding1"); }
    public override void GotEnding2() { this.Unlock("GotEnding2"); }
    public override void GotEnding3() { this.Unlock("GotEnding3"); }
    public override void GotEnding4() { this.Unlock("GotEnding4"); }
    public override void GotEnding5() { this.Unlock("GotEnding5"); }
    public override void GotEnding6() { this.Unlock("GotEnding6"); }
    public override void GotAllEndings() { this.Unlock("GotAllEndings"); }
    public override void FinishedGame10Times() { this.Unlock("FinishedGame10Times"); }

    private void Unlock(string Achievement)
    {
        if (this._Unlocked.Contains(Achievement))
            return;

        this._Unlocked.Add(Achievement);
        File.WriteAllLines(RecordsPath, this._Unlocked);
        Debug.Log("Achievement unlocked: " + Achievement);
    }
}
