/*
 * One track button in the music player. Initialize writes the localized title, then keeps the
 * button playable only if at least one of its six ending flags matches an ending that the save
 * data marks as 1; otherwise it greys the button out and hides the name. A click plays the clip
 * through the sound manager's music channel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtrasMusicButton : MonoBehaviour
{
    [SerializeField]
    private Button MusicButton = null;
    [SerializeField]
    private Image BackgroundImage = null;
    [SerializeField]
    private Image LockedImage = null;
    [SerializeField]
    private Text NameText = null;

    [Space]
    [SerializeField]
    private AudioClip Music = null;
    [SerializeField]
    private string MusicNameID = null;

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
        this.NameText.text = GameManager.Instance.LocalizationManager.GetText(this.MusicNameID);

        GameData GameData = GameManager.Instance.GameData;

        // Example: with only EnabledIfEnding3 set, the button stays enabled when Ending3 is 1 and
        // is locked for any other value. With no flag set, it is always locked.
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
        this.MusicButton.interactable = false;
        // Overwrites the localized name set at the start of Initialize.
        this.NameText.text = "???";
    }

    public void PlayMusicButtonClick()
    {
        SoundManager.Instance.PlayMusic(this.Music);
    }
}
