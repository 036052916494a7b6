/*
 * Lists the music buttons and refreshes their locked state each time opening starts. A cancel
 * press closes the window, and once it is fully hidden the menu track is played in place of
 * whatever track the player started.
 */
using UnityEngine;

public class ExtrasMusicPlayerWindow : ExtrasWindowBase
{
    [Header("Extras Music Player Properties")]
    [SerializeField]
    private AudioClip MenuMusic;

    [SerializeField]
    private ExtrasMusicButton[] MusicButtons;
    
    // Update is called once per frame
    void Update()
    {
        if (InputManager.Instance.UICancel)
            this.Hide();
    }

    protected override void OnStartOpening()
    {
        base.OnStartOpening();

        for (int i = 0; i < this.MusicButtons.Length; i++)
        {
            this.MusicButtons[i].Initialize();
        }
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        SoundManager.Instance.PlayMusic(this.MenuMusic);
    }
}
