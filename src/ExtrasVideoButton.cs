/*
 * One video button in the video player window. Initialize writes the localized title, then leaves
 * the button usable if any flagged ending is stored as 1 in the save data. Otherwise the button is
 * greyed, marked locked, made non-interactable and its name replaced with question marks. A click
 * hands the button's clip to the referenced player window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ExtrasVideoButton : MonoBehaviour
{
    [SerializeField]
    private ExtrasVideoPlayerWindow VideoPlayerWindow = null;

    [Space]
    [SerializeField]
    private Button VideoButton = null;
    [SerializeField]
    private Image BackgroundImage = null;
    [SerializeField]
    private Image LockedImage = null;
    [SerializeField]
    private Text NameText = null;

    [Space]
    [SerializeField]
    private VideoClip Video = null;
    [SerializeField]
    private string VideoNameID = null;

    [Space]
    [SerializeField]
    private bool EnabledIfEnding1 = false;
    [SerializeField]
    private bool EnabledIfEnding2 = false;
    [SerializeField]
    private bool EnabledIfEnding3 = false;
    [SerializeField]
    private bool EnabledIfEnding4 = false;
    [SerializeField]
    private bool EnabledIfEnding5 = false;
    [SerializeField]
    private bool EnabledIfEnding6 = false;
    

    public void Initialize()
    {
        this.NameText.text = GameManager.Instance.LocalizationManager.GetText(this.VideoNameID);

        GameData GameData = GameManager.Instance.GameData;

        // Checks run in order and the first match returns early. With no flag set, the method
        // always falls through to DisableButton.
        if (this.EnabledIfEnding1 && GameData.Ending1 == 1)
            return;
        if (this.EnabledIfEnding2 && GameData.Ending2 == 1)
            return;
        if (this.EnabledIfEnding3 && GameData.Ending3 == 1)
            return;
        if (this.EnabledIfEnding4 && GameData.Ending4 == 1)
            return;
        if (this.EnabledIfEnding5 && GameData.Ending5 == 1)
            return;
        if (this.EnabledIfEnding6 && GameData.Ending6 == 1)
            return;

        this.DisableButton();
    }

    private void DisableButton()
    {
        this.BackgroundImage.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
        this.LockedImage.enabled = true;
        this.VideoButton.interactable = false;
        this.NameText.text = "???";
    }

    public void PlayVideoButtonClick()
    {
        // The window ignores this call while it is disabled, which is the case during playback.
        this.VideoPlayerWindow.PlayVideo(this.Video);
    }
}
