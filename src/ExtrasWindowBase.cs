/*
 * Shared base for the extras sub-windows. Show stores an exit callback and runs the OnStartOpening
 * hook. OnOpen restores the selection the window had when it was last hidden, or falls back to the
 * default button. OnHidden runs the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtrasWindowBase : WindowManager
{
    [SerializeField]
    private Button DefaultSelection = null;

    private System.Action ExitWindowCallback;
    private GameObject LastSelectedObject;

    public void Show(System.Action ExitWindowCallback)
    {
        if (!Initialize()) { return; }
        this.ExitWindowCallback = ExitWindowCallback;

        this.OnStartOpening();
    }

    protected virtual void OnStartOpening() { }

    protected override void OnOpen()
    {
        base.OnOpen();

        if (this.LastSelectedObject != null)
        {
            this.Select(this.LastSelectedObject);
        }
        else if (this.DefaultSelection != null)
        {
            this.DefaultSelection.Select();
        }
    }

    protected override bool Hide()
    {
        // Recorded before base.Hide is called, so it is updated even when base.Hide returns false.
        this.LastSelectedObject = this.GetSelected();

        if (!base.Hide())
            return false;

        return true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        if (this.ExitWindowCallback != null)
            this.ExitWindowCallback();
    }
}
