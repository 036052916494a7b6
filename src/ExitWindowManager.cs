using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quit confirmation window; subclasses change what confirming does.
/// </summary>
public class ExitWindowManager : WindowManager
{
    /// <summary>
    /// Default exit selection
    /// </summary>
    [SerializeField]
    private Button DefaultSelection;

    /// <summary>
    /// Callback executed when the window is hidden
    /// </summary>
    private System.Action ExitWindowCallback;

    /// <summary>
    /// Show main quit window
    /// </summary>
    public void Show(System.Action ExitWindowCallback)
    {
        // If the window cannot open, the callback is not stored and will not run.
        if (Initialize() == false)
            return;

        // Store exit callback
        this.ExitWindowCallback = ExitWindowCallback;
    }

    /// <summary>
    /// Select default selection
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        // Select default
        DefaultSelection.Select();
    }

    /// <summary>
    /// Execute exit callback
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();

        // Execute callback
        if (ExitWindowCallback != null)
            ExitWindowCallback();
    }

    /// <summary>
    /// On confirm button click
    /// </summary>
    public virtual void ConfirmButtonClick()
    {
        // Close game
        Globals.ExitGame();
    }

    /// <summary>
    /// On cancel button click
    /// </summary>
    public virtual void CancelButtonClick()
    {
        Hide();
    }
}
