/*
 * Lists the video buttons and plays the chosen clip over the window. While a clip plays the
 * component is disabled, which keeps Update from closing the window on cancel and makes further
 * PlayVideo calls return early. The player's end event undoes every change PlayVideo made and
 * restores the previous selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ExtrasVideoPlayerWindow : ExtrasWindowBase
{
    [Header("Extras Video Player Properties")]
    [SerializeField]
    private VideoPlayer Player;
    [SerializeField]
    private RawImage VideoRawImage;
    [SerializeField]
    private ExtrasVideoButton[] VideoButtons;

    private GameObject LastSelectedVideo;

	// Update is called once per frame
	void Update ()
    {
        if (InputManager.Instance.UICancel)
            this.Hide();
    }

    protected override void OnStartOpening()
    {
        base.OnStartOpening();

        // Subscribed on each opening and removed in Hide, so the handler stays attached only while
        // the window is in use.
        this.Player.loopPointReached += this.EndReached;

        for (int i = 0; i < this.VideoButtons.Length; i++)
        {
            this.VideoButtons[i].Initialize();
        }
    }

    protected override bool Hide()
    {
        if (!base.Hide())
            return false;

        this.Player.loopPointReached -= this.EndReached;

        return true;
    }

    public void PlayVideo(VideoClip video)
    {
        if (!this.enabled)
            return;

        this.LastSelectedVideo = this.GetSelected();
        this.Select(null);
        this.enabled = false;

        // Music is attenuated to 0 for the length of the clip and restored to 1 in EndReached.
        SoundManager.Instance.SetMusicAttenuation(0.0f);

        this.VideoRawImage.enabled = true;
        Cursor.visible = false;
        this.Player.clip = video;
        // Routes the clip's audio track 0 through the AudioSource on the player's own GameObject.
        this.Player.SetTargetAudioSource(0, this.Player.GetComponent<AudioSource>());
        this.Player.Play();
    }

    private void EndReached(VideoPlayer source)
    {
        this.Player.Stop();
        this.VideoRawImage.enabled = false;
        Cursor.visible = true;

        SoundManager.Instance.SetMusicAttenuation(1.0f);
        this.Select(this.LastSelectedVideo);
        this.enabled = true;
    }
}
