/*
 * Shows one frame per leaderboard and fills the frames one at a time with a coroutine, so each
 * frame's score request must report back before the next one starts. A cancel press closes the
 * window, and closing stops the coroutine so no further frames are requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtrasLeaderboardsWindow : ExtrasWindowBase
{
    [Header("Extras Leaderboards Properties")]
    [SerializeField]
    private LeaderboardFrame[] LeaderboardFrames;

    private bool IsGettingScore;
    private IEnumerator GetScoresCoroutine;

    // Update is called once per frame
    void Update()
    {
        if (InputManager.Instance.UICancel)
            this.Hide();
    }

    protected override void OnStartOpening()
    {
        for (int i = 0; i < this.LeaderboardFrames.Length; i++)
        {
            this.LeaderboardFrames[i].Initialize();
        }

        this.IsGettingScore = false;
        this.GetScoresCoroutine = this.GetScores();
        this.StartCoroutine(this.GetScoresCoroutine);
    }

    protected override bool Hide()
    {
        if (!base.Hide())
            return false;

        // Stops the enumerator stored in OnStartOpening; each later opening creates a new one.
        this.StopCoroutine(this.GetScoresCoroutine);

        return true;
    }

    private IEnumerator GetScores()
    {
        for (int i = 0; i < this.LeaderboardFrames.Length; i++)
        {
            this.IsGettingScore = true;

            this.LeaderboardFrames[i].GetScore(() => { this.IsGettingScore = false; });

            // IsGettingScore is cleared by the frame's callback, and polling once per frame waits
            // for that. If the callback runs synchronously, the flag is already false and the loop
            // moves straight on.
            while (IsGettingScore)
                yield return null;
        }
    }
}
