/*
 * Outer container of the extras screen. Show opens the main menu, and while input is enabled a
 * cancel press hides both the menu and this window. Once hidden, the caller's exit callback runs.
 * The main menu turns input off while a sub-window is open, so cancel there does not close the
 * whole screen.
 */
using UnityEngine;

public class ExtrasWindow : WindowManager
{
    [SerializeField]
    private ExtrasMainMenuWindow MainMenuWindow = null;

    private System.Action ExitWindowCallback;
    private bool IsInputEnabled;

    // Update is called once per frame
    void Update()
    {
        if (this.IsInputEnabled && InputManager.Instance.UICancel)
        {
            this.MainMenuWindow.HideWindow();
            this.Hide();
        }
    }
    public void Show(System.Action ExitWindowCallback)
    {
        if (!Initialize()) { return; }
        this.ExitWindowCallback = ExitWindowCallback;
        this.SetInteractable(true);

        this.MainMenuWindow.Show(null);
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        if (this.ExitWindowCallback != null)
            this.ExitWindowCallback();
    }

    public void EnableInput(bool value)
    {
        this.IsInputEnabled = value;
    }
}
