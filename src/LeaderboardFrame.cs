/*
 * Shows one leaderboard's title, the player's ranking and the player's time. Initialize sets
 * placeholder text, GetScore requests the score and fills the texts when it arrives, and a button
 * opens the platform leaderboard view.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardFrame : MonoBehaviour
{
    [SerializeField]
    private Text TitleText = null;
    [SerializeField]
    private Text RankingValueText = null;
    [SerializeField]
    private Text TimeValueText = null;

    [Space]
    [SerializeField]
    private Leaderboards_Base.LeaderBoards Leaderboard = 0;
    
    public void ShowLeaderboardButtonClick()
    {
        Leaderboards.Show(this.Leaderboard);
    }

    public void Initialize()
    {
        // The title is the localized "final" text followed by the enum value counted from 1, so
        // value 0 shows as that text plus " 1".
        this.TitleText.text = GameManager.Instance.LocalizationManager.GetText("final") + " " + ((int)this.Leaderboard + 1).ToString();

        this.RankingValueText.text = "...";
        this.TimeValueText.text = "...";
    }

    public void GetScore(System.Action FinishCallback)
    {
        Leaderboards.GetScoreInfo(this.Leaderboard, (score) =>
        {
            // A negative ranking counts as no entry. The finish callback still runs, so the caller
            // can move on to the next frame.
            if (score.Ranking < 0)
            {
                this.RankingValueText.text = "N/A";
                this.TimeValueText.text = "N/A";
            }
            else
            {
                this.RankingValueText.text = score.Ranking.ToString();
                this.TimeValueText.text = Globals.GetFormattedTime(score.Time);
            }

            if (FinishCallback != null)
                FinishCallback();
        });
    }
}
