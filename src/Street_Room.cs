/*
 * Ending room that steps the player through a fixed run of localized texts, each advanced by one
 * interaction. It then plays the ending video, shows two closing texts and finishes the game with
 * the third ending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Street_Room : Room
{
    [Header("Backgrounds")]
    [SerializeField] private Image StreetBGImage = null;
    [Header("Video clips")]
    [SerializeField] private VideoClip Ending3VideoClip = null;

    private readonly Color AlternateTextColor = Color.yellow;
    
    protected override void EnterRoom()
    {
        base.EnterRoom();
        UIManager.Instance.InventoryManager.ForceHide(true);
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // SubState counts up one step per interaction. Steps 0 to 4 are texts, so the video starts
        // after the fifth interaction.
        switch (this.SubState)
        {
            case 0:
                this.SetLocalizedInteractionText("finals_1");
                if (this.Interact())
                    SubState++;
                break;

            case 1:
                this.SetLocalizedInteractionText("finals_2");
                if (this.Interact())
                    SubState++;
                break;

            case 2:
                this.SetLocalizedInteractionText("finals_3");
                if (this.Interact())
                    SubState++;
                break;

            case 3:
                this.SetLocalizedInteractionText("finals_4");
                if (this.Interact())
                    SubState++;
                break;

            case 4:
                this.SetLocalizedInteractionText("finals_5");
                if (Interact())
                    SubState++;
                break;

            case 5:
                // The completion callback hides the street background and moves SubState from 6 to
                // 7.
                this.PlayVideo(this.Ending3VideoClip, true, true, () => { ShowImage(StreetBGImage, false); SubState++; });
                // Incremented at once so the video is requested only a single time; step 6 then
                // waits for the callback.
                this.SubState++;
                break;

            case 6:
                // Esperamos a que termine el video
                break;

            case 7:
                // The interaction text turns yellow for the last two texts.
                this.SetInteractionTextColor(this.AlternateTextColor);
                this.SetLocalizedInteractionText("finals_6");
                if (this.Interact())
                    SubState++;
                break;

            case 8:
                this.SetLocalizedInteractionText("finals_7");
                // Interacting on the last text ends the game with Ending3.
                if (this.Interact())
                    this.FinishGame(Endings.Ending3);
                break;
        }
    }
}
