/*
 * Settings screen built from the SettingsFrameBase components found under FramesParent at Awake;
 * frames whose IsVisible is false are skipped in every pass. Show loads current values into the
 * visible frames, OnOpen enables them and selects the first one, Hide disables them and saves the
 * settings, and OnHidden runs the exit callback.
 */
using UnityEngine;

public class SettingsWindow : WindowManager
{
    [Header("Settings Window")]
    [SerializeField]
    private Transform FramesParent;

    private SettingsFrameBase[] OptionsFrames;
    private System.Action ExitWindowCallback;

    protected override void Awake()
    {
        base.Awake();
        // Unity's default search leaves out inactive objects and includes FramesParent itself. The
        // array stays fixed from here on.
        this.OptionsFrames = this.FramesParent.GetComponentsInChildren<SettingsFrameBase>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (InputManager.Instance.UICancel)
            this.Hide();
	}

    public void Show(System.Action ExitWindowCallback)
    {
        if (!Initialize()) { return; }
        this.ExitWindowCallback = ExitWindowCallback;

        for (int i = 0; i < this.OptionsFrames.Length; i++)
        {
            if (!this.OptionsFrames[i].IsVisible)
                continue;

            this.OptionsFrames[i].InitializeValue();
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // Only the first visible frame gets true as the second EnableFrame argument and is
        // selected; later frames get false.
        bool ShowMouseSelect = true;
        for (int i = 0; i < this.OptionsFrames.Length; i++)
        {
            if (!this.OptionsFrames[i].IsVisible)
                continue;

            this.OptionsFrames[i].enabled = true;

            if (ShowMouseSelect)
            {
                this.OptionsFrames[i].EnableFrame(false, true);
                this.OptionsFrames[i].SelectFrame();
                ShowMouseSelect = false;
            }
            else
            {
                this.OptionsFrames[i].EnableFrame(false, false);
            }
        }
    }

    protected override bool Hide()
    {
        if (!base.Hide())
            return false;

        for (int i = 0; i < this.OptionsFrames.Length; i++)
        {
            if (!this.OptionsFrames[i].IsVisible)
                continue;

            this.OptionsFrames[i].enabled = false;
            this.OptionsFrames[i].EnableFrame(false, false);
        }

        // Settings are saved on every successful hide, whether or not a value changed.
        GameManager.Instance.GameSettings.Save();

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        if (this.ExitWindowCallback != null)
            this.ExitWindowCallback();
    }
}
